/*
 * Holds a display name and an internal name as two separate writable strings, both set by the
 * constructor.
 */
namespace Zentafen.ProjectConversion.Tables
{
	public class FieldInfo
	{
		#region Name property
		public string Name { get; set; }
		#endregion 
		#region InternalName property
		public string InternalName { get; set; }
		#endregion

		public FieldInfo(string name, string internalName)
		{
			Name = name;
			InternalName = internalName;
		}
	}
}
