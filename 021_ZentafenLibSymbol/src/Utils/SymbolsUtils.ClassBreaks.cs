using System.Globalization;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.SystemUtils;

namespace Zentafen.LibSymbol.Utils;

public static partial class SymbolsUtils
{
    /// <summary>
    /// Builds a classified symbol from the values of one field. Points get graduated markers in one
    /// colour, growing by 2 from size 4; lines and polygons get graduated colours from yellow to
    /// dark red (colorRampIndex 0) or random colours. When too few breaks come back and the field
    /// has exactly minBreakCount distinct values, each value is its own class. Returns null when no
    /// class can be made or anything fails.
    /// </summary>
    public static IClassBreaksSymbol MakeClassBreaksSymbol(string field, string aliasField, ILayerDataSource layerDataSource, ClassBreakMethod cbMethod, int breakCount, int minBreakCount, int colorRampIndex, GeoObjectType geoObjectType)
    {
        try
        {
            var values = layerDataSource.ReadAllValues(layerDataSource.FindField(field));
            var cb = new ClassBreaks(breakCount, values, false);
            var breaks = cb.CalculateBreaks(cbMethod).ToArray();

            // Equal first breaks would make an empty first class, so the leading one is dropped.
            if (breaks.Length > 2 && Math.Abs(breaks[0] - breaks[1]) < 1e-10)
                breaks = breaks.Skip(1).ToArray();
            var maxValue = breaks.Length > 0 ? breaks.Max() : 0;

            var isRealClassBreak = true;
            int classCount;
            if (breaks.Length <= breakCount)
            {
                var uniqueValues = values.Distinct().ToArray();
                if (uniqueValues.Length == minBreakCount)
                {
                    breaks = uniqueValues;
                    classCount = breaks.Length;
                    isRealClassBreak = false;
                }
                else
                    classCount = breaks.Length != 0 ? breaks.Length - 1 : 0;
            }
            else
                classCount = breaks.Length - 1;

            if (classCount == 0)
            {
                Kernel32.DebugLog("MakeClassBreaksSymbol() BreakCount is 0, can't make a symbol with no breaks!");
                return null;
            }

            breaks = RoundClassBreakValues(breaks);
            var isPoint = geoObjectType is GeoObjectType.NotSet or GeoObjectType.Point or GeoObjectType.Multipoint;
            var symbol = new ClassBreaksSymbol(field, aliasField, isPoint ? LibSymbolType.GraduateSymbol : LibSymbolType.GraduateColor, geoObjectType)
            {
                Method = cbMethod,
                BreakCount = classCount
            };

            var random = new Random();
            SymbolColor RandomColor() => new SymbolColor { Red = (byte)random.Next(256), Green = (byte)random.Next(256), Blue = (byte)random.Next(256) };
            var pointColor = RandomColor();
            for (var i = 0; i < classCount; i++)
            {
                if (isRealClassBreak)
                {
                    symbol.SetBreak(i, breaks[i + 1]);
                    var isZero = Math.Abs(breaks[i]) < 1e-10 && Math.Abs(breaks[i + 1]) < 1e-10;
                    symbol.SetLabel(i, isZero ? "0" : ToRoundedLabel(breaks[i], breaks[i + 1], maxValue));
                }
                else
                {
                    symbol.SetBreak(i, breaks[i]);
                    symbol.SetLabel(i, Math.Abs(breaks[i]) < 1e-10 ? "0" : breaks[i].ToString(CultureInfo.InvariantCulture));
                }
                symbol.SetLowBreak(i, breaks[i]);

                if (isPoint)
                {
                    symbol.SetSymbol(i, new SimpleMarkerSymbol(4f + 2f * i, pointColor.Clone(), PointSymbolStyle.Circle, geoObjectType));
                    continue;
                }

                // Yellow (255,255,0) to dark red (139,0,0), one step per class.
                var t = classCount > 1 ? (double)i / (classCount - 1) : 0;
                var color = colorRampIndex == 0
                    ? new SymbolColor { Red = (byte)Math.Round(255 - 116 * t), Green = (byte)Math.Round(255 * (1 - t)), Blue = 0 }
                    : RandomColor();
                if (geoObjectType == GeoObjectType.Polyline)
                    symbol.SetSymbol(i, new SimpleLineSymbol(1, color));
                else
                    symbol.SetSymbol(i, new SimpleFillSymbol(1f, new SymbolColor(), color));
            }

            return symbol;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }
}
