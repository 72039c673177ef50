/*
 * A settings dialog view model that copies the shared ZentafenOptions values into its own bindable
 * properties, lets the user edit them, and writes them back only on OK. Five colour commands each
 * open a modal colour picker, and Browse opens a file picker for the layout template. Both change
 * a property only when the child dialog returns true. Ok parses the text-size strings, copies
 * every field into ZentafenOptions and then calls Save. Cancel only sets DialogResult, since
 * nothing shared has changed before Ok runs.
 */
using Zentafen.Common;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using System.Linq;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Runtime.CompilerServices;
using global::System.Windows;
using global::System.Windows.Input;
using global::System.Windows.Media;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
	#region Design Pattern
	/// <example>
	/// 
	/// 
	/// <!--
	/// 
	/// <Window.Resources>
	///		<Properties:OptionsViewModel x:Key="OptionsViewModel" />
	/// </Window.Resources>
	/// 
	/// <Window
	///     DataContext="{Binding Source={StaticResource OptionsViewModel}}" >
	/// 
	/// -->
	/// 
	/// </example>
	#endregion
	public class OptionsViewModel : BaseDialogViewModel
	{
		#region Properties

		/// <summary>
		/// Each static name getter returns the exact property name that its setter passes to
		/// OnPropertyChanged, so renaming a property means changing its string too, or bound
		/// controls will stop refreshing.
		/// </summary>
		public static string SelectionColorProperty
		{
			get { return "SelectionColor"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color _selectionColor;
		/// <summary>
		/// Each setter raises a change notification on every assignment, even when the value is
		/// unchanged. The constructor, the colour pickers and Browse all assign through these
		/// setters, so bound controls always refresh.
		/// </summary>
		public Color SelectionColor
		{
			get { return _selectionColor; }
			set
			{
				_selectionColor = value;
				OnPropertyChanged(SelectionColorProperty);
			}
		}
		public static string GISViewColorProperty
		{
			get { return "GISViewColor"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color _gisViewColor;
		public Color GISViewColor
		{
			get { return _gisViewColor; }
			set
			{
				_gisViewColor = value;
				OnPropertyChanged(GISViewColorProperty);
			}
		}
		public static string DbViewColorProperty
		{
			get { return "DbViewColor"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color _dbViewColor;
		public Color DbViewColor
		{
			get { return _dbViewColor; }
			set
			{
				_dbViewColor = value;
				OnPropertyChanged(DbViewColorProperty);
			}
		}
		public static string IntrasisTableColorProperty
		{
			get { return "IntrasisTableColor"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color _intrasisTableColor;
		public Color IntrasisTableColor
		{
			get { return _intrasisTableColor; }
			set
			{
				_intrasisTableColor = value;
				OnPropertyChanged(IntrasisTableColorProperty);
			}
		}
		public static string TableTabColorProperty
		{
			get { return "TableTabColor"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color _tableTabColor;
		public Color TableTabColor
		{
			get { return _tableTabColor; }
			set
			{
				_tableTabColor = value;
				OnPropertyChanged(TableTabColorProperty);
			}
		}
		public static string TableTextSizeProperty
		{
			get { return "TableTextSize"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _tableTextSize;
		/// <summary>
		/// Holds whatever text the user typed, with no validation here; the three size strings are
		/// converted back to int only in Ok.
		/// </summary>
		public string TableTextSize
		{
			get { return _tableTextSize; }
			set
			{
				_tableTextSize = value;
				OnPropertyChanged(TableTextSizeProperty);
			}
		}

		public static string TextTabTextSizeProperty
		{
			get { return "TextTabTextSize"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _textTabTextSize;
		public string TextTabTextSize
		{
			get { return _textTabTextSize; }
			set
			{
				_textTabTextSize = value;
				OnPropertyChanged(TextTabTextSizeProperty);
			}
		}
		public static string TextTabFontProperty
		{
			get { return "TextTabFont"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FontFamily _textTabFont;
		/// <summary>
		/// Stays null when the saved font name matches no entry in FontList, because the
		/// constructor then never assigns it.
		/// </summary>
		public FontFamily TextTabFont
		{
			get { return _textTabFont; }
			set
			{
				_textTabFont = value;
				OnPropertyChanged(TextTabFontProperty);
			}
		}
		public static string WindowTextSizeProperty
		{
			get { return "WindowTextSize"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _windowTextSize;
		public string WindowTextSize
		{
			get { return _windowTextSize; }
			set
			{
				_windowTextSize = value;
				OnPropertyChanged(WindowTextSizeProperty);
			}
		}
		public static string GpsAutoPanProperty
		{
			get { return "GpsAutoPan"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _gpsAutoPan;
		public bool GpsAutoPan
		{
			get { return _gpsAutoPan; }
			set
			{
				_gpsAutoPan = value;
				OnPropertyChanged(GpsAutoPanProperty);
			}
		}

        public static string Use3DEnvironmentProperty
        {
            get { return "Use3DEnvironment"; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _use3DEnvironment;
        public bool Use3DEnvironment
        {
            // ANDs the stored flag with the engine's support. If the flag is true on a machine
            // without 3D, the binding shows false, but the field stays true.
            get { return _use3DEnvironment && Map3DEngine.Have3DSupport; }
            set
            {
                _use3DEnvironment = value;
                OnPropertyChanged(Use3DEnvironmentProperty);
            }
        }

        /// <summary>
        /// Read-only pass-through that raises no change notification; the value is read from
        /// Map3DEngine on each access.
        /// </summary>
        public bool Have3DSupport
        {
            get { return Map3DEngine.Have3DSupport; }
        }

        public static string DefaultLayoutTemplateProperty
		{
			get { return "DefaultLayoutTemplate"; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _defaultLayoutTemplate;
		/// <summary>
		/// Filled from the options, from Browse, or from whatever the bound control writes; the
		/// path is not checked here.
		/// </summary>
		public string DefaultLayoutTemplate
		{
			get { return _defaultLayoutTemplate; }
			set
			{
				_defaultLayoutTemplate = value;
				OnPropertyChanged(DefaultLayoutTemplateProperty);
			}
		}
		#endregion

		#region ICommand Members

		/// <summary>
		/// All commands are created once in the constructor. CancelCommand has no setter, so only
		/// the constructor can assign it.
		/// </summary>
		public ICommand SelectionColorCommand { get; set; }

		public ICommand GISViewColorCommand { get; set; }

		public ICommand DbViewColorCommand { get; set; }

		public ICommand IntrasisTableColorCommand { get; set; }

		public ICommand TableTabColorCommand { get; set; }

		public ICommand CancelCommand { get; }

		public ICommand OkCommand { get; set; }

		public ICommand BrowseCommand { get; set; }
		#endregion

		/// <summary>
		/// Copies every option from the shared ZentafenOptions instance into local fields so edits
		/// stay private to the dialog until OK writes them back.
		/// </summary>
		public OptionsViewModel()
		{
			SelectionColor = ZentafenOptions.Instance.SelectionColor;
			GISViewColor = ZentafenOptions.Instance.GisViewColor;
			DbViewColor = ZentafenOptions.Instance.DbViewColor;
			IntrasisTableColor = ZentafenOptions.Instance.IntrasisTableColor;
			TableTabColor = ZentafenOptions.Instance.TableTabColor;
			TableTextSize = ZentafenOptions.Instance.TableTextSize.ToString();
			WindowTextSize = ZentafenOptions.Instance.WindowTextSize.ToString();
			TextTabTextSize = ZentafenOptions.Instance.TextTabTextSize.ToString();
			// Finds the first FontList entry whose Source equals the saved font name. If there is
			// no match, TextTabFont stays null, and Ok then leaves the stored font as it was.
			var ft = (new FontList()).FirstOrDefault(ft => ft.Source == ZentafenOptions.Instance.TextTabFont);
			if (ft != null) TextTabFont = ft;
			GpsAutoPan = ZentafenOptions.Instance.GpsAutoPan;
			// The property setter stores the saved flag in the field even without 3D support; only
			// the getter masks it.
			Use3DEnvironment = ZentafenOptions.Instance.Use3D;
			DefaultLayoutTemplate = ZentafenOptions.Instance.DefaultLayoutTemplate;

			SelectionColorCommand = new RelayCommand(OnSelectionColor);
			GISViewColorCommand = new RelayCommand(OnGISViewColor);
			DbViewColorCommand = new RelayCommand(OnDbViewColor);
			IntrasisTableColorCommand = new RelayCommand(OnIntrasisTableColor);
			TableTabColorCommand = new RelayCommand(OnTableTabColor);
			CancelCommand = new RelayCommand(Cancel);
			OkCommand = new RelayCommand(Ok);
			BrowseCommand = new RelayCommand(Browse);
		}

		private void Cancel(object obj)
		{
			// Only sets the result to false. No ZentafenOptions value has been written yet, so
			// there is nothing to undo.
			DialogResult = false;
		}
		/// <summary>
		/// Writes all local values back to ZentafenOptions and persists them with Save before
		/// closing with a true result; Cancel touches nothing, so its edits are simply dropped.
		/// </summary>
		private void Ok(object obj)
		{
			// Writes the backing fields, not the properties, so values the getters would mask are
			// still saved.
			ZentafenOptions.Instance.SelectionColor = _selectionColor;
			ZentafenOptions.Instance.GisViewColor = _gisViewColor;
			ZentafenOptions.Instance.DbViewColor = _dbViewColor;
			ZentafenOptions.Instance.IntrasisTableColor = _intrasisTableColor;
			ZentafenOptions.Instance.TableTabColor = _tableTabColor;
			// The text sizes are kept as strings for binding and parsed only here; a blank or
			// non-numeric entry leaves that stored size as it was.
			if (int.TryParse(_tableTextSize, out var tableTextSize)) ZentafenOptions.Instance.TableTextSize = tableTextSize;
			if (int.TryParse(_windowTextSize, out var windowTextSize)) ZentafenOptions.Instance.WindowTextSize = windowTextSize;
			if (int.TryParse(_textTabTextSize, out var textTabTextSize)) ZentafenOptions.Instance.TextTabTextSize = textTabTextSize;
			// Skipped when no matching font was found in the constructor, which keeps the stored
			// font name.
			if (_textTabFont != null)
				ZentafenOptions.Instance.TextTabFont = _textTabFont.Source;
			ZentafenOptions.Instance.GpsAutoPan = _gpsAutoPan;
            // Writes the raw field rather than the masked getter, so a true preference survives a
            // session on a machine without 3D support.
            ZentafenOptions.Instance.Use3D = _use3DEnvironment;
			ZentafenOptions.Instance.DefaultLayoutTemplate = _defaultLayoutTemplate;
			// Save runs only after every assignment, so the persisted options hold the complete
			// new set; DialogResult is set last.
			ZentafenOptions.Instance.Save();
			DialogResult = true;
		}

		private void OnSelectionColor(object obj)
		{
			// Opens the picker modally with this dialog as owner and the current colour as the
			// starting value. DialogResult is a nullable bool, so only true applies the choice;
			// false or null keeps, for example, the old SelectionColor. The four handlers below
			// follow the same pattern with their own colour.
			var vm = new ColorPickerViewModel(SelectionColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, vm);
			if (vm.DialogResult == true)
			{
				SelectionColor = vm.SelectedColor;
			}
		}
		private void OnGISViewColor(object obj)
		{
			var vm = new ColorPickerViewModel(GISViewColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, vm);
			if (vm.DialogResult == true)
			{
				GISViewColor = vm.SelectedColor;
			}
		}
		private void OnDbViewColor(object obj)
		{
			var vm = new ColorPickerViewModel(DbViewColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, vm);
			if (vm.DialogResult == true)
			{
				DbViewColor = vm.SelectedColor;
			}
		}

		private void OnIntrasisTableColor(object obj)
		{
			var vm = new ColorPickerViewModel(IntrasisTableColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, vm);
			if (vm.DialogResult == true)
			{
				IntrasisTableColor = vm.SelectedColor;
			}
		}

		private void OnTableTabColor(object obj)
		{
			var vm = new ColorPickerViewModel(TableTabColor, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, vm);
			if (vm.DialogResult == true)
			{
				TableTabColor = vm.SelectedColor;
			}
		}

		/// <summary>
		/// Lets the user pick an existing layout file and stores its full path in
		/// DefaultLayoutTemplate.
		/// </summary>
		private void Browse(object obj)
		{
			OpenFileDialogViewModel vm = new OpenFileDialogViewModel();
            // Both checks make the picker reject names of files or folders that do not exist.
            vm.CheckFileExists = true;
            vm.CheckPathExists = true;
			vm.DefaultExt = ".xml";
            vm.Filter = Strings.LayoutFilter;
            vm.Title = Strings.SelectDefaultLayoutTemplate;
            // Starts from the saved ZentafenOptions path, not the value edited in this dialog, so
            // a second Browse before OK starts from the old location.
            vm.InitialDirectory = ZentafenOptions.Instance.DefaultLayoutTemplate;

            // ShowOpenFileDialog returns a nullable bool; anything other than true (cancel or
            // null) returns without touching the template.
            if (DialogService.Instance.ShowOpenFileDialog(this, vm) != true)
                return;

            // Assigning through the property updates the bound field, but the path is saved only
            // if the user then presses OK.
            DefaultLayoutTemplate = vm.FileName;
		}
	}
}
