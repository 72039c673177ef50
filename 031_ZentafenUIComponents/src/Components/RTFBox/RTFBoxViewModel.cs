/*
 * Edits the rich-text attribute values of one or more objects reached through a database session.
 * The constructor builds one FreeTextViewModel per visible Text attribute of the first object's
 * class and subclass, then selects one. Text reads the selected item's stored value, while its
 * setter only buffers edits in _internalTempText, and IsEdited compares the two. Saving copies the
 * buffer into the selected item. Changing the selection first runs ValidateModifications, which
 * prompts to save, resets the buffer and reloads Document. Printing works from Document, and file
 * export works from the buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIComponents.Components.Printing;
using Xceed.Wpf.Toolkit;

namespace Zentafen.UIComponents.Components.RTFBox;

public class RTFBoxViewModel : BaseViewModel
{
	public static string SelectedFreeTextProperty => "SelectedFreeText";

	public static string TextProperty => "Text";

	public static string TextColorProperty => "TextColor";

	public static string IsEditedProperty => "IsEdited";

	public static string HasContentProperty => "HasContent";

	public RTFBoxViewModel(IDbSession dbSession, IObject currentObject, bool canEdit)
		: this(dbSession, currentObject, null, canEdit)
	{
	}

	public RTFBoxViewModel(IDbSession dbSession, IObject currentObject, IAttributeDef attributeDef, bool canEdit)
		: this(dbSession, new List<IObject> { currentObject }, attributeDef, canEdit)
	{
	}

	private Color _textColor = Colors.Black;

	private readonly System.Collections.Generic.IList<IObject> _objects;

	private FreeTextViewModel _selectedFreeText;

	private string _internalTempText;

	private readonly IDbSession _dbSession;

	public ICommand SaveCommand { get; }

	public ICommand SaveToFileCommand { get; }

	public ICommand SetTextColorCommand { get; }

	public ICommand PrintCommand { get; }

	public bool UseForObject { get; }

	/// <summary>
	/// Yields 1 when the model serves a whole object with no attribute filter, and 0 when it serves
	/// a single attribute.
	/// </summary>
	public int AppearenceBand => (UseForObject ? 1 : 0);

	public bool IsReadOnly { get; }

	public bool IsEnabled => FreeTexts.Count > 0;

	public FlowDocument Document { get; set; }

	/// <summary>
	/// Saving requires a session, pending edits and a user who is not read-only. For classes that
	/// are not user-editable, only administrators qualify. Any exception yields false.
	/// </summary>
	public bool ShouldBeAbleToSave
	{
		get
		{
			try
			{
				if (_dbSession == null || !IsEdited || _dbSession.DbUser == null || _dbSession.DbUser.UserType == ZentafenUserType.Readonly)
				{
					return false;
				}
				if (!_objects.First().Class.IsUserEditable)
				{
					return _dbSession.DbUser.UserType == ZentafenUserType.Administrator;
				}
				return true;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return false;
			}
		}
	}

	/// <summary>
	/// True when any free text decodes to non-whitespace plain text. The RTF decoder is disposed
	/// after every evaluation, and errors from disposing it are ignored.
	/// </summary>
	public bool HasContent
	{
		get
		{
			try
			{
				bool result = false;
				foreach (FreeTextViewModel freeText in FreeTexts)
				{
					if (!string.IsNullOrWhiteSpace(DbUtils.DecodeRTF(freeText.Text, false, false)))
					{
						result = true;
						break;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return false;
			}
			finally
			{
				try
				{
					DbUtils.DisposeRTFDecoder();
				}
				catch (Exception)
				{
				}
			}
		}
	}

	/// <summary>
	/// Class attributes come first, then subclass attributes, each group ordered by AttributeOrder.
	/// </summary>
	public IList<FreeTextViewModel> FreeTexts { get; }

	public FreeTextViewModel SelectedFreeText
	{
		get
		{
			return _selectedFreeText;
		}
		set
		{
			try
			{
				if (_selectedFreeText == value)
				{
					return;
				}
				// Pending edits of the outgoing text are offered for saving before the selection
				// moves; a non-cancellable prompt means the switch goes ahead unless saving fails.
				if (!ValidateModifications(isCancellable: false, updateRtfDocument: true))
				{
					// Raising the notification without changing the field lets a bound selector
					// return to the item that is still selected.
					OnPropertyChanged(SelectedFreeTextProperty);
					return;
				}
				_selectedFreeText = value;
				// Assigning through the Text setter copies the new item's stored text into the
				// edit buffer, so IsEdited starts out false for the new selection.
				Text = _selectedFreeText?.Text;
				OnPropertyChanged(TextProperty);
				OnPropertyChanged(SelectedFreeTextProperty);
				CommandManager.InvalidateRequerySuggested();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}
	}

	public string Text
	{
		get {
			// The getter returns the selected item's saved text, never the buffered edits. The
			// setter below writes only to the buffer.
			return (_selectedFreeText != null) ? _selectedFreeText.Text : string.Empty;
		}
		set
		{
			try
			{
				// Ordinal comparison treats null and empty as different, so a change between them
				// still counts as an edit.
				if (string.CompareOrdinal(_internalTempText, value) != 0)
				{
					_internalTempText = value;
					OnPropertyChanged(IsEditedProperty);
					CommandManager.InvalidateRequerySuggested();
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}
	}

	public Color TextColor
	{
		get
		{
			return _textColor;
		}
		set
		{
			if (!(_textColor == value))
			{
				_textColor = value;
				OnPropertyChanged(TextColorProperty);
			}
		}
	}

	public string SelectedFontHeight { get; set; }

	/// <summary>
	/// After the user types, the buffer differs from the selected item's saved text. This stays
	/// true until OnSave stores the buffer or the buffer is reset.
	/// </summary>
	public bool IsEdited => string.CompareOrdinal(_internalTempText, Text) != 0;

	/// <summary>
	/// Returns false when the user cancels a cancellable prompt, saving fails or an exception
	/// occurs; with no selection or no save rights it returns true without prompting.
	/// </summary>
	public bool ValidateModifications(bool isCancellable, bool updateRtfDocument = true)
	{
		try
		{
			// With no selection or no save rights there is nothing to keep, so the caller may
			// proceed.
			if (_selectedFreeText == null || !ShouldBeAbleToSave)
			{
				return true;
			}
			if (isCancellable)
			{
				MessageBoxResult messageBoxResult = DialogService.Instance.ShowMessageBox(this, Strings.SavePendingAttributeTextChanges, Strings.SaveChanges, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
				if (messageBoxResult == MessageBoxResult.Yes)
				{
					OnSave(null);
					// Edits still pending after OnSave mean the save did not take effect, so the
					// caller must stop.
					if (IsEdited)
					{
						return false;
					}
				}
				else if (messageBoxResult == MessageBoxResult.Cancel)
				{
					return false;
				}
			}
			else if (DialogService.Instance.ShowMessageBox(this, Strings.SavePendingAttributeTextChanges, Strings.SaveChanges, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				OnSave(null);
				if (IsEdited)
				{
					return false;
				}
			}
			// Reached after a saved or declined prompt. The buffer is reset to the stored text,
			// which discards any declined edits.
			_internalTempText = _selectedFreeText.Text;
			OnPropertyChanged(TextProperty);
			if (updateRtfDocument)
			{
				RtfFormatter tf = new RtfFormatter();
				// The document is reloaded at Background priority, so the reload runs after the
				// dispatcher's current work, such as an ongoing selection change.
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
				{
					tf.SetText(Document, _internalTempText);
				}));
			}
			return true;
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
			return false;
		}
	}

	private void OnPrint(object param)
	{
		try
		{
			if (SelectedFreeText != null)
			{
				// The name is set on the displayed document. PrintFactory.Print then prints a copy
				// of its content.
				Document.Name = SelectedFreeText.Name;
				PrintFactory.Print(Document);
			}
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
		}
	}

	private void OnSave(object param)
	{
		try
		{
			if (SelectedFreeText != null)
			{
				// Stores the buffer in the selected item. The notifications refresh the content,
				// edit-state and text bindings.
				SelectedFreeText.SetText(_internalTempText);
				OnPropertyChanged(HasContentProperty);
				OnPropertyChanged(IsEditedProperty);
				OnPropertyChanged(TextProperty);
				CommandManager.InvalidateRequerySuggested();
			}
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
		}
	}

	private void OnSaveToFile(object param)
	{
		try
		{
			if (SelectedFreeText == null)
			{
				return;
			}
			SaveFileDialogViewModel fd = new SaveFileDialogViewModel
			{
				AddExtension = true,
				FileName = SelectedFreeText.Name,
				DefaultExt = ".rtf",
				Filter = Strings.RtfExportFilter,
				InitialDirectory = ZentafenOptions.DefaultDataPath
			};
			if (DialogService.Instance.ShowSaveFileDialog(this, fd).GetValueOrDefault())
			{
				// The extension is lower-cased before matching, so "Notes.TXT" selects plain text.
				// Any extension other than .txt or .rtf leaves the Bitmap default, and nothing is
				// written.
				string ext = Path.GetExtension(fd.FileName.ToLower());
				string format = DataFormats.Bitmap;
				if (string.CompareOrdinal(ext, ".txt") == 0)
				{
					format = DataFormats.Text;
				}
				else if (string.CompareOrdinal(ext, ".rtf") == 0)
				{
					format = DataFormats.Rtf;
				}
				if (format == DataFormats.Text || format == DataFormats.Rtf)
				{
					try
					{
						FileStream fStream = new FileStream(fd.FileName, FileMode.Create);
						FlowDocument document = new FlowDocument();
						TextRange range = new TextRange(document.ContentStart, document.ContentEnd);
						// The buffer is parsed as RTF from its UTF-8 bytes into a scratch
						// document, then saved in the chosen format. A .txt file therefore
						// receives the text without formatting.
						range.Load(new MemoryStream(global::System.Text.Encoding.UTF8.GetBytes(_internalTempText)), DataFormats.Rtf);
						range.Save(fStream, format);
						fStream.Close();
					}
					catch (Exception ex)
					{
						Kernel32.DebugLog(ex.ToString());
						DialogService.Instance.ShowMessageBox(this, Strings.FileWasnotSavedDueToAnUnknownError, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
					}
				}
			}
		}
		catch (Exception ex2)
		{
			Kernel32.DebugLog(ex2.ToString());
		}
	}

	private void OnSetTextColor(object param)
	{
		try
		{
			// Transparent is replaced by black as the picker's starting colour. TextColor changes
			// only when the dialog is confirmed.
			ColorPickerViewModel cp = new ColorPickerViewModel((TextColor != Colors.Transparent) ? TextColor : Colors.Black, Strings.SelectColor, false);
			DialogService.Instance.ShowDialog<ColorPickerDialog>(this, cp);
			if (cp.DialogResult.GetValueOrDefault())
			{
				TextColor = cp.SelectedColor;
			}
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
		}
	}

	public RTFBoxViewModel(IDbSession dbSession, IList<IObject> objects, IAttributeDef attributeDef, bool canEdit)
	{
		try
		{
			IsReadOnly = !canEdit;
			UseForObject = attributeDef == null;
			_objects = objects;
			_dbSession = dbSession;
			IObject obj = _objects.First();
			List<FreeTextViewModel> ffreeTexts = new List<FreeTextViewModel>();
			// Only visible members of Text data type are taken. When attributeDef is given, only
			// the member whose AttributeDefId equals its MetaId is kept.
			IEnumerable<IAttributeMember> source = obj.Class.ObjectDef.AttributeMembers.Where((IAttributeMember cam) => cam.IsVisible && cam.AttributeDef.ZentafenDataType == ZentafenDataType.Text && (attributeDef == null || cam.AttributeDefId == attributeDef.MetaId));
			Func<IAttributeMember, short> keySelector = (IAttributeMember cam) => cam.AttributeOrder;
			foreach (IAttributeMember item in source.OrderBy(keySelector))
			{
				ffreeTexts.Add(new FreeTextViewModel(_dbSession, _objects, item.AttributeDef));
			}
			if (obj.SubClass != null)
			{
				IEnumerable<IAttributeMember> source2 = obj.SubClass.ObjectDef.AttributeMembers.Where((IAttributeMember scam) => scam.IsVisible && scam.AttributeDef.ZentafenDataType == ZentafenDataType.Text && (attributeDef == null || scam.AttributeDefId == attributeDef.MetaId));
				Func<IAttributeMember, short> keySelector2 = (IAttributeMember scam) => scam.AttributeOrder;
				foreach (IAttributeMember item2 in source2.OrderBy(keySelector2))
				{
					ffreeTexts.Add(new FreeTextViewModel(_dbSession, _objects, item2.AttributeDef));
				}
			}
			FreeTexts = ffreeTexts;
			FreeTextViewModel freeTextViewModel = null;
			if (attributeDef != null)
			{
				// Prefers the item for the requested attribute and falls back to the first item.
				// With no text attributes, nothing is selected.
				freeTextViewModel = FreeTexts.FirstOrDefault((ft) => ft.AttributeDef.MetaId == attributeDef.MetaId);
			}
			if (freeTextViewModel == null && FreeTexts.Count > 0)
			{
				freeTextViewModel = FreeTexts[0];
			}
			if (freeTextViewModel != null && objects.Count > 1)
			{
				// With several objects, the preselected item's text is set to empty before the
				// selection is made, so the shown value starts blank.
				freeTextViewModel.Text = string.Empty;
			}
			// This runs before the commands exist. With no prior selection, ValidateModifications
			// returns true without prompting.
			SelectedFreeText = freeTextViewModel;
			// Save depends on ShouldBeAbleToSave, export and print need a selection, and colour
			// picking is always available.
			SaveCommand = new RelayCommand(OnSave, _ => ShouldBeAbleToSave);
			SaveToFileCommand = new RelayCommand(OnSaveToFile, _ => SelectedFreeText != null);
			PrintCommand = new RelayCommand(OnPrint, _ => SelectedFreeText != null);
			SetTextColorCommand = new RelayCommand(OnSetTextColor);
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
		}
	}
}
