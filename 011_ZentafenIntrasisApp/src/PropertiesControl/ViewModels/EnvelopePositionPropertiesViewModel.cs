/*
 * Presents an Envelope as four editable strings (width, height, upper-left X and Y), each
 * formatted with the invariant culture. GetEnvelope parses them back with the same culture and
 * rebuilds the envelope, with Y growing upward. Text that is not a number makes double.Parse throw
 * a FormatException, and null text throws an ArgumentNullException.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using Zentafen.UIBase;
using NetTopologySuite.Geometries;
using Zentafen.Map;
using System.Globalization;

namespace Zentafen.IntrasisApp.PropertiesControl.ViewModels
{
    public class EnvelopePositionPropertiesViewModel : BaseViewModel
    {

        public EnvelopePositionPropertiesViewModel(Envelope envelope)
        {
            Width = envelope.Width.ToString(CultureInfo.InvariantCulture);
            Height = envelope.Height.ToString(CultureInfo.InvariantCulture);

            var upperLeft = envelope.UpperLeft();
            UpperLeftX = upperLeft.X.ToString(CultureInfo.InvariantCulture);
            UpperLeftY = upperLeft.Y.ToString(CultureInfo.InvariantCulture);
        }

        private static double RoundToSignificantDigits(double d, int digits)
        {
            if (d == 0)
                return 0;
            var scale = Math.Pow(10.0f, Math.Floor(Math.Log10(Math.Abs(d))) + 1);
            return scale * Math.Round(d / scale, digits);
        }

        public string Width { get; set; }
        public string Height { get; set; }
        public string UpperLeftX { get; set; }
        public string UpperLeftY { get; set; }

        public Envelope GetEnvelope()
        {
            var left = double.Parse(UpperLeftX, CultureInfo.InvariantCulture);
            var width = double.Parse(Width, CultureInfo.InvariantCulture);
            var right = left + width;
            var top = double.Parse(UpperLeftY, CultureInfo.InvariantCulture);
            var height = double.Parse(Height, CultureInfo.InvariantCulture);
            // For example, UpperLeftY 100 with Height 30 gives bottom 70, and UpperLeftX 10 with
            // Width 20 gives right 30.
            var bottom = top - height;

            var p1 = new Coordinate(left, top);
            var p2 = new Coordinate(right, bottom);

            // An Envelope built from two coordinates orders the minimum and maximum itself, so a
            // negative width or height still yields a valid box.
            return new Envelope(p1, p2);
        }

    }
}
