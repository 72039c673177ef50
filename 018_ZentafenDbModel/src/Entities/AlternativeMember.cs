using System.Xml.Linq;
using Zentafen.Db.Common;

namespace Zentafen.DbModel.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
	public class AlternativeMember : PersistentBase, IAlternativeMember
	{
		#region Constructors
		public AlternativeMember() : base()
		{
			this.IsVisible = true;
		}
		#endregion Constructors

		public virtual void ChangeSelection( IAlternativeDef selection )
		{
			if( Selection == selection )
				return;

			Selection?.AlternativeMembersBySelection.Remove( this );
			Selection = (AlternativeDef)selection;
			Selection?.AlternativeMembersBySelection.Add( this );
		}
		
		#region IAlternativeMember implementation
		IAlternativeDef IAlternativeMember.Selection { get { return Selection; } set { Selection = (AlternativeDef)value; } }
		IAlternativeDef IAlternativeMember.AlternativeDef => AlternativeDef;
		IAttributeMember IAlternativeMember.AttributeMember => AttributeMember;
		#endregion IAlternativeMember implementation
		public virtual bool IsEqual(IAlternativeMember am)
		{
			if( null == am )
			{
				return false;
			}

			// start test the members in the class
			if( this.AlternativeMemberId != am.AlternativeMemberId )
			{
				return false;
			}
			if( IsVisible != am.IsVisible )
			{
				return false;
			}
			if( null != this.AlternativeDef && null != am.AlternativeDef )
			{
				if( this.AlternativeDef.MetaId != am.AlternativeDef.MetaId )
				{
					return false;
				}
			}
			if( Selection == null != ( am.Selection == null ) )
			{
				return false;
			}
			if( Selection != null && am.Selection != null )
			{
				if( Selection.MetaId != am.Selection.MetaId )
				{
					return false;
				}
			}
			if( null != this.AttributeMember || null != am.AttributeMember )
			{
				if( null == this.AttributeMember || null == am.AttributeMember )
				{
					return false;
				}
				if( this.AttributeMember.AttributeMemberId != am.AttributeMember.AttributeMemberId )
				{
					return false;
				}
			}
			// end test the members in the class
			return true;
		}

		#region Basic Properties
		public virtual int AlternativeMemberId { get; set; }


		public virtual bool IsVisible { get; set; }


		#endregion Basic Properties

		#region Relationships
		public virtual AlternativeDef Selection { get; set; }

		public virtual AlternativeDef AlternativeDef { get; set; }

		public virtual AttributeMember AttributeMember { get; set; }
		#endregion Relationships

		#region Mapping to nhibernate
		internal static XDocument MappingXml
		{
			get
			{
				XDocument mappingDocument = XDocument.Parse(
					@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(AlternativeMember).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='AlternativeMember'
         table='`AlternativeMember`'
         >
    <id name='AlternativeMemberId'
        column='`AlternativeMemberId`'
        >
      <generator class='sequence'>
        <param name='sequence'>alternativememberid_seq</param>
      </generator>
    </id>
    <property name='IsVisible'
              column='`IsVisible`'
              />
    <many-to-one name='Selection' class='AlternativeDef' column='`SelectionId`' />
    <many-to-one name='AlternativeDef' class='AlternativeDef' column='`AlternativeDefId`' />
    <many-to-one name='AttributeMember' class='AttributeMember' column='`AttributeMemberId`' />
  </class>
</hibernate-mapping>");
				return mappingDocument;
			}
		}
		#endregion Mapping to nhibernate
	}
}
