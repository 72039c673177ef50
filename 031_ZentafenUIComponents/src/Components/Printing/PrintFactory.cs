/*
 * Provides static WPF printing helpers: it checks for and picks printer queues on the local print
 * server, prints a FlowDocument through an XPS writer, and builds print preview view models.
 * Visual previews first paint the source into a page-sized DrawingVisual through BuildGraphVisual.
 * Table previews turn a DataTable and its column widths into a PrintTableDefinition. Every preview
 * gets the same font definition, read from the application options.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Xps;
using Zentafen.Common;
using Zentafen.UIComponents.Components.Printing.Paginators;
using Zentafen.UIComponents.Components.Printing.ViewModels;

namespace Zentafen.UIComponents.Components.Printing;

public static class PrintFactory
{
	/// <summary>
	/// Enumerates both connected and local queues on the local print server and returns true once
	/// the enumeration yields any queue.
	/// </summary>
	public static bool HasPrinters()
	{
		PrintServer localPrintServer = new PrintServer();
		return localPrintServer.GetPrintQueues(new EnumeratedPrintQueueTypes[2]
		{
			EnumeratedPrintQueueTypes.Connections,
			EnumeratedPrintQueueTypes.Local
		}).Any();
	}

	/// <summary>
	/// Looks up the default queue. If a queue with the same Name is among the connected and local
	/// queues, the method returns that enumerated instance, picked by matching FullName. Otherwise
	/// it returns the default queue object as obtained.
	/// </summary>
	public static PrintQueue GetDefaultPrinter()
	{
		PrintServer localPrintServer = new PrintServer();
		PrintQueueCollection printQueues = localPrintServer.GetPrintQueues(new EnumeratedPrintQueueTypes[2]
		{
			EnumeratedPrintQueueTypes.Connections,
			EnumeratedPrintQueueTypes.Local
		});
		PrintQueue defaultPrintQueue = LocalPrintServer.GetDefaultPrintQueue();
		string defaultPrinterFullName = defaultPrintQueue.FullName;
		bool defaultPrinterInCollection = false;
		foreach (PrintQueue printQueue in printQueues)
		{
			if (printQueue.Name == defaultPrintQueue.Name)
			{
				defaultPrinterInCollection = true;
				break;
			}
		}
		if (defaultPrinterInCollection)
		{
			return printQueues.First((e) => e.FullName == defaultPrinterFullName);
		}
		return defaultPrintQueue;
	}

	public static void Print(Visual visual, Size size, string documentTitle)
	{
	}

	public static void Print(DataTable dataTable)
	{
	}

	public static void Print(FrameworkElement frameworkElement, string documentTitle)
	{
		Size size = new Size(frameworkElement.ActualWidth, frameworkElement.ActualHeight);
		Print(frameworkElement, size, documentTitle);
	}

	public static void Print(FlowDocument document)
	{
		PrintDocumentImageableArea area = null;
		// CreateXpsDocumentWriter shows the print dialog and fills area with the chosen printer's
		// imageable area. A null writer or area ends the call without printing.
		XpsDocumentWriter dw = PrintQueue.CreateXpsDocumentWriter(ref area);
		if (dw == null || area == null)
		{
			return;
		}
		// The content is copied as XAML into a new FlowDocument. The page size, padding and column
		// width set below then apply to the copy, not to the caller's document.
		MemoryStream tempStream = new MemoryStream();
		TextRange tempRange = new TextRange(document.ContentStart, document.ContentEnd);
		tempRange.Save(tempStream, DataFormats.Xaml);
		tempStream.Seek(0, SeekOrigin.Begin);
		FlowDocument tempDoc = new FlowDocument();
		TextRange tempDocTextRange = new TextRange(tempDoc.ContentStart, tempDoc.ContentEnd);
		tempDocTextRange.Load(tempStream, DataFormats.Xaml);
		DocumentPaginator paginator = ((IDocumentPaginatorSource)tempDoc).DocumentPaginator;
		paginator.PageSize = new Size(area.MediaSizeWidth, area.MediaSizeHeight);
		// Each margin is the larger of the printer's non-printable border and 72
		// device-independent units (0.75 inch at 96 per inch). Example: media width 816,
		// OriginWidth 48 and ExtentWidth 720 leave a right border of 816 - 768 = 48, so the right
		// padding becomes 72.
		Thickness t = new Thickness(72.0);
		tempDoc.PagePadding = new Thickness(Math.Max(area.OriginWidth, t.Left), Math.Max(area.OriginHeight, t.Top), Math.Max(area.MediaSizeWidth - (area.OriginWidth + area.ExtentWidth), t.Right), Math.Max(area.MediaSizeHeight - (area.OriginHeight + area.ExtentHeight), t.Bottom));
		// Infinite column width keeps the text in one column spanning the padded page.
		tempDoc.ColumnWidth = double.PositiveInfinity;
		dw.Write(paginator);
	}

	public static PrintPreviewDialogViewModel GetPrintPreviewViewModel(Visual visual, Size size, string documentTitle)
	{
		return new VisualPrintPreviewDialogViewModel(BuildGraphVisual(new PageMediaSize(size.Width, size.Height), visual), documentTitle, GetFontDefinition());
	}

	public static LayoutPrintPreviewDialogViewModel GetLayoutPrintPreviewViewModel(Visual visual, Size size, PrintTicket printTicket)
	{
		return new LayoutPrintPreviewDialogViewModel(BuildGraphVisual(new PageMediaSize(size.Width, size.Height), visual), GetFontDefinition(), printTicket);
	}

	/// <summary>
	/// Uses the element's current ActualWidth and ActualHeight as the page size. Both are zero
	/// until the element has been laid out.
	/// </summary>
	public static PrintPreviewDialogViewModel GetPrintPreviewViewModel(FrameworkElement frameworkElement, string documentTitle)
	{
		Size size = new Size(frameworkElement.ActualWidth, frameworkElement.ActualHeight);
		return GetPrintPreviewViewModel(frameworkElement, size, documentTitle);
	}

	public static LayoutPrintPreviewDialogViewModel GetLayoutPrintPreviewViewModel(FrameworkElement frameworkElement, PrintTicket printTicket)
	{
		Size size = new Size(frameworkElement.ActualWidth, frameworkElement.ActualHeight);
		return GetLayoutPrintPreviewViewModel(frameworkElement, size, printTicket);
	}

	public static PrintPreviewDialogViewModel GetPrintPreviewViewModel(DataTable dataTable, System.Collections.Generic.List<double> columnWidths, double rowHeight)
	{
		// Returns null for a missing or empty table, or when the width list does not have exactly
		// one entry per column.
		if (dataTable == null || dataTable.Rows.Count == 0 || dataTable.Columns.Count == 0 || dataTable.Columns.Count != columnWidths.Count)
		{
			return null;
		}
		System.Collections.Generic.List<string> columnNames = new System.Collections.Generic.List<string>();
		foreach (DataColumn dgc in dataTable.Columns)
		{
			columnNames.Add(dgc.ColumnName);
		}
		PrintTableDefinition tableDefinition = new PrintTableDefinition
		{
			ColumnWidths = columnWidths.Select((cw) => cw + 3.0).ToList(),
			RowHeight = rowHeight,
			NumRows = dataTable.Rows.Count,
			ColumnNames = columnNames.ToArray(),
			ColumnHeaderBGBrush = Brushes.Silver,
			BorderBrush = Brushes.Silver
		};
		return new TablePrintPreviewDialogViewModel(dataTable, tableDefinition, GetFontDefinition());
	}

	private static FontDefinition GetFontDefinition()
	{
		return new FontDefinition
		{
			FontSize = ZentafenOptions.Instance.TableTextSize,
			FontFamilyName = "Segoe UI"
		};
	}

	/// <summary>
	/// Draws the visual through a VisualBrush into a rectangle that starts at the origin and has
	/// the page's width and height. Stretch.None keeps the visual at its own scale instead of
	/// fitting it to the rectangle.
	/// </summary>
	private static DrawingVisual BuildGraphVisual(PageMediaSize pageMediaSize, Visual visual)
	{
		DrawingVisual drawingVisual = new DrawingVisual();
		using (DrawingContext dc = drawingVisual.RenderOpen())
		{
			VisualBrush visualBrush = new VisualBrush(visual)
			{
				Stretch = Stretch.None
			};
			Rect rect = new Rect
			{
				X = 0.0,
				Y = 0.0,
				Width = pageMediaSize.Width.Value,
				Height = pageMediaSize.Height.Value
			};
			dc.DrawRectangle(visualBrush, null, rect);
			dc.PushOpacityMask(Brushes.White);
		}
		return drawingVisual;
	}
}
