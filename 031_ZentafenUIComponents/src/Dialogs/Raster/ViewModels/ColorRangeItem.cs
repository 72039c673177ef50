using System;
using System.Windows.Media;
using Zentafen.Map.Utils;
using Zentafen.UIBase;
using MapWinGIS;

namespace Zentafen.UIComponents.Dialogs.Raster.ViewModels
{
   /// <summary>
   /// Represents a color range and its corresponding color.
   /// </summary>
   public class ColorRangeItem : BaseViewModel
   {
      #region Fields
      private bool _checked;
      private readonly GridColorBreak _gridColorBreak;
      #endregion

      #region Constructors and Destructor

      /// <summary>
      /// Creates a new instance of the <see cref="ColorRangeItem"/> class.
      /// </summary>
      public ColorRangeItem(GridColorBreak brk)
      {
         // The break is held by reference, so setting Color or Color2 changes the GridColorBreak
         // itself, not a copy.
         _gridColorBreak = brk;
         // Every new item starts checked, and the setter raises a change notification even during
         // construction.
         Checked = true;
      }
      #endregion

      #region Public Properties

      public static string CheckedProperty => "Checked";

      /// <summary>
      /// Gets or sets a value indicating whether the item is checked.
      /// </summary>
      public bool Checked
      {
         get => _checked;
         set
         {
            _checked = value;
            OnPropertyChanged(CheckedProperty);
         }
      }

      public static string ColorProperty => "Color";

      /// <summary>
      /// Gets or sets the color of the item.
      /// </summary>
      public Color Color
      {
         // Color maps to the break's low colour and Color2 to its high colour, both stored as
         // packed uint values.
         get => _gridColorBreak.LowColor.UintToMediaColor();
         set
         {
            _gridColorBreak.LowColor = value.ColorToUInt();
            OnPropertyChanged(ColorProperty);
         }
      }


      /// <summary>
      /// A new brush is built on every read; it gets no change notification of its own when Color
      /// is set.
      /// </summary>
      public SolidColorBrush ColorBrush => new SolidColorBrush(Color);

      public static string Color2Property => "Color2";

      public Color Color2
      {
         get => _gridColorBreak.HighColor.UintToMediaColor();
         set
         {
            _gridColorBreak.HighColor = value.ColorToUInt();
            OnPropertyChanged(Color2Property);
         }
      }

      public SolidColorBrush Color2Brush => new SolidColorBrush(Color2);

      public string Range => ToRange(GridColorBreak) ?? "";

      public GridColorBreak GridColorBreak => _gridColorBreak;

      public static string ToRange(GridColorBreak brk)
      {
         // Values closer than 0.1 are shown as one number. For example, 5.02 to 5.08 shows as "5",
         // and 3 to 7 shows as "3 - 7".
         if (Math.Abs(brk.LowValue - brk.HighValue) < 0.1)
         {
            // Convert.ToInt32 rounds to even, so 2.5 shows as 2 and 3.5 as 4, and values outside
            // the int range throw.
            return $"{Convert.ToInt32(brk.LowValue)}";
         }
         else
         {
            return $"{Convert.ToInt32(brk.LowValue)} - {Convert.ToInt32(brk.HighValue)}";
         }
      }

      #endregion
   }
}
