
/*
 * Builds and parses the string keys that name table fields. Every key begins with SpecialChar: '_'
 * for the NewFormat key type and '#' for any other. Fixed fields append a name, while per-id
 * fields append a tag, a literal underscore and integer ids joined by SpecialChar. Each Is* method
 * inverts one Get*Key method by checking the prefix, dropping exactly the prefix's length and
 * parsing the rest, so a pair must be changed together.
 */
namespace Zentafen.ProjectConversion.Tables
{
    public class TableFieldKeys
    {
        public TableFieldKeys(TableFieldKeyType keyType)
        {
            // Example: NewFormat gives '_', so Name yields "_Name"; any other key type yields
            // "#Name".
            SpecialChar = keyType == TableFieldKeyType.NewFormat ? '_' : '#';
        }

        public char SpecialChar { get; }

        public string NCoordinate => $"{SpecialChar}NCoord";

        public string ECoordinate => $"{SpecialChar}ECoord";

        public string MaxHeight => $"{SpecialChar}MaxHeight";

        public string MinHeight => $"{SpecialChar}MinHeight";

        public string Area => $"{SpecialChar}Area";

        public string LengthPerimeter => $"{SpecialChar}LengthPerimeter";

        public string GeoInfoDerivedFrom => $"{SpecialChar}GeoInfoDvdFrom";

        public string PublicId => $"{SpecialChar}PublicId";

        public string Name => $"{SpecialChar}Name";

        public string Class => $"{SpecialChar}Class";

        public string SubClass => $"{SpecialChar}SubClass";

        public string ClassId => $"{SpecialChar}ClassId";

        public string CountOfGeoObjects => $"{SpecialChar}CntOfGObjs";

        public string HasText => $"{SpecialChar}HasText";

        public string HasBinaryAttribute => $"{SpecialChar}HasBin";

        public string ObjectId => $"{SpecialChar}ObjectId";
        public string GeoObjectId => $"{SpecialChar}GeoObjectId";
        public string GeoObjectName => $"{SpecialChar}GeoObjectName";

        public string GeoObjectTypeName => $"{SpecialChar}GeoObjectTypeName";

        public string SymbolName => $"{SpecialChar}SymbolName";
        public string SymbolId => $"{SpecialChar}SymbolId";
        public string GeoObjectOrigin => $"{SpecialChar}GeoObjectOrigin";
        public string GeoObjectCreated => $"{SpecialChar}GeoObjectCreated";
        public string GeoObjectCreatedBy => $"{SpecialChar}GeoObjectCreatedBy";

        public string Created => $"{SpecialChar}Created";

        public string Creator => $"{SpecialChar}Creator";

        public string LastEdited => $"{SpecialChar}LastEdited";

        public string LastEditedBy => $"{SpecialChar}LastEditedBy";

        public string Origin => $"{SpecialChar}Origin";

        /// <summary>
        /// GetClassAttributeKey(12) yields "_CA_12" in the new format or "#CA_12" otherwise. The
        /// underscore after the tag is fixed and does not follow SpecialChar.
        /// </summary>
        public string GetClassAttributeKey(int attributeDefMetaId)
        {
            return $"{SpecialChar}CA_{attributeDefMetaId}";
        }

        public string GetSubclassAttributeKey(int attributeDefMetaId)
        {
            return $"{SpecialChar}SCA_{attributeDefMetaId}";
        }

        /// <summary>
        /// Parent and child count keys differ only in their tag, "CPR_" versus "CCR_"; relation
        /// type 2 gives "_CPR_2" or "_CCR_2".
        /// </summary>
        public string GetCountOfParentRelFieldKey(int relationTypeDefMetaId)
        {
            return $"{SpecialChar}CPR_{relationTypeDefMetaId}";
        }

        public string GetCountOfChildRelFieldKey(int relationTypeDefMetaId)
        {
            return $"{SpecialChar}CCR_{relationTypeDefMetaId}";
        }

