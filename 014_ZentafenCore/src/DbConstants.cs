using System;

namespace Zentafen.Db.Common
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
	public enum ZentafenDataType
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
        Path,
        // Names the callers use beyond the stored kinds above (appended, so the stored values keep theirs).
        AlfaNumSelection, Alternative, AttributeDefId, AttributeValueId, BOOLEAN, BigInt, Binary,
        BinaryData, Blob, Bool, BooleanType, CLASS, CLASSREF, Character, CharacterVarying, ClassId,
        ColorOverride, Container, DATETIME, DateTime, DateTimeType, Double, DoublePrecision,
        DoubleType, Empty, Encrypted, Enum, EnumMultiple, Enumerated, Enumeration, FREETEXT, File,
        FilePath, Float, FreeText, GEO, Geometry, HTMLString, IDT_MEASUREMENT, IMAGE, INDEX,
        INTEGER, Id, IdLabeled, IdpBlobInt, Image, Int, Int32, IntegerType, IsLink,
        KnownCharacters, Link, List, ListType, Long, LongString, LongText, LongType, MEASUREDVALUE,
        Media, Memo, MultiLine, MultiLineStringType, MultipleList, Nokey, None, Number, Numeric,
        Numerical, ObjectData, ObjectRel, Picture, PositiveInteger, REAL, REALNUMBER, Real,
        Relation, RichField, RichText, SelectOne, Selection, SelectionRel, ShortText, SingleType,
        StringArray, StringList, StringLong, StringType, SystemGenerated, TEXT, TextAbove,
        TextMemo, TextRoundUp, TextTimeStamp, TextUTMInsp, Timestamp, Undefined, Unknown,
        Unspecified, Value, VarChar, WritingSystem, YesNo, ZentafenBLOB, ZentafenBool,
        ZentafenDate, ZentafenDecimal, ZentafenFile, ZentafenIdReference, ZentafenInt,
        ZentafenObjectLink, ZentafenSelection, ZentafenText, ZentafenText255, date, decimal_number,
        list_single_select, multi_language, unknown, whole_number
    }

    /// <summary>
    /// Account name and password used to connect to the database.
    /// </summary>
    public static class ZentafenDatabaseUser
    {
       public const string Name = "zentafen";
        public const string Password = "<database-password>";
    }

    public enum ZentafenUserType
    {
        Guest,
        User,
        Admin,
        AdminUser, Administrator, Contributor, DatabaseAdministrator, EDITOR, FIELD, GuestUser, InternalUser, Invalid, LIMITED, Meta, NORMAL, NewUser,
        NoRights, None, NormalUserWrite, Observator, ReadOnly, ReadOnlyUser, ReadWrite, Reader, Readonly, Regular, Unknown
    }

}
