/*
 * Converts font settings into WPF weight and style values and measures text size for labels. The
 * settings come as strings or LabelCategory flags. GetSize adds up the width of each character and
 * keeps the tallest height, with an optional minimum width. The MeasureString overloads measure
 * the whole string with FormattedText. Three of them read a device capability from a screen DC
 * obtained with GetDC and freed with ReleaseDC. The fourth reads it from a DC the caller supplies.
 */
using Zentafen.Imaging;

using MapWinGIS;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Zentafen.LibSymbol.Utils
{
	public static class TextUtils
	{
		/// <summary>
		/// Widths of single characters are summed, so any spacing adjustment between pairs of
		/// characters is ignored. Height is the largest per-character height. Empty text gives (0,
		/// 0). A positive maxWidth acts as a minimum width: a measured 40 becomes 60 with maxWidth
		/// 60, while 80 stays 80.
		/// </summary>
		public static Size GetSize(string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize,
			SolidColorBrush brush, double maxWidth = 0.0d)
		{
			var typeface = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
			var textBlock = new System.Windows.Controls.TextBlock();
			// The DPI comes from a TextBlock that is not attached to any window.
			double pixelsPerDip = VisualTreeHelper.GetDpi(textBlock).PixelsPerDip;
			var width = 0.0;
			double height = 0.0;
			foreach (var c in text)
			{
				var formattedText = new FormattedText(c.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, brush, new NumberSubstitution(), pixelsPerDip);
				// Trailing whitespace is counted here, so spaces add width, unlike the
				// MeasureString overloads.
				width += formattedText.WidthIncludingTrailingWhitespace;
				height = Math.Max(height, formattedText.Height);
			}

			if (maxWidth <= 0.0d) return new Size(width, height);
			if (maxWidth > width)
				width = maxWidth;

			return new Size(width, height);
		}

		/// <summary>
		/// Parses weight names through WPF's converter and returns Normal when the converter yields
		/// null.
		/// </summary>
		public static FontWeight ToFontWeight(this string fontWeightText)
		{
			var fontWeightConverter = new FontWeightConverter();
			var obj = fontWeightConverter.ConvertFromString(fontWeightText);
			if (obj == null)
			{
				return FontWeights.Normal;
			}

			return (FontWeight)obj;
		}

		/// <summary>
		/// Only Bold or Normal is possible from the category's boolean flag.
		/// </summary>
		public static FontWeight ToFontWeight(LabelCategory lblCategory)
		{
			if (!lblCategory.FontBold)
				return FontWeights.Normal;

			return FontWeights.Bold;
		}

		public static FontStyle ToFontStyle(this string fontStyleText)
		{
			var fontStyleConverter = new FontStyleConverter();
			var obj = fontStyleConverter.ConvertFromString(fontStyleText);
			if (obj == null)
			{
				return FontStyles.Normal;
			}

			return (FontStyle)obj;
		}

		/// <summary>
		/// Only Italic or Normal is possible from the category's boolean flag.
		/// </summary>
		public static FontStyle ToFontStyle(LabelCategory lblCategory)
		{
			if (!lblCategory.FontItalic)
				return FontStyles.Normal;

			return FontStyles.Italic;
		}

		/// <summary>
		/// The screen DC is held only for the GetDeviceCaps query and released before measuring.
		/// The result passes to FormattedText as its pixels-per-DIP argument. FormattedText.Width
		/// excludes trailing whitespace.
		/// </summary>
		public static Size MeasureString(string text, string fontFamily, string fontStyleText, string fontWeightText, SolidColorBrush brush, double fontSize)
		{
			FontStyle fontStyle = ToFontStyle(fontStyleText);
			FontWeight fontWeight = ToFontWeight(fontWeightText);
			var typeface = new Typeface(new FontFamily(fontFamily), fontStyle, fontWeight, FontStretches.Normal);

			IntPtr screenDc = User32.GetDC(IntPtr.Zero);
			int pixelsPerDip = Gdi32.GetDeviceCaps(screenDc, 88);
			User32.ReleaseDC(IntPtr.Zero, screenDc);

			var formattedText = new FormattedText(text,
				CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight,
				typeface,
				fontSize,
				brush,
				pixelsPerDip);

			return new Size(formattedText.Width, formattedText.Height);
		}

		public static Size MeasureString(string text, string fontFamily, FontStyle fontStyle, FontWeight fontWeight, SolidColorBrush brush, double fontSize)
		{
			var typeface = new Typeface(
			   new FontFamily(fontFamily),
			   fontStyle,
			   fontWeight,
			   FontStretches.Normal);

			IntPtr screenDc = User32.GetDC(IntPtr.Zero);
			int pixelsPerDip = Gdi32.GetDeviceCaps(screenDc, 88);
			User32.ReleaseDC(IntPtr.Zero, screenDc);

			var formattedText = new FormattedText(text,
				CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight,
				typeface,
				fontSize,
				brush,
				pixelsPerDip);

			return new Size(formattedText.Width, formattedText.Height);
		}

		/// <summary>
		/// The brush is fixed to black because colour does not affect the measured size.
		/// </summary>
		public static Size MeasureString(string text, LabelCategory lblCategory)
		{
			var fontStyle = ToFontStyle(lblCategory);
			var fontWeight = ToFontWeight(lblCategory);
			var typeface = new Typeface(
			   new FontFamily(lblCategory.FontName),
			   fontStyle,
			   fontWeight,
			   FontStretches.Normal);
			IntPtr screenDc = User32.GetDC(IntPtr.Zero);
			int pixelsPerDip = Gdi32.GetDeviceCaps(screenDc, 88);
			User32.ReleaseDC(IntPtr.Zero, screenDc);
			var formattedText = new FormattedText(text,
				CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight,
				typeface,
				lblCategory.FontSize,
				Brushes.Black,
				pixelsPerDip);

			return new Size(formattedText.Width, formattedText.Height);
		}

		/// <summary>
		/// The caller owns hDc, so it is not released here.
		/// </summary>
		public static Size MeasureString(nint hDc, string text, LabelCategory lblCategory)
		{
			var fontStyle = ToFontStyle(lblCategory);
			var fontWeight = ToFontWeight(lblCategory);
			var typeface = new Typeface(
			   new FontFamily(lblCategory.FontName),
			   fontStyle,
			   fontWeight,
			   FontStretches.Normal);
			int pixelsPerDip = Gdi32.GetDeviceCaps(hDc, 88);
			var formattedText = new FormattedText(text,
				CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight,
				typeface,
				lblCategory.FontSize,
				Brushes.Black,
				pixelsPerDip);

			return new Size(formattedText.Width, formattedText.Height);
		}
	}
}
