/*
 * Holds shared database constants: id segments, template languages, attribute data types, user
 * roles and the login constants. Several enums use explicit or aliased values, so their numbers
 * matter wherever they are stored or compared.
 */
using System;

namespace Zentafen.Db.Common
{
    /// <summary>
    /// Members carry explicit values 0 to 5, so reordering them leaves each numeric value
    /// unchanged.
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

	public enum ZentafenDataType
    {
        // Stored by name ("DataType" column).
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
        // Kinds without a stored counterpart (appended, so the stored values keep theirs).
        ZentafenSelection,
        AlfaNumSelection, Alternative, AttributeDefId, AttributeValueId, CLASS, CLASSREF, Character, ClassId, ColorOverride,
        Container, Enum, EnumMultiple, Enumerated, Enumeration, GEO, Geometry, HTMLString, IDT_MEASUREMENT, INDEX, Id, IdLabeled,
        IsLink, KnownCharacters, Link, List, ListType, MEASUREDVALUE, MultiLine, MultiLineStringType, MultipleList,
        Nokey, Numerical, ObjectData, ObjectRel, PositiveInteger, Relation, RichField, SelectionRel, StringArray,
        StringList, SystemGenerated, TextAbove, TextRoundUp, TextTimeStamp, TextUTMInsp, Timestamp, Value, WritingSystem,
        ZentafenIdReference, ZentafenObjectLink, multi_language, Picture, LongString, Long, LongType, BigInt, SingleType, CharacterVarying
    }

    /// <summary>
    /// Both values are const, so they are copied into each calling assembly at compile time. A
    /// change takes effect only after those assemblies are rebuilt.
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
        // Other names callers use for the three roles.
        Administrator = Admin, AdminUser = Admin, DatabaseAdministrator = Admin, Meta = Admin,
        ReadWrite = User, Contributor = User, InternalUser = User, NORMAL = User, NormalUserWrite = User,
        ReadOnly = Guest, ReadOnlyUser = Guest, Readonly = Guest, Reader = Guest, Observator = Guest, LIMITED = Guest,
        FIELD = Guest, Regular = Guest, GuestUser = Guest, NoRights = Guest, None = Guest,
        /// <summary>
        /// Invalid needs its explicit 3. A member without a value takes the previous value plus
        /// one, and the previous member None equals Guest (0). Without the 3, Invalid would become
        /// 1 and collide with User. NewUser and Unknown then follow as 4 and 5.
        /// </summary>
        Invalid = 3, NewUser, Unknown
    }

}
