using System.Collections.Generic;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for SymbolDef in a metadata template: how a class draws one geometry type.
    /// The symbol editors also fill a new one to render their previews.
    /// </summary>
    public class SymbolDef : ISymbolDef
    {
        #region Default properties
        public int SymbolId { get; set; }		//	no 	Column Name: SymbolId
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public int ClassId { get; set; }		//	no 	Column Name: ClassId
        public int GeoDefId { get; set; }		//	no 	Column Name: GeoDefId
        public char? Code { get; set; }		//	yes 	Column Name: Code
        public string Font { get; set; }		//	yes 	Column Name: Font
        public string IconReference { get; set; }	//	yes 	Column Name: IconReference
        public double SymbolSize { get; set; }	//	no 	Column Name: SymbolSize
        public short SymbolIndex { get; set; }	//	no 	Column Name: SymbolIndex
        public int Color { get; set; }		//	no 	Column Name: Color
        public string Type { get; set; }		//	no 	Column Name: Type
        public double OffsetX { get; set; }		//	no 	Column Name: OffsetX
        public double OffsetY { get; set; }		//	no 	Column Name: OffsetY
        public double? BorderWidth { get; set; }	//	yes 	Column Name: BorderWidth
        public int? BorderColor { get; set; }	//	yes 	Column Name: BorderColor
        #endregion Default properties

        public Definition Definition => DbCache.GetDefinition(MetaId);
        public ClassDef Class => DbCache.GetClassDef(ClassId);
        public GeoObjectDef GeoDef => DbCache.GetGeoObjectDef(GeoDefId);

        /// <summary>
        /// The geometry code, then this symbol's code.
        /// </summary>
        public string CompositeCode => (GeoDef?.Code ?? string.Empty) + Code.ToString();

        public bool IsEqual(ISymbolDef sd)
        {
            if (sd == null) return false;
            return SymbolId == sd.SymbolId && MetaId == sd.MetaId && ClassId == sd.ClassId && GeoDefId == sd.GeoDefId &&
                   Code == sd.Code && Font == sd.Font && IconReference == sd.IconReference && SymbolSize == sd.SymbolSize &&
                   SymbolIndex == sd.SymbolIndex && Color == sd.Color && Type == sd.Type && OffsetX == sd.OffsetX &&
                   OffsetY == sd.OffsetY && BorderWidth == sd.BorderWidth && BorderColor == sd.BorderColor;
        }

        IDefinition ISymbolDef.Definition => Definition;
        IClassDef ISymbolDef.Class => Class;
        IGeoObjectDef ISymbolDef.GeoDef => GeoDef;
        /// <summary>
        /// A metadata template holds no graduated symbols.
        /// </summary>
        IList<IGraduateSymbolDef> ISymbolDef.GraduateSymbolDefs => null;
    }
}
