/*
 * Hosts wizard content and exposes two dependency properties through which a caller decides how
 * each layout item is rendered: a fixed DataTemplate, or a DataTemplateSelector that picks a
 * template per item.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIBase.Components
{
	public partial class Wizard
	{
		public Wizard ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Defaults to null; as a dependency property it can be set through binding or a style as
		/// well as through the wrapper below.
		/// </summary>
		public static readonly DependencyProperty LayoutItemTemplateProperty= DependencyProperty.Register ("LayoutItemTemplate", typeof (DataTemplate), typeof (Wizard), new FrameworkPropertyMetadata (null));
		public DataTemplate LayoutItemTemplate {
			get {
				return (DataTemplate)GetValue (LayoutItemTemplateProperty);
			}
			set {
				SetValue (LayoutItemTemplateProperty, value);
			}
		}


		public static readonly DependencyProperty LayoutItemTemplateSelectorProperty= DependencyProperty.Register ("LayoutItemTemplateSelector", typeof (DataTemplateSelector), typeof (Wizard), new FrameworkPropertyMetadata (null));
		public DataTemplateSelector LayoutItemTemplateSelector {
			get {
				return (DataTemplateSelector)GetValue (LayoutItemTemplateSelectorProperty);
			}
			set {
				SetValue (LayoutItemTemplateSelectorProperty, value);
			}
		}
	}
}
