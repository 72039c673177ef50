/*
 * Outcome codes: zero means no error, each failure kind has its own negative value.
 */
namespace Zentafen.DbRestore;

public enum DbRestoreError
{
    NoError = 0, InvalidArgument = -1, InvalidParameter = -2, NoProcess = -3, PostgreSQLError = -4, NoDatabase = -5,
}
