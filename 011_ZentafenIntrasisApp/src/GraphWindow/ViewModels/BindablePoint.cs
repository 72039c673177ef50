/*
 * Holds a Point and raises property-changed notifications named "X" and "Y" when either coordinate
 * or the whole point is set.
 */
using System.Windows;
using Zentafen.Common;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class BindablePoint : NotifyPropertyChangedBase
    {
        private Point _value;

        public static string XProperty => "X";
        public static string YProperty => "Y";

        public double X
        {
            get => _value.X;
            set
            {
                _value.X = value;
                OnPropertyChanged(XProperty);
            }
        }

        public double Y
        {
            get => _value.Y;
            set
            {
                _value.Y = value;
                OnPropertyChanged(YProperty);
            }
        }

        /// <summary>
        /// Setting the whole point raises both notifications, so a += on Value, as in the node
        /// move, refreshes both bindings.
        /// </summary>
        public Point Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged(XProperty);
                OnPropertyChanged(YProperty);
            }
        }
    }
}
