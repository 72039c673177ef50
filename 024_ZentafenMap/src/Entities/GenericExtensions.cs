using System.Numerics;

namespace Zentafen.Map.Entities
{
    public static class GenericExtensions
    {
        /// <summary>The value moved linearly from the range fromLow..fromHigh to toLow..toHigh.</summary>
        public static T Map<T>(this T value, T fromLow, T fromHigh, T toLow, T toHigh) where T : INumber<T> =>
            (value - fromLow) * (toHigh - toLow) / (fromHigh - fromLow) + toLow;
    }
}
