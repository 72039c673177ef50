// Stand-in for AvalonDock's DockingManager, its layout model (AvalonDock.Layout), the floating window
// controls and layout items (AvalonDock.Controls) and the VS2010 theme (AvalonDock.Themes): documents
// and tool panes are shown as the tabs of one TabControl, each with its own view kept while it is
// open; nothing floats.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using AvalonDock.Controls;
using AvalonDock.Layout;
using AvalonDock.Themes;

[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock")]
[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock.Controls")]
[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock.Layout")]
[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock.Themes")]

namespace AvalonDock
{
    public class DockingManager : TabControl
    {
        public static readonly DependencyProperty DocumentsSourceProperty = DependencyProperty.Register(nameof(DocumentsSource), typeof(IEnumerable), typeof(DockingManager), new PropertyMetadata(null, OnSourceChanged));
        public static readonly DependencyProperty AnchorablesSourceProperty = DependencyProperty.Register(nameof(AnchorablesSource), typeof(IEnumerable), typeof(DockingManager), new PropertyMetadata(null, OnSourceChanged));
        public static readonly DependencyProperty ActiveContentProperty = DependencyProperty.Register(nameof(ActiveContent), typeof(object), typeof(DockingManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DockingManager)d).SelectedItem = e.NewValue));
        public static readonly DependencyProperty LayoutItemTemplateSelectorProperty = DependencyProperty.Register(nameof(LayoutItemTemplateSelector), typeof(DataTemplateSelector), typeof(DockingManager));
        public static readonly DependencyProperty LayoutItemContainerStyleSelectorProperty = DependencyProperty.Register(nameof(LayoutItemContainerStyleSelector), typeof(StyleSelector), typeof(DockingManager), new PropertyMetadata(null, (d, e) => ((DockingManager)d).ItemContainerStyleSelector = (StyleSelector)e.NewValue));

        public IEnumerable DocumentsSource { get => (IEnumerable)GetValue(DocumentsSourceProperty); set => SetValue(DocumentsSourceProperty, value); }
        public IEnumerable AnchorablesSource { get => (IEnumerable)GetValue(AnchorablesSourceProperty); set => SetValue(AnchorablesSourceProperty, value); }
        public object ActiveContent { get => GetValue(ActiveContentProperty); set => SetValue(ActiveContentProperty, value); }
        public DataTemplateSelector LayoutItemTemplateSelector { get => (DataTemplateSelector)GetValue(LayoutItemTemplateSelectorProperty); set => SetValue(LayoutItemTemplateSelectorProperty, value); }
        public StyleSelector LayoutItemContainerStyleSelector { get => (StyleSelector)GetValue(LayoutItemContainerStyleSelectorProperty); set => SetValue(LayoutItemContainerStyleSelectorProperty, value); }
        public Theme Theme { get; set; }
        public LayoutRoot Layout { get; } = new LayoutRoot();

        public event EventHandler<LayoutFloatingWindowControlCreatedEventArgs> LayoutFloatingWindowControlCreated;
        public event EventHandler<LayoutFloatingWindowControlClosedEventArgs> LayoutFloatingWindowControlClosed;

        // The tool panes follow the documents as tabs.
        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockingManager)d;
            var items = new CompositeCollection();
            if (manager.DocumentsSource != null) items.Add(new CollectionContainer { Collection = manager.DocumentsSource });
            if (manager.AnchorablesSource != null) items.Add(new CollectionContainer { Collection = manager.AnchorablesSource });
            manager.ItemsSource = items;
        }

        protected override DependencyObject GetContainerForItemOverride() => new LayoutItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is LayoutItem;

        // As in AvalonDock, a layout item's Model is the view model and the item is its own data
        // context, so container styles bind to Model.*. Its view is built once from the template
        // selector and kept with the item, so a view that is shown again is the same view.
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var layoutItem = (LayoutItem)element;
            layoutItem.Model = item;
            layoutItem.DataContext = layoutItem;
            layoutItem.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(nameof(LayoutItem.Title)) { Source = layoutItem });
            if (LayoutItemTemplateSelector?.SelectTemplate(item, layoutItem)?.LoadContent() is FrameworkElement view)
            {
                view.DataContext = item;
                layoutItem.Content = view;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ActiveContent = SelectedItem;
            RealizeActiveContent();
        }

        // As AvalonDock does when a document is made active, its view is built and loaded at once,
        // so the code that made it active finds the view's controls (a GIS view's map) in place.
        // A manager that is not loaded yet is realized when it loads; one whose selection changes
        // within a layout pass (dispatcher processing suspended) is realized by that pass.
        private void RealizeActiveContent()
        {
            if (!IsLoaded || SelectedItem == null)
                return;
            try
            {
                UpdateLayout();
                Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Loaded);
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    public class LayoutFloatingWindowControlCreatedEventArgs : EventArgs
    {
        public LayoutFloatingWindowControl LayoutFloatingWindowControl { get; set; }
    }

    public class LayoutFloatingWindowControlClosedEventArgs : EventArgs
    {
        public LayoutFloatingWindowControl LayoutFloatingWindowControl { get; set; }
    }
}

namespace AvalonDock.Themes
{
    public abstract class Theme : DependencyObject
    {
    }

    public class VS2010Theme : Theme
    {
    }
}

namespace AvalonDock.Layout
{
    public abstract class LayoutElement : DependencyObject
    {
        public LayoutRoot Root { get; set; }
    }

    public abstract class LayoutContent : LayoutElement
    {
        public object Content { get; set; }
        public string Title { get; set; }
    }

    public class LayoutDocument : LayoutContent
    {
    }

    public class LayoutDocumentPane : LayoutElement
    {
        public ObservableCollection<LayoutContent> Children { get; } = new ObservableCollection<LayoutContent>();
    }

    public abstract class LayoutFloatingWindow : LayoutElement
    {
    }

    public class LayoutDocumentFloatingWindow : LayoutFloatingWindow
    {
        public LayoutDocumentPane SinglePane { get; set; }
    }

    public class LayoutRoot : LayoutElement
    {
        public ObservableCollection<LayoutFloatingWindow> FloatingWindows { get; } = new ObservableCollection<LayoutFloatingWindow>();
        public LayoutContent LastFocusedDocument { get; set; }
    }
}

namespace AvalonDock.Controls
{
    public abstract class LayoutFloatingWindowControl : Window
    {
        public LayoutElement Model { get; set; }
    }

    public class LayoutDocumentFloatingWindowControl : LayoutFloatingWindowControl
    {
    }

    /// <summary>The tab of one document or tool pane.</summary>
    public class LayoutItem : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(LayoutItem));
        public static readonly DependencyProperty CloseCommandProperty = DependencyProperty.Register(nameof(CloseCommand), typeof(ICommand), typeof(LayoutItem));
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register(nameof(IconSource), typeof(ImageSource), typeof(LayoutItem));

        public object Model { get; set; }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ICommand CloseCommand { get => (ICommand)GetValue(CloseCommandProperty); set => SetValue(CloseCommandProperty, value); }
        public ImageSource IconSource { get => (ImageSource)GetValue(IconSourceProperty); set => SetValue(IconSourceProperty, value); }
    }
}
