using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for SubClassDef in a metadata template. Its name and attributes are those
    /// of the ObjectDef with the same MetaId.
    /// </summary>
    public class SubClassDef : ISubClassDef
    {
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public int ClassId { get; set; }		//	no 	Column Name: ClassId

        public string Name => ObjectDef.Definition.Name;
        public ClassDef Class => DbCache.GetClassDef(ClassId);
        public ObjectDef ObjectDef => DbCache.GetObjectDef(MetaId);

        public bool IsEqual(ISubClassDef subClassDef)
        {
            if (subClassDef == null)
                return false;
            return MetaId == subClassDef.MetaId && ClassId == subClassDef.Class?.MetaId;
        }

        IClassDef ISubClassDef.Class => Class;
        IObjectDef ISubClassDef.ObjectDef => ObjectDef;
    }
}
