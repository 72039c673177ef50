/*
 * Builds and parses the string keys that name table fields. Each key is the '_' character followed
 * either by a fixed name or by a short type prefix and one or more integer meta ids joined by '_'.
 * The Get methods compose these keys. The matching Is methods test for a prefix and parse the ids
 * back out. ExtractRelTypeAndIds does the same work in one pass: it classifies the prefix through
 * RelationFieldTypeExtension.FromString and fills a RelFieldIds. Because '_' both starts a key and
 * separates its ids, parsing depends on each prefix having a fixed length.
 */
namespace Zentafen.Db.Common;

public static class TableFieldKeys
{
    /// <summary>
    /// This character starts every key and also separates the ids inside composite keys, so the Get
    /// methods and the Split calls in the parsers both depend on it.
    /// </summary>
    public const char SpecialChar = '_';

    /// <summary>
    /// Each fixed key is built once when the type is first used, as '_' plus a name; for example
    /// NCoordinate is "_NCoord". Some of the keys use shortened names, such as "_CntOfGObjs", and
    /// those exact strings are what gets stored.
    /// </summary>
    public static string NCoordinate { get; } = SpecialChar + "NCoord";
    public static string ECoordinate { get; } = SpecialChar + "ECoord";
    public static string MaxHeight { get; } = SpecialChar + "MaxHeight";
    public static string MinHeight { get; } = SpecialChar + "MinHeight";
    public static string Area { get; } = SpecialChar + "Area";
    public static string LengthPerimeter { get; } = SpecialChar + "LengthPerimeter";
    public static string GeoInfoDerivedFrom { get; } = SpecialChar + "GeoInfoDvdFrom";
    public static string PublicId { get; } = SpecialChar + "PublicId";
    public static string Name { get; } = SpecialChar + "Name";
    public static string Class { get; } = SpecialChar + "Class";
    public static string SubClass { get; } = SpecialChar + "SubClass";
    public static string ClassId { get; } = SpecialChar + "ClassId";
    public static string CountOfGeoObjects { get; } = SpecialChar + "CntOfGObjs";
    public static string HasText { get; } = SpecialChar + "HasText";
    public static string HasBinaryAttribute { get; } = SpecialChar + "HasBin";
    public static string ObjectId { get; } = SpecialChar + "ObjectId";
    public static string GeoObjectId { get; } = SpecialChar + "GeoObjectId";
    public static string GeoObjectName { get; } = SpecialChar + "GeoObjectName";
    public static string GeoObjectTypeName { get; } = SpecialChar + "GeoObjectTypeName";
    public static string SymbolName { get; } = SpecialChar + "SymbolName";
    public static string SymbolId { get; } = SpecialChar + "SymbolId";
    public static string GeoObjectOrigin { get; } = SpecialChar + "GeoObjectOrigin";
    public static string GeoObjectCreated { get; } = SpecialChar + "GeoObjectCreated";
    public static string GeoObjectCreatedBy { get; } = SpecialChar + "GeoObjectCreatedBy";
    public static string Created { get; } = SpecialChar + "Created";
    public static string Creator { get; } = SpecialChar + "Creator";
    public static string LastEdited { get; } = SpecialChar + "LastEdited";
    public static string LastEditedBy { get; } = SpecialChar + "LastEditedBy";
    public static string Origin { get; } = SpecialChar + "Origin";
    public static string OtherDbId { get; } = SpecialChar + "OtherDbId";


    /// <summary>
    /// Ids are appended as decimal text, so GetClassAttributeKey(12) gives "_CA_12".
    /// IsClassAttributeKey turns that string back into 12.
    /// </summary>
    public static string GetClassAttributeKey(int attributeDefMetaId) { return SpecialChar + "CA_" + attributeDefMetaId; }
    public static string GetSubclassAttributeKey(int attributeDefMetaId) { return SpecialChar + "SCA_" + attributeDefMetaId; }
    public static string GetCountOfParentRelFieldKey(int relationTypeDefMetaId) { return SpecialChar + "CPR_" + relationTypeDefMetaId; }
    public static string GetCountOfChildRelFieldKey(int relationTypeDefMetaId) { return SpecialChar + "CCR_" + relationTypeDefMetaId; }


