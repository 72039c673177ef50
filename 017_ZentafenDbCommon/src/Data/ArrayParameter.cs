namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// The vertex array JsonMeshDataAccess is reading from its store.
    /// </summary>
    internal enum ArrayParameter
    {
        NotSet,
        VertexPositions,
        VertexNormals,
        VertexIndex,
        VertexColors
    }
}
