using System;
using System.Xml.Linq;
using System.Collections.Generic;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
    public class VersionReference : IVersionReference
    {
        private static readonly XNamespace MappingXmlns = XNamespace.Get("urn:nhibernate-mapping-2.2");

        public virtual int VersionReferenceId { get; set; }
        [Length(Max=100)]
        public virtual string Description { get; set; }
        [NotNull]
        [Length(Max=50)]
        public virtual string Name { get; set; }
        [Length(Max=20)]
        public virtual string Type { get; set; }
        static void CustomizeMappingDocument(XDocument mappingDocument)
        {
        }

        internal static XDocument MappingXml
        {
            get
            {
                var mappingXml = XDocument.Parse(
@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(VersionReference).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='VersionReference'
         table='`VersionReference`'
         >
    <id name='VersionReferenceId'
        column='`VersionReferenceId`'
        >
      <generator class='sequence'>
        <param name='sequence'>versionreference_id_seq</param>
      </generator>
    </id>
    <property name='Description'
              column='`Description`'
              />
    <property name='Name'
              column='`Name`'
              />
    <property name='Type'
              column='`Type`'
              />
  </class>
</hibernate-mapping>");
                CustomizeMappingDocument(mappingXml);
                return mappingXml;
            }
        }
        #region Properties: None

        #endregion
        #region Methods: None
        [Obsolete("Should not be used publicly")]
        public VersionReference()
        {
        }
        internal VersionReference(string name)
        {
            this.Name = name;
        }

        #region IVersionReference Members
        IList<IDefinition> IVersionReference.Definitions 
        { 
            get { return new List<IDefinition>();}
        }

        #endregion

        #region Boolean 
        public virtual bool IsEqual(IVersionReference versionReference)
        {
            if (versionReference == null)
                return false;
            if (this.VersionReferenceId != versionReference.VersionReferenceId)
            {
                return false;
            }
            if (this.Name != versionReference.Name)
            {
                return false;
            }
            if (this.Description != versionReference.Description)
            {
                return false;
            }
            if (this.Type != versionReference.Type)
            {
                return false;
            }

            return true;
        }
        #endregion
        #endregion
    }
}