    /// <summary>
    /// The base key has no leading '_'. GetRelBaseKey(3, 7) gives "3_7", so GetRelIdKey(3, 7) gives
    /// "_RId_3_7".
    /// </summary>
    public static string GetRelBaseKey(int relationDefMetaId, int classDefMetaId) { return relationDefMetaId + "_" + classDefMetaId; }
    public static string GetRelIdKey(int relationDefMetaId, int classDefMetaId) { return SpecialChar + "RId_" + GetRelBaseKey(relationDefMetaId, classDefMetaId); }
    public static string GetRelNameKey(int relationDefMetaId, int classDefMetaId) { return SpecialChar + "RNm_" + GetRelBaseKey(relationDefMetaId, classDefMetaId); }
    public static string GetRelSubclassKey(int relationDefMetaId, int classDefMetaId) { return SpecialChar + "RSC_" + GetRelBaseKey(relationDefMetaId, classDefMetaId); }
    public static string GetRelClassAttributeKey(int relationDefMetaId, int classDefMetaId, int attributeDefMetaId)
    {
        // For example, (3, 7, 9) gives "_RCA_3_7_9". The three ids come back in that order when
        // the key is split.
        return SpecialChar + "RCA_" + GetRelBaseKey(relationDefMetaId, classDefMetaId) + "_" + attributeDefMetaId;
    }
    public static string GetRelSubclassAttributeKey(int relationDefMetaId, int classDefMetaId, int subclassDefMetaId, int attributeDefMetaId)
    {
        // For example, (3, 7, 5, 9) gives "_RSCA_3_7_5_9", with the relation, class, subclass and
        // attribute ids in that order.
        return SpecialChar + "RSCA_" + GetRelBaseKey(relationDefMetaId, classDefMetaId) + "_" + subclassDefMetaId + "_" + attributeDefMetaId;
    }

    /// <summary>
    /// The info group id comes first here, so (4, 3) gives "4_3" and GetInfoGroupRelIdKey(4, 3)
    /// gives "_IRId_4_3".
    /// </summary>
    public static string GetInfoGroupRelBaseKey(int infoGroupMetaId, int relationDefMetaId) { return infoGroupMetaId + "_" + relationDefMetaId; }
    public static string GetInfoGroupRelIdKey(int infoGroupMetaId, int relationDefMetaId) { return SpecialChar + "IRId_" + GetInfoGroupRelBaseKey(infoGroupMetaId, relationDefMetaId); }
    public static string GetInfoGroupRelClassKey(int infoGroupMetaId, int relationDefMetaId) { return SpecialChar + "IRC_" + GetInfoGroupRelBaseKey(infoGroupMetaId, relationDefMetaId); }
    public static string GetInfoGroupRelSubclassKey(int infoGroupMetaId, int relationDefMetaId) { return SpecialChar + "IRSC_" + GetInfoGroupRelBaseKey(infoGroupMetaId, relationDefMetaId); }


    public static bool IsClassAttributeKey(string field, out int metaId)
    {
        // The out value is set to -1 before the prefix test, so a false return always leaves -1.
        // Once the prefix matches, int.Parse throws a FormatException if the rest is not an
        // integer, as in "_CA_x".
        metaId = -1;
        if (!field.StartsWith(SpecialChar + "CA_")) return false;
        // The 4 is the length of "_CA_", so "_CA_12" leaves "12".
        var numberAsString = field[4..];
        metaId = int.Parse(numberAsString);
        return true;
    }

    public static bool IsSubClassAttributeKey(string field, out int metaId)
    {
        metaId = -1;
        // Keys starting "_CA_" do not match this test, because the second character differs.
        if (!field.StartsWith(SpecialChar + "SCA_")) return false;
        // The 5 is the length of "_SCA_".
        var numberAsString = field[5..];
        metaId = int.Parse(numberAsString);
        return true;
    }

