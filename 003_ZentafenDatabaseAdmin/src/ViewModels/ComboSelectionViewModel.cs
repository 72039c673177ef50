/*
 * Two small read-only view models: a name and id pair for selection lists, optionally tied to an
 * ObjectDef, and a pair of class and subclass labels worked out from an ObjectDef.
 */
using System.Linq;
using Zentafen.DbModel.Entities;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    internal class ComboSelectionViewModel
    {
        public ComboSelectionViewModel(string name, int id)
        {
            Name = name;
            Id = id;
            ObjectDef = null;
        }

        public ComboSelectionViewModel(ObjectDef objDef)
        {
            Name = objDef.Definition.Name;
            Id = objDef.MetaId;
            ObjectDef = objDef;
        }

        public string Name { get; }
        public int Id { get; }
        public ObjectDef ObjectDef { get; }
    }

    internal class AttributeConnectionViewModel
    {
        public AttributeConnectionViewModel(ObjectDef objectDef)
        {
            ObjectDef = objectDef;
            // An ObjectDef with subclass defs is labelled as a subclass of the first one's Class.
            // With only class defs it is its own class with an empty subclass label. With neither,
            // both names stay null.
            if (objectDef.SubClassDefs.Any())
            {
                SubclassName = objectDef.Definition.Name;
                ClassName = objectDef.SubClassDefs.First().Class.Name;
                return;
            }
            if (objectDef.ClassDefs.Any())
            {
                ClassName = objectDef.Definition.Name;
                SubclassName = string.Empty;
            }
        }

        internal ObjectDef ObjectDef { get; }
        public string ClassName { get; }
        public string SubclassName { get; }
    }
}
