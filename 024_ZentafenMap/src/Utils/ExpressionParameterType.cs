/*
 * Kinds of expression parameter; default(ExpressionParameterType) is Constant.
 */
namespace Zentafen.Map.Utils;
public enum ExpressionParameterType
{
    Constant,
    Field
}