    public static bool IsCountOfParentRelKey(string field, out int relationTypeDefMetaId)
    {
        relationTypeDefMetaId = -1;
        if (!field.StartsWith(SpecialChar + "CPR_")) return false;
        // The 5 is the length of "_CPR_". The same offset is used for "_CCR_" below.
        var numberAsString = field[5..];
        relationTypeDefMetaId = int.Parse(numberAsString);
        return true;
    }

    public static bool IsCountOfChildRelKey(string field, out int relationTypeDefMetaId)
    {
        relationTypeDefMetaId = -1;
        if (!field.StartsWith(SpecialChar + "CCR_")) return false;
        var numberAsString = field[5..];
        relationTypeDefMetaId = int.Parse(numberAsString);
        return true;
    }


    /// <summary>
    /// This can be called as an extension method. "_RId_3_7" leaves "3_7", which splits into 3 and
    /// 7. Any parts after the second are ignored. If only one part is present, splits[1] throws an
    /// IndexOutOfRangeException.
    /// </summary>
    public static bool IsRelIdKey(this string field, out int relationDefMetaId, out int classDefMetaId)
    {
        relationDefMetaId = -1;
        classDefMetaId = -1;
        if (!field.StartsWith(SpecialChar + "RId_")) return false;
        var idsAsString = field[5..];
        var splits = idsAsString.Split(SpecialChar);

        relationDefMetaId = int.Parse(splits[0]);
        classDefMetaId = int.Parse(splits[1]);
        return true;
    }

    public static bool IsRelNameKey(this string field, out int relationDefMetaId, out int classDefMetaId)
    {
        relationDefMetaId = -1;
        classDefMetaId = -1;
        // The 5 used below is the length of "_RNm_".
        if (!field.StartsWith(SpecialChar + "RNm_")) return false;
        var idsAsString = field[5..];
        var splits = idsAsString.Split(SpecialChar);
        relationDefMetaId = int.Parse(splits[0]);
        classDefMetaId = int.Parse(splits[1]);
        return true;
    }

    public static bool IsRelSubclassKey(this string field, out int relationDefMetaId, out int subclassDefMetaId)
    {
        relationDefMetaId = -1;
        subclassDefMetaId = -1;
        // Keys starting "_RSCA_" fail this test, because their fifth character is 'A' and not '_'.
        if (!field.StartsWith(SpecialChar + "RSC_")) return false;
        var idsAsString = field[5..];
        var splits = idsAsString.Split(SpecialChar);
        relationDefMetaId = int.Parse(splits[0]);
        subclassDefMetaId = int.Parse(splits[1]);
        return true;
    }

    /// <summary>
    /// Unlike the three methods above, this one is not declared as an extension method.
    /// </summary>
    public static bool IsRelClassAttributeKey(string field, out int relationDefMetaId, out int classDefMetaId, out int attributeDefMetaId)
    {
        relationDefMetaId = -1;
        classDefMetaId = -1;
        attributeDefMetaId = -1;
        if (!field.StartsWith(SpecialChar + "RCA_")) return false;
        var idsAsString = field[5..];
        var splits = idsAsString.Split(SpecialChar);
        relationDefMetaId = int.Parse(splits[0]);
        classDefMetaId = int.Parse(splits[1]);
        attributeDefMetaId = int.Parse(splits[2]);
        return true;
    }

    public static bool IsRelSubclassAttributeKey(string field, out int relationDefMetaId, out int classDefMetaId, out int subclassDefMetaId, out int attributeDefMetaId)
    {
        relationDefMetaId = -1;
        classDefMetaId = -1;
        subclassDefMetaId = -1;
        attributeDefMetaId = -1;
        if (!field.StartsWith(SpecialChar + "RSCA_")) return false;
        // The 6 is the length of "_RSCA_". The rest must hold at least four parts.
        var idsAsString = field[6..];
        var splits = idsAsString.Split(SpecialChar);
        relationDefMetaId = int.Parse(splits[0]);
        classDefMetaId = int.Parse(splits[1]);
        subclassDefMetaId = int.Parse(splits[2]);
        attributeDefMetaId = int.Parse(splits[3]);
        return true;
    }

