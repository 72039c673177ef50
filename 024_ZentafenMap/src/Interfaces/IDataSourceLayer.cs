namespace Zentafen.Map.Interfaces
{
    /// <summary>A layer whose data source (a file path or connection) can be read and set.</summary>
    public interface IDataSourceLayer : ILayer
    {
        string GetDataSource();
        void SetDataSource(string dataSource);
    }
}
