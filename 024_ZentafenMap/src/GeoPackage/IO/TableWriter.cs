/*
 * Fills the parameters of a prepared insert command by position and runs it, returning the new row
 * id. Commit hands the transaction to GpkgContent, and Close closes the command's connection and
 * releases the command.
 */
using System.Data.SQLite;
using Zentafen.SystemUtils;
using Zentafen.Map.GeoPackage.Entities;

namespace Zentafen.Map.GeoPackage.IO
{
  public class TableWriter
  {
    private SQLiteCommand _insertCmd;
    
    public GpkgContent GpkgContent { get; }
    
    public TableWriter(GpkgContent gpkgContent, SQLiteCommand insertCmd)
    {
      _insertCmd = insertCmd;
      GpkgContent = gpkgContent;
    }

    public void SetValue(int index, int? value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, long? value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, string value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, double? value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, object value)
    {
      _insertCmd.Parameters[index].Value = value;
    }

    
    public long Insert()
    {
      _insertCmd.ExecuteNonQuery();
      // The id is read from the connection right after the insert. It belongs to this row only if
      // no other insert runs on that connection in between.
      return _insertCmd.Connection.LastInsertRowId;
    }

    public void Commit()
    {
      GpkgContent.CommitSaveTransaction();
    }
    
    public void Close()
    {
      _insertCmd?.Connection?.Close();
      _insertCmd?.Dispose();
      _insertCmd = null;
    }
  }
}