        /// <summary>
        /// The base key joins the two ids with SpecialChar and has no prefix of its own; the
        /// Rel*Key methods below prepend their tag to it. Relation 3 and class 7 give "3_7" or
        /// "3#7".
        /// </summary>
        public string GetRelBaseKey(int relationDefMetaId, int classDefMetaId)
        {
            return $"{relationDefMetaId}{SpecialChar}{classDefMetaId}";
        }
        public string GetRelIdKey(int relationDefMetaId, int classDefMetaId)
        {
            return $"{SpecialChar}RId_{GetRelBaseKey(relationDefMetaId, classDefMetaId)}";
        }

        public string GetRelSubclassKey(int relationDefMetaId, int classDefMetaId)
        {
            return $"{SpecialChar}RSC_{GetRelBaseKey(relationDefMetaId, classDefMetaId)}";
        }

        public string GetRelClassAttributeKey(int relationDefMetaId, int classDefMetaId, int attributeDefMetaId)
        {
            // Example: relation 3, class 7 and attribute 9 in the new format give "_RCA_3_7_9".
            return $"{SpecialChar}RCA_{GetRelBaseKey(relationDefMetaId, classDefMetaId)}{SpecialChar}{attributeDefMetaId}";
        }

        public string GetRelSubclassAttributeKey(int relationDefMetaId, int classDefMetaId, int subclassDefMetaId, int attributeDefMetaId)
        {
            // Four ids follow the tag. Relation 3, class 7, subclass 4 and attribute 9 give
            // "_RSCA_3_7_4_9".
            return $"{SpecialChar}RSCA_{GetRelBaseKey(relationDefMetaId, classDefMetaId)}{SpecialChar}{subclassDefMetaId}{SpecialChar}{attributeDefMetaId}";
        }

        public string GetInfoGroupRelBaseKey(int infoGroupMetaId, int relationDefMetaId)
        {
            return $"{infoGroupMetaId}{SpecialChar}{relationDefMetaId}";
        }

        public string GetInfoGroupRelIdKey(int infoGroupMetaId, int relationDefMetaId)
        {
            return $"{SpecialChar}IRId_{GetInfoGroupRelBaseKey(infoGroupMetaId, relationDefMetaId)}";
        }

        public string GetInfoGroupRelClassKey(int infoGroupMetaId, int relationDefMetaId)
        {
            return $"{SpecialChar}IRC_{GetInfoGroupRelBaseKey(infoGroupMetaId, relationDefMetaId)}";
        }

        public string GetInfoGroupRelSubclassKey(int infoGroupMetaId, int relationDefMetaId)
        {
            return $"{SpecialChar}IRSC_{GetInfoGroupRelBaseKey(infoGroupMetaId, relationDefMetaId)}";
        }

        /// <summary>
        /// No tag is a prefix of another; for instance "RSC_" and "RSCA_" part at their fourth
        /// character. As a result, no key built by this class passes more than one Is* test, and
        /// the order in which callers test them does not matter.
        /// </summary>
        public bool IsClassAttriuteKey(string field, out int metaId)
        {
            metaId = -1;
            // The output is set to -1 before the prefix test, so a false result still leaves a
            // defined value.
            if (!field.StartsWith($"{SpecialChar}CA_")) return false;
            // Drops the four prefix characters, so "_CA_12" leaves "12". A non-numeric remainder
            // makes int.Parse throw FormatException rather than return false.
            metaId = int.Parse(field.Substring(4, field.Length - 4));
            return true;
        }

        public bool IsSubClassAttriuteKey(string field, out int metaId)
        {
            metaId = -1;
            if (!field.StartsWith($"{SpecialChar}SCA_")) return false;
            // Strips the five-character prefix, so "#SCA_40" leaves "40".
            metaId = int.Parse(field.Substring(5, field.Length - 5));
            return true;
        }

        public bool IsCountOfParentRelKey(string field, out int relationTypeDefMetaId)
        {
            relationTypeDefMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}CPR_")) return false;
            relationTypeDefMetaId = int.Parse(field.Substring(5, field.Length - 5));
            return true;
        }

