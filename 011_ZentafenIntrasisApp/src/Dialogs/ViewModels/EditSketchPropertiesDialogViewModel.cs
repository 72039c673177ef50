/*
 * Turns a sketch geometry into a list of numbered vertices for display. The list is made once, in
 * the constructor, and OK only closes the dialog with a true result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Map;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

/// <summary>
/// Properties of the sketch being edited: its vertices in order, numbered from 1.
/// </summary>
public class EditSketchPropertiesDialogViewModel : BaseDialogViewModel
{
    public EditSketchPropertiesDialogViewModel(WpfMapControl mapControl, EditViewMapViewModel editViewMapViewModel, NetTopologySuite.Geometries.Geometry geometry)
    {
        // A null geometry gives an empty list. Otherwise Coordinates are read in order and index i
        // becomes Number i + 1, so a first coordinate (10, 20) shows as vertex 1. In a polygon the
        // ring's closing coordinate repeats the first, so it appears twice.
        Vertices = geometry == null ? [] : geometry.Coordinates.Select((c, i) => new Vertex(i + 1, c.X, c.Y, c.Z)).ToList();
        OkCommand = new RelayCommand(_ => DialogResult = true);
    }

    public List<Vertex> Vertices { get; }

    public ICommand OkCommand { get; }

    public record Vertex(int Number, double X, double Y, double Z);
}