    /// <summary>
    /// The key forms are tried in order, and the first match stops the chain. Only the first two
    /// ids reach the caller. For a RelSubclass key, the second id goes into a local, and
    /// classDefMetaId stays -1 from the earlier failed checks. Info group keys such as "_IRId_4_3"
    /// do not start with any of these prefixes, so they return false.
    /// </summary>
    public static bool IsRelField(string field, out int relationDefMetaId, out int classDefMetaId)
    {
        relationDefMetaId = -1;
        classDefMetaId = -1;

        var subclassDefMetaId = -1;
        var attributeDefMetaId = -1;
        if (
            IsRelIdKey(field, out relationDefMetaId, out classDefMetaId) ||
            IsRelNameKey(field, out relationDefMetaId, out classDefMetaId) ||
            IsRelSubclassKey(field, out relationDefMetaId, out subclassDefMetaId) ||
            IsRelClassAttributeKey(field, out relationDefMetaId, out classDefMetaId, out subclassDefMetaId) ||
            IsRelSubclassAttributeKey(field, out relationDefMetaId, out classDefMetaId, out subclassDefMetaId, out attributeDefMetaId)
           )
            return true;

        return false;
    }


    public static bool IsInfoGroupRelIdKey(this string field, out int infoGroupMetaId, out int relationDefMetaId)
    {

        relationDefMetaId = -1;
        infoGroupMetaId = -1;
        // The 6 is the length of "_IRId_". The info group id is the first part and the relation id
        // the second.
        if (!field.StartsWith(SpecialChar + "IRId_")) return false;
        var idsAsString = field[6..];
        var splits = idsAsString.Split(SpecialChar);
        infoGroupMetaId = int.Parse(splits[0]);
        relationDefMetaId = int.Parse(splits[1]);
        return true;
    }

    public static bool IsInfoGroupRelClassKey(this string field, out int infoGroupMetaId, out int relationDefMetaId)
    {
        relationDefMetaId = -1;
        infoGroupMetaId = -1;
        // The 5 is the length of "_IRC_". "_IRSC_" keys fail this test, because their fourth
        // character is 'S'.
        if (!field.StartsWith(SpecialChar + "IRC_")) return false;
        var idsAsString = field[5..];
        var splits = idsAsString.Split(SpecialChar);
        infoGroupMetaId = int.Parse(splits[0]);
        relationDefMetaId = int.Parse(splits[1]);
        return true;
    }

    public static bool IsInfoGroupRelSubclassKey(this string field, out int infoGroupMetaId, out int relationDefMetaId)
    {
        relationDefMetaId = -1;
        infoGroupMetaId = -1;
        if (!field.StartsWith(SpecialChar + "IRSC_")) return false;
        var idsAsString = field[6..];
        var splits = idsAsString.Split(SpecialChar);
        infoGroupMetaId = int.Parse(splits[0]);
        relationDefMetaId = int.Parse(splits[1]);
        return true;
    }


    /// <summary>
    /// The check is ordinal and works in one direction only. FieldNamesMatch("_Name", "Name") is
    /// true because name1 equals '_' plus name2. FieldNamesMatch("Name", "_Name") is false.
    /// </summary>
    public static bool FieldNamesMatch(string name1, string name2)
    {
        return string.CompareOrdinal(name1, name2) == 0 || string.CompareOrdinal(name1, SpecialChar + name2) == 0;
    }


    /// <summary>
    /// NotSet is the first member and so the default value. FromString only produces NotSet through
    /// InfoGroupRelSubclass, and the members after those are not produced by any code here.
    /// </summary>
    public enum RelationFieldType
    {
        NotSet,
        ClassAttribute,
        SubClassAttribute,
        CountOfParentRel,
        CountOfChildRel,
        RelId,
        RelName,
        RelSubclass,
        RelClassAttribute,
        RelSubclassAttribute,
        InfoGroupRelId,
        InfoGroupRelClass,
        InfoGroupRelSubclass, ListOfPublicIds, FirstObjName, FirstObjClassName, AttributeValue, AttributeAuxValue
    }


