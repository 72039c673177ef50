/*
 * Members are implicitly numbered 0 to 2, so the default is SaveToDB.
 */
namespace Zentafen.IntrasisApp.Wizards.Import
{
    public enum ImportFileStorageAction
    {
        SaveToDB,
        MoveToFolder,
        CopyToFolder
    }
}
