namespace Zentafen.Core.Db
{
}
