/*
 * Groups one name with sets of ClassIds, AttributeDefIds and data types, so adding a value that is
 * already present leaves the set unchanged. The public constructor starts each set with a single
 * value.
 */
using System.Collections.Generic;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
	public class AttributeName
	{
		#region Contructors
		/// <summary>
		/// Leaves Name null, because it has no setter, and leaves every set empty.
		/// </summary>
		internal AttributeName()
		{
			ClassIds = new HashSet<int>();
			AttributeDefIds = new HashSet<int>();
			DataTypes = new HashSet<ZentafenDataType>();
		}

		public AttributeName(string name, int classId, int attributeDefId, ZentafenDataType dataType)
		{
			Name = name;
			ClassIds = new HashSet<int>() { classId };
			AttributeDefIds = new HashSet<int>() { attributeDefId };
			DataTypes = new HashSet<ZentafenDataType>() { dataType };
		}
		#endregion Constructors

		#region Public methods
		public string Name { get; }

		public HashSet<int> ClassIds { get; set; }

		public HashSet<int> AttributeDefIds { get; set; }

		public HashSet<ZentafenDataType> DataTypes { get; set; }
		#endregion Public methods
	}
}