    public static class RelationFieldTypeExtension
    {
        /// <summary>
        /// The input is a prefix without its leading '_' but with its trailing '_', such as
        /// "RSCA_". Matching is exact and case-sensitive, so "rid_" or "RSCA" gives NotSet.
        /// </summary>
        public static RelationFieldType FromString(string field)
        {
            switch (field)
            {
                case "CA_": return RelationFieldType.ClassAttribute;
                case "SCA_": return RelationFieldType.SubClassAttribute;
                case "CPR_": return RelationFieldType.CountOfParentRel;
                case "CCR_": return RelationFieldType.CountOfChildRel;
                case "RId_": return RelationFieldType.RelId;
                case "RNm_": return RelationFieldType.RelName;
                case "RSC_": return RelationFieldType.RelSubclass;
                case "RCA_": return RelationFieldType.RelClassAttribute;
                case "RSCA_": return RelationFieldType.RelSubclassAttribute;
                case "IRId_": return RelationFieldType.InfoGroupRelId;
                case "IRC_": return RelationFieldType.InfoGroupRelClass;
                case "IRSC_": return RelationFieldType.InfoGroupRelSubclass;
                default: return RelationFieldType.NotSet;
            }
        }
    }

    /// <summary>
    /// The method returns the field's type and puts its ids in relFieldIds. Unlike the separate Is
    /// methods, it returns NotSet when the id count is wrong, instead of ignoring extra parts or
    /// throwing. int.Parse still throws if a part is not an integer.
    /// </summary>
    public static RelationFieldType ExtractRelTypeAndIds(string field, out RelFieldIds relFieldIds)
    {
        relFieldIds = new RelFieldIds();

        //find the next '_' after the leading one; anything before that is the fieldName
        var pos = field.IndexOf('_', 1);
        if (pos < 0)
            return RelationFieldType.NotSet;
        // Substring(1, pos) takes pos characters starting at index 1, so it ends exactly at the
        // '_' that was found. For "_RSCA_3_7_5_9", pos is 5 and the result is "RSCA_". The first
        // character is skipped whatever it is.
        var fieldName = field.Substring(1, pos);
        var relationFieldType = RelationFieldTypeExtension.FromString(fieldName);
        if (relationFieldType == RelationFieldType.NotSet)
            return relationFieldType;
        switch (relationFieldType)
        {
            case RelationFieldType.ClassAttribute:
                // The offsets here match the prefix lengths used by the Is methods: 4 for "_CA_",
                // and 5 for "_SCA_", "_CPR_" and "_CCR_".
                relFieldIds.MetaId = int.Parse(field[4..]);
                break;
            case RelationFieldType.SubClassAttribute:
                relFieldIds.MetaId = int.Parse(field[5..]);
                break;
            case RelationFieldType.CountOfParentRel:
            case RelationFieldType.CountOfChildRel:
                relFieldIds.RelationDefMetaId = int.Parse(field[5..]);
                break;
            case RelationFieldType.RelId:
            case RelationFieldType.RelName:
                // For example, "_RId_3_7_9" splits into three parts and returns NotSet, while
                // "_RId_3_7" sets the relation id to 3 and the class id to 7.
                var ids1 = field[5..].Split(SpecialChar);
                if (ids1.Length != 2)
                    return RelationFieldType.NotSet;
                relFieldIds.RelationDefMetaId = int.Parse(ids1[0]);
                relFieldIds.ClassDefMetaId = int.Parse(ids1[1]);
                break;
            // This stores the second id as SubclassDefMetaId, so ClassDefMetaId keeps -1.
            case RelationFieldType.RelSubclass:
                var ids2 = field[5..].Split(SpecialChar);
                if (ids2.Length != 2)
                    return RelationFieldType.NotSet;
                relFieldIds.RelationDefMetaId = int.Parse(ids2[0]);
                relFieldIds.SubclassDefMetaId = int.Parse(ids2[1]);
                break;
            case RelationFieldType.RelClassAttribute:
                var ids3 = field[5..].Split(SpecialChar);
                if (ids3.Length != 3)
                    return RelationFieldType.NotSet;
                relFieldIds.RelationDefMetaId = int.Parse(ids3[0]);
                relFieldIds.ClassDefMetaId = int.Parse(ids3[1]);
                relFieldIds.AttributeDefMetaId = int.Parse(ids3[2]);
                break;
            case RelationFieldType.RelSubclassAttribute:
                // The 6 is the length of "_RSCA_". The four ids are relation, class, subclass and
                // attribute, in the order GetRelSubclassAttributeKey writes them.
                var ids4 = field[6..].Split(SpecialChar);
                if (ids4.Length != 4)
                    return RelationFieldType.NotSet;
                relFieldIds.RelationDefMetaId = int.Parse(ids4[0]);
                relFieldIds.ClassDefMetaId = int.Parse(ids4[1]);
                relFieldIds.SubclassDefMetaId = int.Parse(ids4[2]);
                relFieldIds.AttributeDefMetaId = int.Parse(ids4[3]);
                break;
            case RelationFieldType.InfoGroupRelId:
                // The 6 is the length of "_IRId_" and of "_IRSC_". The 5 for InfoGroupRelClass
                // below is the length of "_IRC_".
                var ids5 = field[6..].Split(SpecialChar);
                if (ids5.Length != 2)
                    return RelationFieldType.NotSet;
                relFieldIds.InfoGroupMetaId = int.Parse(ids5[0]);
                relFieldIds.RelationDefMetaId = int.Parse(ids5[1]);
                break;
            case RelationFieldType.InfoGroupRelClass:
                var ids6 = field[5..].Split(SpecialChar);
                if (ids6.Length != 2)
                    return RelationFieldType.NotSet;
                relFieldIds.InfoGroupMetaId = int.Parse(ids6[0]);
                relFieldIds.RelationDefMetaId = int.Parse(ids6[1]);
                break;
            case RelationFieldType.InfoGroupRelSubclass:
                var ids7 = field[6..].Split(SpecialChar);
                if (ids7.Length != 2)
                    return RelationFieldType.NotSet;
                relFieldIds.InfoGroupMetaId = int.Parse(ids7[0]);
                relFieldIds.RelationDefMetaId = int.Parse(ids7[1]);
                break;
        }

        // The type is recorded only on success. Each early NotSet return comes before any id is
        // written, so on those paths relFieldIds keeps NotSet and all ids at -1.
        relFieldIds.RelationFieldType = relationFieldType;
        return relationFieldType;
    }



}


/// <summary>
/// This holds the ids parsed by ExtractRelTypeAndIds. Every id starts at -1, meaning the key did
/// not contain it. Which ids get filled depends on RelationFieldType: for example, ClassAttribute
/// sets only MetaId, and CountOfParentRel sets only RelationDefMetaId.
/// </summary>
public class RelFieldIds
{
    public RelFieldIds()
    {
        MetaId = -1;
        RelationDefMetaId = -1;
        ClassDefMetaId = -1;
        SubclassDefMetaId = -1;
        AttributeDefMetaId = -1;
        InfoGroupMetaId = -1;
    }

    public TableFieldKeys.RelationFieldType RelationFieldType { get; set; }

    /// <summary>
    /// MetaId is filled only for ClassAttribute and SubClassAttribute keys.
    /// </summary>
    public int MetaId { get; set; }

    public int RelationDefMetaId { get; set; }
    public int ClassDefMetaId { get; set; }
    public int SubclassDefMetaId { get; set; }
    public int AttributeDefMetaId { get; set; }

    /// <summary>
    /// InfoGroupMetaId is filled only for the three InfoGroupRel types, which also fill
    /// RelationDefMetaId.
    /// </summary>
    public int InfoGroupMetaId { get; set; }
}
