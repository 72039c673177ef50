/*
 * Builds a map feature layer for one layer definition. It loads the class definitions registered
 * for the definition's geometry type and turns them and their symbols into a unique-value style.
 * It then loads the definition's SQL as a PostGIS layer on the given map control.
 */
using System;
using System.Linq;

using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using LibSymbol = Zentafen.LibSymbol;
using Zentafen.Project.Tables;
using Zentafen.Map.Entities;
using Interfaces = Zentafen.Map.Interfaces;
using Zentafen.Project;
using System.Data;

namespace Zentafen.Project.Tables
{
    public static class LayerUtils
    {
        public static Interfaces.IFeatureLayer CreateFeatureLayer(Map.Map.WpfMapControl mapControl, IDbSession dbSession, Map.GisDb gisDb, Map.LayerDef layerDef)
        {
            var geomType = layerDef.GeometryType;
            var classes = gisDb.GeometryClasses[geomType].Select(classId => dbSession.DbFacade.Get<IClassDef>(classId)).ToList();
            var uniqueSymbols = gisDb.GetSymbolsForClasses(gisDb.GeometryClasses[geomType], geomType);

            var style = LibSymbol.Utils.SymbolsUtils.MakeUniqueValueSymbol(classes, uniqueSymbols, geomType);
            
            var layer = new DbLayer(gisDb, layerDef, geomType, false);
            var iLayer = Map.Utils.MapUtils.LoadPostGISLayer(mapControl, gisDb, layer.LayerDef.Sql, layer.Name, style, null, null);
            // The tag ties the returned layer to its definition's Guid.
            iLayer.Tag = layerDef.Guid;
            return iLayer;
        }
    }
}
