/*
 * Wraps IResolutionServiceContext.TryResolve so callers get the resolved reference or null,
 * passing fixed values for the remaining arguments.
 */
using Zentafen.Core.Db;
using Zentafen.DbModel;

namespace Zentafen.Core.Db
{
    public static class ResolutionServiceContextExtensions
    {

        public static IExpressionRef? ResolveRef(this IResolutionServiceContext ctx, string expression)
        {
            if (expression == null)
                return null;

            IExpressionRef? result;
            // Any ResolutionResult other than Success yields null.
            if (ctx.TryResolve(expression, out var expressionRef, - 1, null, null, false, false, false) == Enums.ResolutionResult.Success)
                result = expressionRef!;
            else
                result = null;
            return result;
        }


    }
}
