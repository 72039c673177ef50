/*
 * Expression function kinds; NotSet is 0, so a default value means no function is chosen.
 */
namespace Zentafen.Map.Utils
{
	public enum ExpressionFunction
	{
		NotSet,
		Concat,
		Coalesce,
		CustomFunction
	}
}
