/*
 * Field data types with implicit values, starting at zero for Short.
 */
namespace Zentafen.ProjectConversion.Tables;

public enum TableFieldDataType
{
  Short,
  Int,
  Single,
  Double,
  String,
  DateTime,
}
