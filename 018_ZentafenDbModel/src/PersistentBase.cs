/*
 * Base class that gives its subclasses the NHibernate 2.2 mapping XML namespace for building
 * mapping documents.
 */
using System.Xml.Linq;
using NHibernate.Engine;
using Zentafen.DbModel.DAO;

namespace Zentafen.DbModel
{
    public class PersistentBase
    {
        protected static readonly XNamespace MappingXmlns = XNamespace.Get("urn:nhibernate-mapping-2.2");
    }
}
