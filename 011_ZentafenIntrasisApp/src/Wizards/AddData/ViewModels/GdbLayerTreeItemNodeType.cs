/*
 * Node kinds for a geodatabase layer tree, including feature classes split by geometry; unnumbered
 * members count up from zero in declaration order, so inserting one shifts every later value.
 */
namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    public enum GdbLayerTreeItemNodeType
    {
        GdbDatabaseNode,
        AccessDatabaseNode,
        FeatureDatasetNode,
        TableNode,
        PointNode,
        MultipointNode,
        LineNode,
        PolygonNode,
        SquareNode,
        RasterDatasetNode,
        RasterCatalogNode,
        // Feature class nodes by geometry (read by the access tables step)
        FeatureClassPointNode,
        FeatureClassMultiPointNode,
        FeatureClassLineNode,
        FeatureClassMultiLineNode,
        FeatureClassPolygonNode,
        FeatureClassMultiPolygonNode,
        FeatureClassUnknownNode,
        /// <summary>
        /// The sequential members end at 17 (FeatureClassUnknownNode), so NotSet at 999 stays
        /// apart; default is still GdbDatabaseNode, value 0.
        /// </summary>
        NotSet = 999
    };
}
