/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.EditView.Components;

public partial class EditViewToc : UserControl
{

  public EditViewToc()
  {
    InitializeComponent();
  }
}
