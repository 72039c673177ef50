using System.Linq;
using System.Text.RegularExpressions;
using Zentafen.Db.Common.DAO;

namespace Zentafen.Db.Common
{
    public static partial class UtilFunctions
    {
        /// <summary>
        /// True when the selection can relate objects of the two classes. When the selected rule
        /// does not fit but another rule of the selection does, the selection is replaced by one
        /// built from that rule (same name, the rule's direction).
        /// </summary>
        public static bool ValidateRelation(ref RelationSelection relationSelection, IDbSession session, IClassDef classA, IClassDef classB)
        {
            if (relationSelection?.RelationRule == null) return false;
            var dao = session.DbFacade.DataDAO;
            if (dao.IsRelationValid(classA, classB, relationSelection.RelationRule)) return true;
            var option = relationSelection.Rules?.FirstOrDefault(r => dao.IsRelationValid(classA, classB, r.RelationRule));
            if (option == null) return false;
            relationSelection = new RelationSelection(option.RelationRule, relationSelection.Name, option.RelationDirection);
            return true;
        }

        public static bool ValidateRelations(ref RelationSelection relationSelection, IDbSession session, IClassDef classA, IClassDef classB) =>
            ValidateRelation(ref relationSelection, session, classA, classB);

        /// <summary>
        /// Layer name of a class's geo-objects of one type, e.g. "House (Raster)".
        /// </summary>
        public static string ToLayerName(string className, GeoObjectType geoObjectType) =>
            className + " (" + geoObjectType.ToTranslatedName() + ")";

        /// <summary>
        /// The name with its trailing number raised by one ("Table 2" gives "Table 3"); a name
        /// without one gets " 2".
        /// </summary>
        public static string IncrementEndNumber(string name)
        {
            var m = Regex.Match(name, @"\d+$");
            return m.Success ? name.Substring(0, m.Index) + (long.Parse(m.Value) + 1) : name + " 2";
        }
    }
}