        public bool IsCountOfChildRelKey(string field, out int relationTypeDefMetaId)
        {
            relationTypeDefMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}CCR_")) return false;
            relationTypeDefMetaId = int.Parse(field.Substring(5, field.Length - 5));
            return true;
        }

        public bool IsRelIdKey(string field, out int relationDefMetaId, out int classDefMetaId)
        {
            relationDefMetaId = -1;
            classDefMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}RId_")) return false;
            // Once the five-character prefix is removed, only SpecialChar separators remain. The
            // underscores inside "_RId_" therefore do not disturb the split, and "_RId_3_7" gives
            // ["3", "7"]. Fewer than two segments throw IndexOutOfRangeException; extra segments
            // are ignored.
            var split = field.Substring(5, field.Length - 5).Split(SpecialChar);
            relationDefMetaId = int.Parse(split[0]);
            classDefMetaId = int.Parse(split[1]);
            return true;
        }

        public bool IsRelSubclassKey(string field, out int relationDefMetaId, out int subclassDefMetaId)
        {
            relationDefMetaId = -1;
            subclassDefMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}RSC_")) return false;
            // The second segment is the id that GetRelSubclassKey writes from its classDefMetaId
            // argument.
            var split = field.Substring(5, field.Length - 5).Split(SpecialChar);
            relationDefMetaId = int.Parse(split[0]);
            subclassDefMetaId = int.Parse(split[1]);
            return true;
        }

        public bool IsRelClassAttributeKey(string field, out int relationDefMetaId, out int classDefMetaId, out int attributeDefMetaId)
        {
            relationDefMetaId = -1;
            classDefMetaId = -1;
            attributeDefMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}RCA_")) return false;
            var split = field.Substring(5, field.Length - 5).Split(SpecialChar);
            relationDefMetaId = int.Parse(split[0]);
            classDefMetaId = int.Parse(split[1]);
            attributeDefMetaId = int.Parse(split[2]);
            return true;
        }

        public bool IsRelSubclassAttributeKey(string field, out int relationDefMetaId, out int classDefMetaId, out int subclassDefMetaId, out int attributeDefMetaId)
        {
            relationDefMetaId = -1;
            classDefMetaId = -1;
            subclassDefMetaId = -1;
            attributeDefMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}RSCA_")) return false;
            // The prefix "_RSCA_" is six characters, one more than the other relation tags.
            // "_RSCA_3_7_4_9" splits into the four ids in the order they were written.
            var split = field.Substring(6, field.Length-6).Split(SpecialChar);
            relationDefMetaId = int.Parse(split[0]);
            classDefMetaId = int.Parse(split[1]);
            subclassDefMetaId = int.Parse(split[2]);
            attributeDefMetaId = int.Parse(split[3]);
            return true;
        }

        /// <summary>
        /// Results come back in key order, info group id first and then relation id, matching
        /// GetInfoGroupRelBaseKey.
        /// </summary>
        public bool IsInfoGroupRelIdKey(string field, out int infoGroupMetaId, out int relationDefMetaId)
        {
            relationDefMetaId = -1;
            infoGroupMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}IRId_")) return false;
            // With SpecialChar, "IRId_" and "IRSC_" take six characters, while "IRC_" below takes
            // five.
            var split = field.Substring(6, field.Length - 6).Split(SpecialChar);
            infoGroupMetaId = int.Parse(split[0]);
            relationDefMetaId = int.Parse(split[1]);
            return true;
        }
        public bool IsInfoGroupRelClasseKey(string field, out int infoGroupMetaId, out int relationDefMetaId)
        {
            relationDefMetaId = -1;
            infoGroupMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}IRC_")) return false;
            var split = field.Substring(5, field.Length - 5).Split(SpecialChar);
            infoGroupMetaId = int.Parse(split[0]);
            relationDefMetaId = int.Parse(split[1]);
            return true;
        }

        public bool IsInfoGroupRelSubclassKey(string field, out int infoGroupMetaId, out int relationDefMetaId)
        {
            relationDefMetaId = -1;
            infoGroupMetaId = -1;
            if (!field.StartsWith($"{SpecialChar}IRSC_")) return false;
            var split = field.Substring(6, field.Length - 6).Split(SpecialChar);
            infoGroupMetaId = int.Parse(split[0]);
            relationDefMetaId = int.Parse(split[1]);
            return true;
        }
    }
}
