using System;
using System.Linq;
using Zentafen.Db.Common;
using System.CodeDom.Compiler;
using System.Xml.Linq;
namespace Zentafen.DbModel.Entities
{
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class ObjectRel : PersistentBase, IObjectRel
	{
		/// <summary>
		/// 
		/// <p>
		/// (mapped field
		///  for the ObjectRel domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int ChildId { get; set; }
		
		/// <summary>
		/// 
		/// <p>
		/// (mapped field
		///  for the ObjectRel domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int MetaId { get; set; }
		
		/// <summary>
		/// 
		/// <p>
		/// (mapped field
		///  for the ObjectRel domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int ParentId { get; set; }
		
		public virtual Object Parent { get; set; }
		public virtual Object Child { get; set; }
		public virtual RelationDef Meta { get; set; }
		
		#region Object members
		/// <summary>
		/// Determines whether the specified Object is equal to this Object.
		/// </summary>
		/// <param name="obj">The Object to compare with this Object.</param>
		/// <returns><c>true</c> if the specified Object is equal to this Object; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
		{
			if (obj == null || obj.GetType() != GetType())
			{
				return false;
			}
			ObjectRel objectRel = (ObjectRel)obj;
			if (objectRel.ChildId != ChildId)
			{
				return false;
			}
			if (objectRel.MetaId != MetaId)
			{
				return false;
			}
			if (objectRel.ParentId != ParentId)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
    public override int GetHashCode()
		{
			int hashCode = 0;
			unchecked
			{
				hashCode = 19 * hashCode + this.ChildId.GetHashCode();
				hashCode = 19 * hashCode + this.MetaId.GetHashCode();
				hashCode = 19 * hashCode + this.ParentId.GetHashCode();
			}
			return hashCode;
		}

		#endregion
		
		/// <summary>
		/// Partial method to customize the XDocument with mapping information.
		/// </summary>
		/// <param name="mappingDocument">The XDocument with mapping information.</param>
		static void CustomizeMappingDocument(XDocument mappingDocument)
		{
			XElement meta = mappingDocument.Descendants(MappingXmlns + "many-to-one")
				.First(e => (string)e.Attribute("name") == "Meta");
			meta.SetAttributeValue("insert", "false");
			meta.SetAttributeValue("update", "false");
			XElement parent = mappingDocument.Descendants(MappingXmlns + "many-to-one")
				.First(e => (string)e.Attribute("name") == "Parent");
			parent.SetAttributeValue("insert", "false");
			parent.SetAttributeValue("update", "false");
			XElement child = mappingDocument.Descendants(MappingXmlns + "many-to-one")
				.First(e => (string)e.Attribute("name") == "Child");
			child.SetAttributeValue("insert", "false");
			child.SetAttributeValue("update", "false");
		}
		
		internal static XDocument MappingXml
		{
			get
			{
				XDocument mappingDocument = XDocument.Parse(
					@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof (ObjectRel).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='ObjectRel'
         table='`ObjectRel`'
         >
    <composite-id>
      <key-property name='ChildId'
                    column='`ChildId`'
                    />
      <key-property name='MetaId'
                    column='`MetaId`'
                    />
      <key-property name='ParentId'
                    column='`ParentId`'
                    />
    </composite-id>
    <many-to-one name='Parent' class='Object' column='`ParentId`' />
    <many-to-one name='Child' class='Object' column='`ChildId`' />
    <many-to-one name='Meta' class='RelationDef' column='`MetaId`' />
  </class>
</hibernate-mapping>");
				CustomizeMappingDocument(mappingDocument);
				return mappingDocument;
			}
		}
		
		#region Constructors
		/// <summary>
		/// Constructor required by NH. 
		/// </summary>
		public ObjectRel()
		{
		}
		
		internal ObjectRel(Object parent, Object child)
		{
			this.Parent = parent;
			this.Child = child;
		}
		#endregion

    string IObjectRel.Key { get { return $"{MetaId}_{ParentId}_{ChildId}"; } }
    IRelationDef IObjectRel.Meta { get { return Meta; } }
    IObject IObjectRel.Parent { get { return Parent; } }
    IObject IObjectRel.Child { get { return Child; } }
  }
}
