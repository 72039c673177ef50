/*
 * Describes how a geo object is drawn for a class: font character or icon, size, color, offsets
 * and an optional border, with graduated steps by value range. LineSymbolStyle lists line dash
 * patterns.
 */
using System;
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface ISymbolDef
    {
        int SymbolId { get; }
        int MetaId { get; }
        int ClassId { get; }
        int GeoDefId { get; }

        char? Code { get; set; }
        string Font { get; set; }
        string IconReference { get; set; }
        double SymbolSize { get; set; }

        short SymbolIndex { get; set; }
        int Color { get; set; }
        string Type { get; set; }
        double OffsetX { get; set; }
        double OffsetY { get; set; }
        double? BorderWidth { get; set; }
        int? BorderColor { get; set; }

        string CompositeCode { get; }

        IDefinition Definition { get; }
        IClassDef Class { get; }
        IGeoObjectDef GeoDef { get; }
        IList<IGraduateSymbolDef> GraduateSymbolDefs { get; }

        bool Equals(object symbolDef);
        bool IsEqual(ISymbolDef symbolDef);
    }

    public enum LineSymbolStyle
    {
        /// <summary>
        /// NotSet is -1, so Solid starts at 0 and DashDotDot is 4. None is written as DashDotDot +
        /// 1, which gives 5.
        /// </summary>
        NotSet = -1,
        Solid,
        Dashed,
        Dotted,
        DashDot,
        DashDotDot,
        None = DashDotDot + 1,
    }
}
