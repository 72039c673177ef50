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
        /// <summary>
        /// NotSet is fixed at 999 so it stays clear of the sequential node values above it.
        /// </summary>
        NotSet = 999
    };
}
