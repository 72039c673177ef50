using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;
using System.CodeDom.Compiler;
using System.Xml.Linq;
namespace Zentafen.DbModel.Entities
{
  /// <summary>
  /// Objektdefinition
  /// </summary>
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class ObjectDef : DefinitionSubclassBase<ObjectDef>, IObjectDef
	{
		/// <summary>
		/// Id for MetaData. Id för MetaData.
		/// <p>
		/// (mapped field
		///  for the ObjectDef domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int MetaId { get; set; }
		
		/// <summary>
		/// Kan attribut läggas till. 
		/// <p>
		/// (mapped field
		///  for the ObjectDef domain model class in the database)
		/// </p>
		/// </summary>
    public virtual bool CanAddAttribute { get; set; }
		
		/// <summary>
		/// Binder ihop objektdef med gym åtgärd i protex.
		/// <p>
		/// (mapped field
		///  for the ObjectDef domain model class in the database)
		/// </p>
		/// </summary>
    [NotNull]
    [Length(Max = 10)]
    public virtual string Code { get; set; }
		
		/// <summary>
		/// Färg som objektdef ska ha på kartan.
		/// <p>
		/// (mapped field
		///  for the ObjectDef domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int Color { get; set; }
		
		/// <summary>
		/// Debugclient skall kunna visa.
		/// <p>
		/// (mapped field
		///  for the ObjectDef domain model class in the database)
		/// </p>
		/// </summary>
    public virtual bool IsVisible { get; set; }
		
		/// <summary>
		/// Klassid i offentliga sammanhang.
		/// <p>
		/// (mapped field
		///  for the ObjectDef domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int PublicId { get; set; }
		
		public virtual Definition Definition { get; set; }
		new static void CustomizeMappingDocument(XDocument mappingDocument)
		{
      DefinitionSubclassBase<ObjectDef>.CustomizeDefinitionProperty(mappingDocument);
      mappingDocument.Descendants(MappingXmlns + "class").First(e => (string)e.Attribute("name") == "ObjectDef").SetAttributeValue("batch-size", "20");
      mappingDocument.Descendants(MappingXmlns + "bag").First(e => (string)e.Attribute("name") == "GeoObjectDefs").SetAttributeValue("batch-size", "50");
		}
		
		internal static XDocument MappingXml
		{
			get
			{
				XDocument mappingDocument = XDocument.Parse(
					@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof (ObjectDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='ObjectDef'
         table='`ObjectDef`'
         >
    <id name='MetaId'
        column='`MetaId`'
        >
      <generator class='foreign'>
        <param name='property'>Definition</param>
      </generator>
    </id>
    <property name='CanAddAttribute'
              column='`CanAddAttribute`'
              />
    <property name='Code'
              column='`Code`'
              />
    <property name='Color'
              column='`Color`'
              />
    <property name='IsVisible'
              column='`IsVisible`'
              />
    <property name='PublicId'
              column='`PublicId`'
              />
    <bag name='AttributeMembers'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`ObjectDefId`' />
      <one-to-many class='AttributeMember' />
    </bag>
    <bag name='ClassDefs'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`MetaId`' />
      <one-to-many class='ClassDef' />
    </bag>
    <bag name='SubClassDefs'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`MetaId`' />
      <one-to-many class='SubClassDef' />
    </bag>
    <many-to-one name='Definition' class='Definition' column='`MetaId`' />
    <bag name='GeoObjectDefs'
          table='`GeoObjectRule`'
        >
      <key column='`ObjectDefId`' />
      <many-to-many column='`GeoObjDefId`' class='GeoObjectDef' />
    </bag>
  </class>
</hibernate-mapping>");
				CustomizeMappingDocument(mappingDocument);
				return mappingDocument;
			}
		}
		
		#region Properties with default initializers that are mapped in to the ObjectDef class
		/// <summary>
		/// (mapped bag field for the ObjectDef domain model class in the database)
		/// </summary>
		public virtual IList<AttributeMember> AttributeMembers { get; set; } = new List<AttributeMember>();
		
		/// <summary>
		/// (mapped bag field for the ObjectDef domain model class in the database)
		/// </summary>
		public virtual IList<ClassDef> ClassDefs { get; set; } = new List<ClassDef>();
		
		/// <summary>
		/// (mapped bag field for the ObjectDef domain model class in the database)
		/// </summary>
		public virtual IList<SubClassDef> SubClassDefs { get; set; } = new List<SubClassDef>();
		
		/// <summary>
		/// (mapped bag field for the ObjectDef domain model class in the database)
		/// </summary>
		public virtual IList<GeoObjectDef> GeoObjectDefs { get; set; } = new List<GeoObjectDef>();
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructor required by NH. 
		/// </summary>
		public ObjectDef()
		{
      IsVisible = true;
		}
		
		public ObjectDef(string code)
		{
			Code = code;
      IsVisible = true;
		}
		#endregion
		
		#region Element-role methods
		public virtual IEnumerable<AttributeDef> GetConnectedAttributeDefs()
		{
      return AttributeMembers.Select(a => a.AttributeDef);
		}
		
		public virtual IEnumerable<AttributeDef> GetVisibleAttributeDefs()
		{
      return AttributeMembers.Where(a => Convert.ToBoolean(a.IsVisible)).Select(a => a.AttributeDef);
		}
	
		public virtual IEnumerable<AlternativeDef> GetSelectedAlternativeDefs(AttributeDef attributeDef)
		{
			AttributeMember am = GetAttributeMember(attributeDef);
      return am.AlternativeMembers.Where(a => a.Selection != null).Select(a => a.AlternativeDef);
		}
		#endregion
		
		#region Relational methods
		public virtual void Delete()
		{
			foreach (AttributeDef attributeDef in GetConnectedAttributeDefs().ToArray())
			{
				DisconnectAttributeDef(attributeDef);
			}
		}

		public virtual AttributeMember ConnectAttributeDef(AttributeDef attributeDef, bool addAlternatives = true)
		{
			AttributeMember attributeMember = new AttributeMember();
			short order = 0;
			foreach (AttributeMember am in AttributeMembers)
			{
				order = Math.Max((short) (am.AttributeOrder + 1), order);
			}
			attributeMember.AttributeOrder = order;
			attributeMember.AttributeDef = attributeDef;
			attributeDef.AttributeMembers.Add(attributeMember);
			attributeMember.ObjectDef = this;
			AttributeMembers.Add(attributeMember);

			if (!addAlternatives) return attributeMember;
			foreach (AlternativeDef alternativeDef in attributeDef.AlternativeDefs)
			{
				AlternativeMember alternativeMember = new AlternativeMember();
				alternativeMember.AlternativeDef = alternativeDef;
				alternativeDef.AlternativeMembersByAlternativeDef.Add(alternativeMember);
				alternativeMember.AttributeMember = attributeMember;
				attributeMember.AlternativeMembers.Add(alternativeMember);
			}
			return attributeMember;
		}

		public virtual void DisconnectAttributeDef(AttributeDef attributeDef)
		{
			AttributeMember attributeMember = GetAttributeMember(attributeDef);
			foreach (AlternativeMember alternativeMember in attributeMember.AlternativeMembers)
			{
				alternativeMember.AlternativeDef.AlternativeMembersByAlternativeDef.Remove(alternativeMember);
				if (alternativeMember.Selection != null )
				{
					alternativeMember.Selection.AlternativeMembersBySelection.Remove(alternativeMember);
					alternativeMember.Selection = null;
				}
			}
			attributeMember.AlternativeMembers.Clear();
			AttributeMembers.Remove(attributeMember);
			attributeDef.AttributeMembers.Remove(attributeMember);
			if (attributeMember.ControlAttributeDef != null)
			{
				attributeMember.ControlAttributeDef.ControlAttributeMembers.Remove(attributeMember);
				attributeMember.ControlAttributeDef = null;
			}
		}

		public virtual AttributeMember GetAttributeMember(AttributeDef attributeDef)
		{
      return AttributeMembers.SingleOrDefault(a => a.AttributeDef == attributeDef);
		}

		public virtual AlternativeMember GetAlternativeMember(AlternativeDef alternativeDef)
		{
			AttributeMember attributeMember = GetAttributeMember(alternativeDef.AttributeDef);

      return attributeMember.AlternativeMembers.Single(a => a.AlternativeDef == alternativeDef);
		}
		#endregion

		#region Copyable implementation
		public virtual void CopyFrom(ObjectDef source)
		{
			Definition.CopyFrom(source.Definition);
			CanAddAttribute = source.CanAddAttribute;
			Code = source.Code;
			Color = source.Color;
			IsVisible = source.IsVisible;
			PublicId = source.PublicId;
			foreach (AttributeMember sourceAttributeMember in source.AttributeMembers)
			{
				AttributeMember attributeMember = new AttributeMember();
				short order = 0;
				foreach (AttributeMember am in AttributeMembers)
				{
					order = Math.Max((short) (am.AttributeOrder + 1), order);
				}
				attributeMember.AttributeOrder = order;
				attributeMember.AttributeDef = sourceAttributeMember.AttributeDef;
				attributeMember.AttributeDef.AttributeMembers.Add(attributeMember);
				attributeMember.ObjectDef = this;
				AttributeMembers.Add(attributeMember);
				if (sourceAttributeMember.ControlAttributeDef != null)
				{
					attributeMember.ControlAttributeDef = sourceAttributeMember.ControlAttributeDef;
					attributeMember.ControlAttributeDef.ControlAttributeMembers.Add(attributeMember);
				}
				foreach (AlternativeMember sourceAlternativeMember in sourceAttributeMember.AlternativeMembers)
				{
					AlternativeMember alternativeMember = new AlternativeMember();
					alternativeMember.AlternativeDef = sourceAlternativeMember.AlternativeDef;
					alternativeMember.AlternativeDef.AlternativeMembersByAlternativeDef.Add(alternativeMember);
					alternativeMember.AttributeMember = attributeMember;
					attributeMember.AlternativeMembers.Add(alternativeMember);
          if (sourceAlternativeMember.Selection != null)
          {
            alternativeMember.Selection = sourceAlternativeMember.Selection;
            alternativeMember.Selection.AlternativeMembersBySelection.Add(alternativeMember);
          }
				}
			}
		}
		#endregion

    #region IObjectDef implementation
    IDefinition IObjectDef.Definition { get { return Definition; } }
    IClassDef IObjectDef.ClassDef { get { return ClassDefs == null || ClassDefs.Count <= 0 ? null : ClassDefs[0]; } }
    ISubClassDef IObjectDef.SubClassDef { get { return SubClassDefs == null || SubClassDefs.Count <= 0 ? null : SubClassDefs[0]; } }
    IList<IGeoObjectDef> IObjectDef.GeoObjectDefs { get { return GeoObjectDefs.Select(god => (IGeoObjectDef)god).ToList(); } }
    IList<IAttributeMember> IObjectDef.AttributeMembers { get { return AttributeMembers.Select(am => (IAttributeMember)am).ToList(); } }

    public virtual bool IsEqual(IObjectDef objectDef)
    {
      if (objectDef == null)
      {
        return false;
      }
      if (this.MetaId != objectDef.MetaId)
      {
        return false;
      }
      if (this.CanAddAttribute != objectDef.CanAddAttribute)
      {
        return false;
      }
      if (this.Code != objectDef.Code)
      {
        return false;
      }
      if (this.Color != objectDef.Color)
      {
        return false;
      }
      if (this.IsVisible != objectDef.IsVisible)
      {
        return false;
      }
      if (this.PublicId != objectDef.PublicId)
      {
        return false;
      }
      return true;
    }

    IEnumerable<IAttributeDef> IObjectDef.GetConnectedAttributeDefs()
    {
      return AttributeMembers.Select(a => (IAttributeDef)a.AttributeDef);
    }

    IAttributeMember IObjectDef.ConnectAttributeDef(IAttributeDef attributeDef, bool addAlternatives)
    {
      return ConnectAttributeDef(attributeDef as AttributeDef, addAlternatives);
    }

    void IObjectDef.DisconnectAttributeDef(IAttributeDef attributeDef)
    {
      DisconnectAttributeDef(attributeDef as AttributeDef);
    }
    #endregion
  }
}
