/*
 * Pairs a label index with a part index as public integer fields.
 */
namespace Zentafen.Map.Entities
{
  public class LabelInfo
  {
    public int LabelIndex;
    public int PartIndex;
  }
}
