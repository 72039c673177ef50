using System;
using Zentafen.Db.Common;
using System.CodeDom.Compiler;
using System.Xml.Linq;
namespace Zentafen.DbModel.Entities
{
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class ObjectEventRel : PersistentBase, IObjectEventRel
	{
		/// <summary>
		/// 
		/// <p>
		/// (mapped field
		///  for the ObjectEventRel domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int EventId { get; set; }
		
		/// <summary>
		/// 
		/// <p>
		/// (mapped field
		///  for the ObjectEventRel domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int ObjectId { get; set; }
		
		public virtual Event Event { get; set; }
		public virtual Object Object { get; set; }
		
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
			ObjectEventRel objectEventRel = (ObjectEventRel)obj;
			if (objectEventRel.EventId != EventId)
			{
				return false;
			}
			if (objectEventRel.ObjectId != ObjectId)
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
				hashCode = 19 * hashCode + this.EventId.GetHashCode();
				hashCode = 19 * hashCode + this.ObjectId.GetHashCode();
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
			var mappingClass = mappingDocument?.Root?.Element(MappingXmlns + "class");
			if (mappingClass == null)
			{
				return;
			}
			
			for (XElement element = mappingClass.FirstNode as XElement;
			      element != null;
			      element = element.NextNode as XElement)
			{
				if (element.FirstAttribute != null)
				{
					if (element.FirstAttribute.Value == "Event"
					 || element.FirstAttribute.Value == "Object")
					{
						element.SetAttributeValue("insert", "false");
						element.SetAttributeValue("update", "false");
					}
				}
			}
		}
		
		internal static XDocument MappingXml
		{
			get
			{
				XDocument mappingDocument = XDocument.Parse(
					@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof (ObjectEventRel).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='ObjectEventRel'
         table='`ObjectEventRel`'
         dynamic-insert='true'
         >
    <composite-id>
      <key-property name='EventId'
                    column='`EventId`'
                    />
      <key-property name='ObjectId'
                    column='`ObjectId`'
                    />
    </composite-id>
    <many-to-one name='Event' class='Event' column='`EventId`' />
    <many-to-one name='Object' class='Object' column='`ObjectId`' />
  </class>
</hibernate-mapping>");
				CustomizeMappingDocument(mappingDocument);
				return mappingDocument;
			}
		}
		
		IEvent IObjectEventRel.Event { get { return Event; } }
		IObject IObjectEventRel.Object { get { return Object; } }
	}
}
