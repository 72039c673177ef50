/*
 * Shows the page setup dialog for a layout with the default printer and its default print ticket.
 * On confirmation, it writes the chosen title, paper size, orientation and ticket back to the
 * layout. The paper values in use before the change are captured first and passed to
 * UpdateLayoutElementsPosition, so elements can be repositioned for the new page.
 */
using System.Windows;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.Printing;
using Zentafen.UIComponents.Components.Printing.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;

public class OpenPageAndPrintSetupCommand
{
    private readonly LayoutViewModel _layoutViewModel;

    public OpenPageAndPrintSetupCommand(LayoutViewModel layoutViewModel)
    {
        _layoutViewModel = layoutViewModel ?? throw new ArgumentNullException(nameof(layoutViewModel));
    }

    public void OnClick()
    {
        var printQueue = PrintFactory.GetDefaultPrinter();
        var printTicket = printQueue.DefaultPrintTicket;
        SetCurrentPageSelection();
        
        var psDlgVm = new PageSetupDialogViewModel(_layoutViewModel.LayoutContent.Name, printQueue, printTicket, _layoutViewModel);
        var result = DialogService.Instance.ShowDialog<PageSetupDialog>(_layoutViewModel, psDlgVm);
        if (result == true)
        {
            SetNewPageSelection(psDlgVm);
        }
    }

    private void SetCurrentPageSelection()
    {
        // The Envelope arguments are X1, X2, Y1, Y2, so the bounds span from 0 to a tenth of the
        // paper width and height.
        _layoutViewModel.PrintableBounds = new NetTopologySuite.Geometries.Envelope(0,
                                                      _layoutViewModel.PaperWidth * 0.1,
                                                      0,
                                                      _layoutViewModel.PaperHeight * 0.1);
    }

    private void SetNewPageSelection(PageSetupDialogViewModel psDlgVm)
    {
        // These values must be read before the assignments below, because
        // UpdateLayoutElementsPosition receives the old page values alongside the new ones.
        var currentResolutionFactor = _layoutViewModel.PaperPixelFactor;
        var currentPaperWidth = _layoutViewModel.PaperWidth;
        var currentPaperHeight = _layoutViewModel.PaperHeight;
        var currentPaperPixelWidth = _layoutViewModel.PaperPixelWidth;
        var currentPaperPixelHeight = _layoutViewModel.PaperPixelHeight;
        
        _layoutViewModel.GISViewContent.LayoutContent.Name = psDlgVm.DocumentTitle;
        // The dialog's size is scaled by 0.001, and its sides are swapped unless portrait is
        // selected: 2000 by 3000 gives width 2 and height 3 in portrait, and width 3 and height 2
        // otherwise. Orientation is 1 for portrait and 0 otherwise.
        _layoutViewModel.PaperWidth = psDlgVm.IsPortraitSelected ? psDlgVm.SelectedPaperSize.Width!.Value * 0.001 : psDlgVm.SelectedPaperSize.Height!.Value * 0.001;
        _layoutViewModel.PaperHeight = psDlgVm.IsPortraitSelected ? psDlgVm.SelectedPaperSize.Height!.Value * 0.001 :  psDlgVm.SelectedPaperSize.Width!.Value * 0.001;
        _layoutViewModel.Orientation = (short) (psDlgVm.IsPortraitSelected ? 1 : 0);
        _layoutViewModel.CurrentPrintTicket = psDlgVm.ValidPrintTicket;
        _layoutViewModel.UpdateLayoutElementsPosition(currentResolutionFactor, currentPaperWidth, currentPaperHeight, currentPaperPixelWidth, currentPaperPixelHeight);

    }

}
