using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// The points a layout element keeps (a list of points) as the point collection its polygon or
/// polyline draws.
/// </summary>
public class PointListConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is IEnumerable<System.Windows.Point> points ? new PointCollection(points) : null;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
