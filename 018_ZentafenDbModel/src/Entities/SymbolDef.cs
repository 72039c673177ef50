using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
    public class SymbolDef : DefinitionSubclassBase, ISymbolDef
    {
        public virtual int SymbolId { get; set; }
        public virtual int Color { get; set; }
        [Length(Max=150)]
        public virtual string Font { get; set; }
        [Length(Max=50)]
        public virtual string IconReference { get; set; }
        [NotNull]
        public virtual short SymbolIndex { get; set; }
        [NotNull]
        public virtual double SymbolSize { get; set; }
        public virtual char? Code { get; set; }
        public virtual double OffsetY { get; set; }
        public virtual double OffsetX { get; set; }
        public virtual double? BorderWidth { get; set; }
        public virtual int? BorderColor { get; set; }
        [NotNull]
        [Length(Max=40)]
        public virtual string Type { get; set; }
        public virtual ClassDef Class { get; set; }
        public virtual Definition Definition { get; set; }
        public virtual GeoObjectDef GeoDef { get; set; }
        public virtual IList<GraduateSymbolDef> GraduateSymbolDefs { get; set; } = new List<GraduateSymbolDef>();
        static void CustomizeMappingDocument(XDocument mappingDocument)
        {
        }

        internal static XDocument MappingXml
        {
            get
            {
                var mappingXml = XDocument.Parse(
@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(SymbolDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='SymbolDef'
         table='`SymbolDef`'
         dynamic-insert='true'
         >
    <id name='SymbolId'
        column='`SymbolId`'
        >
      <generator class='sequence'>
        <param name='sequence'>symbolid_seq</param>
      </generator>
    </id>
    <property name='Color'
              column='`Color`'
              />
    <property name='Font'
              column='`Font`'
              />
    <property name='IconReference'
              column='`IconReference`'
              />
    <property name='SymbolIndex'
              column='`SymbolIndex`'
              />
    <property name='SymbolSize'
              column='`SymbolSize`'
              />
    <property name='Code'
              column='`Code`'
              />
    <property name='OffsetY'
              column='`OffsetY`'
              />
    <property name='OffsetX'
              column='`OffsetX`'
              />
    <property name='BorderWidth'
              column='`BorderWidth`'
              />
    <property name='BorderColor'
              column='`BorderColor`'
              />
    <property name='Type'
              column='`Type`'
              />
    <bag name='GraduateSymbolDefs'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`SymbolDefId`' />
      <one-to-many class='GraduateSymbolDef' />
    </bag>
    <many-to-one name='Class' class='ClassDef' column='`ClassId`' />
    <many-to-one name='Definition' class='Definition' column='`MetaId`' />
    <many-to-one name='GeoDef' class='GeoObjectDef' column='`GeoDefId`' />
  </class>
</hibernate-mapping>");
                CustomizeMappingDocument(mappingXml);
                return mappingXml;
            }
        }
        #region Properties: None
        public static string TypeName_SimpleMarkerSymbol = "SimpleMarkerSymbol";
        public static string TypeName_CharacterMarkerSymbol = "CharacterMarkerSymbol";
        public static string TypeName_GalleryMarkerSymbol = "GalleryMarkerSymbol";
        public static string TypeName_PictureMarkerSymbol = "PictureMarkerSymbol";
        public static string TypeName_SimpleLineSymbol = "SimpleLineSymbol";
        public static string TypeName_GalleryLineSymbol = "GalleryLineSymbol";
        public static string TypeName_SimpleFillSymbol = "SimpleFillSymbol";
        public static string TypeName_GalleryFillSymbol = "GalleryFillSymbol";

        #endregion
        #region Methods: None
        [Obsolete("Should not be used publicly")]
        public SymbolDef()
        {
        }
        internal SymbolDef(int color, double symbolSize, short symbolIndex)
        {
            this.Color = color;
            this.SymbolSize = symbolSize;
            this.SymbolIndex = symbolIndex;
        }
        internal SymbolDef(IGeoObjectDef geoObjectDef)
        {
            IGeoObjectDef goDef = geoObjectDef;
            GeoObjectType geoType = goDef.GeoObjectType;
            //Default the type
            this.Type = SymbolDef.GetDefaultSymbolType(geoType);
            SetDefaultSymbolValues(geoType);
        }
        internal SymbolDef(IGeoObjectDef geoObjectDef, SymbolType symbolType)
        {
            IGeoObjectDef goDef = geoObjectDef;
            GeoObjectType geoType = goDef.GeoObjectType;
            switch (geoType)
            {
                case GeoObjectType.Point:
                    switch (symbolType)
                    {
                        case SymbolType.SimpleMarkerSymbol:
                        case SymbolType.CombinationMarkerFill:
                            break;
                        default:
                            throw new ApplicationException("Geometry Type " + goDef.Type + " can't be combined with SymbolType: " + symbolType.ToString());
                    }

                    break;
                case GeoObjectType.Polygon:
                case GeoObjectType.Square:
                    switch (symbolType)
                    {
                        case SymbolType.SimpleFillSymbol:
                        case SymbolType.CombinationMarkerFill:
                            break;
                        default:
                            throw new ApplicationException("Geometry Type " + goDef.Type + " can't be combined with SymbolType: " + symbolType.ToString());
                    }
                    break;
                default:
                    switch (symbolType)
                    {
                        case SymbolType.CombinationMarkerLine:
                        case SymbolType.SimpleLineSymbol:
                        case SymbolType.CombinationMarkerFill:
                            break;
                        default:
                            throw new ApplicationException("Geometry Type " + goDef.Type + " can't be combined with SymbolType: " + symbolType.ToString());
                    }
                    break;
            }
            this.Type = symbolType.ToString();
            SetDefaultSymbolValues(geoType);
        }
        #region GetMethod 
        public virtual string CompositeCode
        {
            get
            {
                string compositeCode = String.Empty;
                if (this.GeoDef != null)
                {
                    compositeCode += this.GeoDef.Code;
                }
                compositeCode += this.Code.ToString();
                return compositeCode;
            }
        }
        public virtual GraduateSymbolDef CreateGraduateSymbolDef(string label)
        {
            GraduateSymbolDef gsd = new GraduateSymbolDef();
            gsd.Label = label;
            gsd.SymbolDef = this;
            this.GraduateSymbolDefs.Add(gsd);
            return gsd;
        }
        #endregion
        #region SetDefaultSymbolValues
        private void SetDefaultSymbolValues(GeoObjectType geoType)
        {
            this.Color = 0;

            this.SymbolIndex = SymbolDef.GetDefaultSymbolIndex(geoType);
            this.SymbolSize = SymbolDef.GetDefaultSymbolSize(geoType);
            this.BorderWidth = SymbolDef.GetDefaultBorderWidth(geoType);
            this.BorderColor = SymbolDef.GetDefaultBorderColor(geoType);
        }
        #region GetSymbolDefault
        public static string GetDefaultSymbolType(GeoObjectType geoType)
        {
            switch (geoType)
            {
                case GeoObjectType.Point:
                    return SymbolType.SimpleMarkerSymbol.ToString();
                case GeoObjectType.Polygon:
                case GeoObjectType.Square:
                    return SymbolType.SimpleFillSymbol.ToString();
                default:
                    return SymbolType.SimpleLineSymbol.ToString();
            }
        }
        public static short GetDefaultSymbolIndex(GeoObjectType geoType)
        {
            switch (geoType)
            {
                case GeoObjectType.Point:
                    return 0;
                case GeoObjectType.Polygon:
                case GeoObjectType.Square:
                    return 0;
                default:
                    return 1;
            }
        }
        public static int GetDefaultSymbolSize(GeoObjectType geoType)
        {
            switch (geoType)
            {
                case GeoObjectType.Point:
                case GeoObjectType.Polygon:
                    return 1;
                case GeoObjectType.Square:
                    return 0;
                default:
                    return 4;
            }
        }
        public static int? GetDefaultBorderWidth(GeoObjectType geoType)
        {
            switch (geoType)
            {
                case GeoObjectType.Polygon:
                case GeoObjectType.Square:
                    return 1;
                default:
                    return null;
            }
        }
        public static int? GetDefaultBorderColor(GeoObjectType geoType)
        {
            switch (geoType)
            {
                case GeoObjectType.Polygon:
                case GeoObjectType.Square:
                    return 0;
                default:
                    return null;
            }
        }
        #endregion
        #endregion
        #region Boolean 
        public virtual bool IsEqual(ISymbolDef sd)
        {
            if (sd == null)
                return false;
            if (this.SymbolId != sd.SymbolId)
            {
                return false;
            }
            if (this.Definition.MetaId != sd.MetaId)
            {
                return false;
            }
            if (this.Class.MetaId != sd.ClassId)
            {
                return false;
            }
            if (this.GeoDef.MetaId != sd.GeoDefId)
            {
                return false;
            }
            if ((int?)this.Code != (int?)sd.Code)
            {
                return false;
            }
            if (this.Font != sd.Font)
            {
                return false;
            }
            if (this.IconReference != sd.IconReference)
            {
                return false;
            }
            if (this.SymbolSize != sd.SymbolSize)
            {
                return false;
            }
            if (this.SymbolIndex != sd.SymbolIndex)
            {
                return false;
            }
            if (this.Color != sd.Color)
            {
                return false;
            }
            if (this.Type != sd.Type)
            {
                return false;
            }
            if (this.OffsetX != sd.OffsetX)
            {
                return false;
            }
            if (this.OffsetY != sd.OffsetY)
            {
                return false;
            }
            if (this.BorderWidth != sd.BorderWidth)
            {
                return false;
            }
            if (this.BorderColor != sd.BorderColor)
            {
                return false;
            }
            return true;
        }
        public virtual bool Equals(Object inSd)
        {
            return this.IsEqual((ISymbolDef)inSd);
        }
        #endregion
        #endregion
        #region ISymbolDef Members

        int ISymbolDef.ClassId
        {
            get
            {
                return this.Class.MetaId;
            }
        }

        IClassDef ISymbolDef.Class
        {
            get { return Class; }
        }

        int ISymbolDef.GeoDefId
        {
            get
            {
                return this.GeoDef.MetaId;
            }
        }

        IGeoObjectDef ISymbolDef.GeoDef
        {
            get { return GeoDef; }
        }

        int ISymbolDef.MetaId
        {
            get
            {
                return this.Definition.MetaId;
            }
        }

        IDefinition ISymbolDef.Definition
        {
            get { return Definition; }
        }

        IList<IGraduateSymbolDef> ISymbolDef.GraduateSymbolDefs
        {
            get { return this.GraduateSymbolDefs.Select(gsd => (IGraduateSymbolDef)gsd).ToList(); }
        }
        #endregion
    }
}
