namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// The layouts ArrayBufferMeshDataAccess writes its buffers in.
    /// </summary>
    public enum ArrayBufferFormat
    {
        MeshColor,
        ModelMesh,
        ModelTile,
        IomBlocks
    }
}
