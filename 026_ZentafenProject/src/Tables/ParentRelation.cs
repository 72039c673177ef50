using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
	[DataContract(Name = "ParentRelation", Namespace = "http://www.zalmerex.se/Intrasis")]
	[DebuggerDisplay("ParentId: {ParentId}, ChildId: {ChildId}, RelationTypeId: {RelationTypeId}")]
	public class ParentRelation
	{
		#region Constructors
		private ParentRelation()
		{
		}

		public ParentRelation(IClassDef parentClassDef, IClassDef childClassDef, IRelationTypeDef relationTypeDef)
		{
			Id = Guid.NewGuid().ToString();
			ParentId = parentClassDef.MetaId;
			// A null child or relation type gives a null id, which means no child class or no n:m
			// link table.
			ChildId = childClassDef == null ? null : childClassDef.MetaId;
			RelationTypeId = relationTypeDef == null ? null : relationTypeDef.MetaId;
			// Null when there is no relation type or it has no relation definitions.
			RelationIds = relationTypeDef?.RelationDefs?.Select(rd => rd.MetaId).ToList();
			Fields = new List<TableField>();
		}

		/// <summary>
		/// Reads the "ParentId", "ChildId", "RelationId" and "RelationIds" keys, but GetObjectData
		/// writes only "ParentId" and "ChildId". Fields always starts empty here.
		/// </summary>
		protected ParentRelation(SerializationInfo info, StreamingContext context)
		{
			ParentId = info.GetInt32("ParentId");
			// GetInt32 reads the value as an int, so a stored null ChildId must be convertible.
			ChildId = info.GetInt32("ChildId");
			RelationTypeId = info.GetInt32("RelationId");
			RelationIds = info.GetValue("RelationIds", typeof(List<int>)) as List<int>;
			Fields = new List<TableField>();
		}
		#endregion Constructors

		#region Public methods
		[DataMember]
		public string Id { get; internal set; } //Auto generated id

		/// <summary>
		/// Gets or sets the id of the parent class.
		/// </summary>
		[DataMember]
		public int ParentId { get; set; }

		/// <summary>
		/// Gets or sets the id of the child class, if any.
		/// </summary>
		[DataMember]
		public int? ChildId { get; set; }

		/// <summary>
		/// Gets, for n:m relations, the RelationTypeId,
		/// i.e. the ID of the table holding the link information between parent and child/children
		/// </summary>
		[DataMember]
		public int? RelationTypeId { get; set; }

		/// <summary>
		/// Gets Ids of all relations of the relation type involved
		/// </summary>
		[DataMember]
		public List<int> RelationIds { get; set; }

		[DataMember]
		public string GuidParent { get; set; }

		/// <summary>
		/// Gets or sets additional attributes
		/// </summary>
		[DataMember]
		public List<TableField> Fields { get; private set; }
		#endregion Public methods

		#region Serialization
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ParentId", ParentId);
			info.AddValue("ChildId", ChildId);
		}
		#endregion
	}
}
