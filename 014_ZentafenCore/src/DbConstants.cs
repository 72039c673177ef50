using System;

namespace Zentafen.Core
{
    /// <summary>
    /// NotSet is 0, so a default IdSegment means no segment has been chosen.
    /// </summary>
    public enum IdSegment 
    { 
        NotSet = 0,
        Segment1_Site = 1,
        Segment2_UserDefined = 2,
        Segment3_SetFromImport = 3,
        Segment4_Object = 4,
        Segment5_System = 5 
    }

	public enum MetadataTemplateLanguage
	{
		English,
		Swedish
	}

	/// <summary>
	/// The value kinds an attribute can hold.
	/// </summary>
	public enum IntrasisDataType
    {
        NotSet,
        BLOB,
        Boolean,
        Counter,
        Date,
        Decimal,
        Integer,
        Password,
        String,
        Text,
        Path
    }

    /// <summary>
    /// Account name and password used to connect to the database.
    /// </summary>
    public static class IntrasisDatabaseUser
    {
       public const string Name = "intrasis";
        public const string Password = "<database-password>";
    }

    public enum IntrasisUserType
    {
        Guest,
        User,
        Admin
    }

}
