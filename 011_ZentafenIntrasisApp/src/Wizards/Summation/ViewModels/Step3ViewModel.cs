/*
 * Drives the wizard step where the user picks attributes (for a database class, optionally
 * combined with a subclass) or fields (for file data) and ticks the values that filter which
 * objects get summed. Choosing an entry in Attributes runs the SelectedAttribute setter, which
 * rebuilds AttributeValues from the database or from the DataTable rows. AddAction stores the
 * ticked values on that definition: the first one added becomes the single PrimaryAttribute and
 * later ones go to AdditionalAttributes. Once a primary exists, the values listed for any other
 * attribute are limited to objects or rows that match the primary's values. IsComplete is
 * recomputed after each of these changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;

// ReSharper disable CheckNamespace

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels
{
	public class Step3ViewModel : WizardStepBaseViewModel
	{
		// Private Member Variables
		private readonly SessionBase _dbSession;
		/// <summary>
		/// Set only when no file data is supplied; a null _class is what switches every member into
		/// file-column mode.
		/// </summary>
		private readonly DefViewModel _class;
		private readonly DefViewModel _subClass;
		private DefViewModel _selectedAttribute;
		private readonly DataTable _fileData;
		private readonly IList<IAttributeMember> _attributeMembers;
		private readonly SummationData _summationData;
		/// <summary>
		/// Attribute definition ids already passed to the preload query, so each one is queried at
		/// most once per step instance.
		/// </summary>
		private readonly HashSet<int> _hsPreloadedAttributeDefs;
		/// <summary>
		/// Backing fields for the list selections; the Remove commands are enabled only while these
		/// are non-null.
		/// </summary>
		private DefViewModel _selectedPrimaryItem;
		private DefViewModel _selectedAdditionalItem;

		// Public Member Variables
		public static string AddCommandNameProperty { get { return "AddCommandName"; } }
		public static string SelectedAttributeProperty { get { return "SelectedAttribute"; } }


		public Step3ViewModel(SessionBase dbSession, SummationData summationData)
			: base(Strings.DetailedSelection, Strings.SelectAttributeAndAttributeValuesToFilterWhichObjectsToSum)
		{
			_dbSession = dbSession;
			_summationData = summationData;
			// File data takes precedence, so in that mode the class and subclass are never read.
			if (summationData.FileData != null)
				_fileData = summationData.FileData;
			else
			{
				_class = new DefViewModel(_summationData.Class.ObjectDef.Definition);
				if (_summationData.SubClass != null)
					_subClass = new DefViewModel(_summationData.SubClass.ObjectDef.Definition);
			}
			Attributes = new System.Collections.ObjectModel.ObservableCollection<DefViewModel>();
			AttributeValues = new System.Collections.ObjectModel.ObservableCollection<ValueItemViewModel>();
			AdditionalAttributes = new System.Collections.ObjectModel.ObservableCollection<DefViewModel>();
			PrimaryAttribute = new System.Collections.ObjectModel.ObservableCollection<DefViewModel>();

			_hsPreloadedAttributeDefs = new HashSet<int>();
			// BLOB and system-generated attribute types are left out of the choices.
			ZentafenDataType[] prohibitedIntrasisDataTypes = { ZentafenDataType.BLOB, ZentafenDataType.SystemGenerated };
			if (_class != null)
			{
				// Union drops members that appear in both the class and the subclass, so each
				// attribute is listed once.
				if (_subClass == null)
					_attributeMembers = _class.Definition.ObjectDef.AttributeMembers;
				else
					_attributeMembers = _class.Definition.ObjectDef.AttributeMembers
						.Union(_subClass.Definition.ObjectDef.AttributeMembers).ToList();

				Attributes.Add(new DefViewModel(null, Strings.None_Bracketed)); //ItemId is null in this case so it will be ignored in the WHERE clause
				foreach (IAttributeMember am in _attributeMembers
						.Where(am => am.IsVisible && Array.IndexOf(prohibitedIntrasisDataTypes, am.AttributeDef.ZentafenDataType) == -1)
						.OrderBy(am => am.AttributeDef.Label))
				{
					Attributes.Add(new DefViewModel(am.AttributeDef.Definition, am.AttributeDef.Label));
				}
			}
			else
			{
				Attributes.Add(new DefViewModel(null, Strings.None_Bracketed));
				// In file mode each DataTable column becomes a choice and carries its column
				// index.
				for (int i = 0; i < _fileData.Columns.Count; i++)
				{
					DataColumn dc = _fileData.Columns[i];
					Attributes.Add(new DefViewModel(dc, i));
				}
			}
			IsComplete = false;
			CanResize = true;
			// Attributes always starts with the None entry, so this selects it. The setter then
			// leaves the value list empty and, through EvaluateIsComplete, sets IsComplete to
			// true, overriding the false set just above.
			SelectedAttribute = Attributes.Any() ? Attributes[0] : null;

			// Add is enabled only while at least one listed value is ticked.
			AddCommand = new RelayCommand(AddAction, _ => GetSelectedValueItems().Count() != 0);
			RemovePrimaryCommand = new RelayCommand(RemovePrimaryAction, _ => _selectedPrimaryItem != null);
			RemoveAdditionalCommand = new RelayCommand(RemoveAdditionalAction, _ => _selectedAdditionalItem != null);
		}

		// Public Properties
		public System.Collections.ObjectModel.ObservableCollection<DefViewModel> Attributes { get; set; }
		public System.Collections.ObjectModel.ObservableCollection<ValueItemViewModel> AttributeValues { get; set; }
		public System.Collections.ObjectModel.ObservableCollection<DefViewModel> PrimaryAttribute { get; set; }
		public System.Collections.ObjectModel.ObservableCollection<DefViewModel> AdditionalAttributes { get; set; }

		public object SelectedPrimaryItem
		{
			get { return _selectedPrimaryItem; }
			set
			{
				// Takes object because list selections arrive untyped; anything that is not a
				// DefViewModel clears the selection. Picking an item loads it into
				// SelectedAttribute, so its stored values reappear ticked.
				if (value == null || value is DefViewModel)
				{
					_selectedPrimaryItem = value as DefViewModel;
					if (_selectedPrimaryItem != null)
						SelectedAttribute = _selectedPrimaryItem;
				}
				else
					_selectedPrimaryItem = null;
				// Makes WPF re-query CanExecute so the Remove buttons update at once.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public object SelectedAdditionalItem
		{
			get { return _selectedAdditionalItem; }
			set
			{
				if (value == null || value is DefViewModel)
				{
					_selectedAdditionalItem = value as DefViewModel;
					if (_selectedAdditionalItem != null)
						SelectedAttribute = _selectedAdditionalItem;
				}
				else
					_selectedAdditionalItem = null;

				CommandManager.InvalidateRequerySuggested();
			}
		}

		public DefViewModel SelectedAttribute
		{
			get { return _selectedAttribute; }
			set
			{
				if (_selectedAttribute == value)
					return;
				_selectedAttribute = value;

				// Handlers are detached before clearing so that discarded items stop triggering
				// EvaluateIsComplete.
				foreach (ValueItemViewModel attrValItem in AttributeValues)
					attrValItem.PropertyChanged -= AttributeValueItem_PropertyChanged;
				AttributeValues.Clear();
				if (_selectedAttribute == null)
					return;

				HashSet<int> hsFilterIds = null;
				// Filtering applies only when a primary exists and a different attribute is being
				// viewed; the primary itself always shows all of its values.
				if (PrimaryAttribute.Any() && _selectedAttribute != PrimaryAttribute[0])
				{
					hsFilterIds = new HashSet<int>();
					if (_class != null)
					{
						// Primary values were stored as displayed text, so boolean database values
						// go through FixedValue (Yes or No) before being compared.
						bool primaryIsBoolean = PrimaryAttribute[0].Definition.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean;
						foreach (IAttribute primaryAttr in _dbSession.DbFacade.ListAttributesByAttributeDef(PrimaryAttribute[0].Definition.AttributeDef.MetaId)
							.Where(a => a.Object.ClassId == _class.MetaId && (_subClass == null || _subClass.MetaId == a.Object.SubClassId)))
						{
							if (primaryAttr.AttributeValues.Any(aVal => PrimaryAttribute[0].Values.Any(v => string.CompareOrdinal(v.Name, FixedValue(aVal.Value, primaryIsBoolean)) == 0)))
								hsFilterIds.Add(primaryAttr.ObjectId);
						}
					}
					else if (_fileData != null)
					{
						string primaryName = PrimaryAttribute[0].Name;
						for (int i = 0; i < _fileData.Rows.Count; i++)
						{
							DataRow dr = _fileData.Rows[i];
							// This means some primary value equals the cell text. Rows are
							// identified by their index, e.g. primary Color = {Red} keeps indexes
							// 0 and 2 when only those rows hold Red.
							if (!PrimaryAttribute[0].Values.All(v => string.CompareOrdinal(v.Name, dr[primaryName].ToString()) != 0))
								hsFilterIds.Add(i);
						}
					}
				}

				// Values are added in sorted-key order; those already saved on the attribute by an
				// earlier Add are ticked again.
				foreach (ValueItemViewModel attrItem in GetValuesForSelectedAttribute(hsFilterIds).Values)
				{
					AttributeValues.Add(attrItem);
					// ReSharper disable once PossibleNullReferenceException
					if (_selectedAttribute.Values?.FirstOrDefault(p => p.Name == attrItem.Value) != null)
						attrItem.IsChecked = true;
				}
				// When a real attribute has no values at all, a None placeholder is listed so the
				// user still has something to tick.
				if (!AttributeValues.Any() && _selectedAttribute.Name != Strings.None_Bracketed)
				{
					ValueItemViewModel noneAttrItem = new ValueItemViewModel(Strings.None_Bracketed);
					noneAttrItem.PropertyChanged += AttributeValueItem_PropertyChanged;
					AttributeValues.Add(noneAttrItem);
				}
				OnPropertyChanged(SelectedAttributeProperty);
				OnPropertyChanged(AddCommandNameProperty);
				// Re-evaluated because selecting the None entry alone is enough to complete the
				// step.
				EvaluateIsComplete();
			}
		}

		public string SelectAttributeOrField
		{
			get { return _class == null ? Strings.SelectField : Strings.SelectAttribute; }
		}

		public string LimitResultByAttributeOrField
		{
			get { return _class == null ? Strings.LimitYourResultBySelectingFieldValues : Strings.LimitYourResultBySelectingAttributeValues; }
		}

		public string AddCommandName
		{
			// Shows Update when the selected attribute is already the primary or one of the
			// additional attributes, and Add otherwise.
			get { return SelectedAttribute == null || (SelectedAttribute != PrimaryAttribute.FirstOrDefault() && !AdditionalAttributes.Contains(SelectedAttribute)) ? Strings.Add : Strings.Update; }
		}

		public ICommand AddCommand { get; }

		public ICommand RemovePrimaryCommand { get; }

		public ICommand RemoveAdditionalCommand { get; }

		/// <summary>
		/// Returns the distinct display strings for the current attribute, keyed and sorted by that
		/// string. When hsFilterIds is given, only the listed object ids (or row indexes)
		/// contribute values.
		/// </summary>
		private SortedList<string, ValueItemViewModel> GetValuesForSelectedAttribute(HashSet<int> hsFilterIds)
		{
			SortedList<string, ValueItemViewModel> attrValues = new SortedList<string, ValueItemViewModel>();
			// Guards the SortedList, whose Add throws on a duplicate key; the same value seen on
			// several objects appears once.
			HashSet<string> hset = new HashSet<string>();
			if (_class != null)
			{
				// The None entry in class mode has no Definition and yields an empty list.
				if (_selectedAttribute.Definition != null)
				{
					PreloadAttributeDef(_selectedAttribute.Definition.MetaId);
					bool isBoolean = _selectedAttribute.Definition.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean;
					foreach (IAttribute attr in _dbSession.DbFacade.ListAttributesByAttributeDef(_selectedAttribute.Definition.AttributeDef.MetaId)
						.Where(a => a.Object.ClassId == _class.MetaId && (_subClass == null || _subClass.MetaId == a.Object.SubClassId)))
					{
						if (attr.AttributeValues != null && attr.AttributeValues.Count > 0)
						{
							if (hsFilterIds == null || hsFilterIds.Contains(attr.ObjectId))
							{
								foreach (IAttributeValue attrVal in attr.AttributeValues)
								{
									string stringVal = FixedValue(attrVal.Value, isBoolean);
									if (!hset.Contains(stringVal))
									{
										hset.Add(stringVal);
										ValueItemViewModel attrValue = new ValueItemViewModel(stringVal);
										attrValue.PropertyChanged += AttributeValueItem_PropertyChanged;
										attrValues.Add(attrValue.Value, attrValue);
									}
								}
							}
						}
					}
				}
			}
			else if (_fileData != null && _selectedAttribute.Name != Strings.None_Bracketed)
			{
				// In file mode the None entry is skipped by the name check above, because it has
				// no matching column.
				for (int i = 0; i < _fileData.Rows.Count; i++)
				{
					DataRow dr = _fileData.Rows[i];
					if (hsFilterIds == null || hsFilterIds.Contains(i))
					{
						string drValue = dr[_selectedAttribute.Name].ToString();
						if (!hset.Contains(drValue))
						{
							hset.Add(drValue);
							ValueItemViewModel vivm = new ValueItemViewModel(drValue);
							vivm.PropertyChanged += AttributeValueItem_PropertyChanged;
							attrValues.Add(vivm.Value, vivm);
						}
					}
				}
			}
			return attrValues;
		}

		/// <summary>
		/// Turns a stored value into display text: null becomes an empty string. For booleans, a
		/// true result from StringToBool gives Yes, and false or no result gives No.
		/// </summary>
		private static string FixedValue(string stringValue, bool isBoolean)
		{
			string value = stringValue ?? string.Empty;
			if (isBoolean)
			{
				bool? boolVal = stringValue.StringToBool();
				value = boolVal.HasValue && (bool)boolVal ? Strings.Yes : Strings.No;
			}
			return value;
		}

		// Private Functions
		private IEnumerable<string> GetSelectedValueItems()
		{
			// Materialised with ToList, so the CanExecute check counts a snapshot.
			return AttributeValues
				.Where(av => av.IsChecked)
				.OrderBy(av => av.Value)
				.Select(av => av.Value)
				.ToList();
		}

		/// <summary>
		/// Replaces the selected attribute's stored values with the ticked items, in
		/// AttributeValues order. On the first Add the attribute becomes primary. Re-adding the
		/// primary only updates its values, and an additional attribute moves to the end of its
		/// list.
		/// </summary>
		private void AddAction(object param)
		{
			if (SelectedAttribute.Values == null)
				SelectedAttribute.Values = new System.Collections.ObjectModel.ObservableCollection<ValueViewModel>();
			else
				SelectedAttribute.Values.Clear();
			foreach (ValueItemViewModel av in AttributeValues.Where(av => av.IsChecked))
			{
				SelectedAttribute.Values.Add(new ValueViewModel(av.Value));
			}
			// move attribute to bottom of list
			if (AdditionalAttributes.Contains(SelectedAttribute))
			{
				// Removing and re-adding moves the attribute to the end; since the values were
				// already replaced above, this is the update case.
				AdditionalAttributes.Remove(SelectedAttribute);
				AdditionalAttributes.Add(SelectedAttribute);
			}
			else if (!PrimaryAttribute.Any())
				PrimaryAttribute.Add(SelectedAttribute); // set first ever run
			else if (PrimaryAttribute[0] != SelectedAttribute)
				AdditionalAttributes.Add(SelectedAttribute);
			// The button caption switches from Add to Update once the attribute is in a list.
			OnPropertyChanged(AddCommandNameProperty);
			EvaluateIsComplete();
		}

		private void RemovePrimaryAction(object param)
		{
			// Its values are cleared first, so the definition shows nothing ticked if it is
			// selected again.
			PrimaryAttribute[0].Values.Clear();
			PrimaryAttribute.Clear();
			_selectedPrimaryItem = null;
			EvaluateIsComplete();
		}

		private void RemoveAdditionalAction(object param)
		{
			// Only called through RemoveAdditionalCommand, whose CanExecute guarantees a selection
			// here.
			_selectedAdditionalItem.Values.Clear();
			AdditionalAttributes.Remove(_selectedAdditionalItem);
			_selectedAdditionalItem = null;
			EvaluateIsComplete();
		}

		private void AttributeValueItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == ValueItemViewModel.IsCheckedProperty)
				EvaluateIsComplete();
		}

		private void EvaluateIsComplete()
		{
			CommandManager.InvalidateRequerySuggested();
			// Complete when a primary attribute has been added or the None entry is currently
			// selected.
			IsComplete = PrimaryAttribute.Any() || SelectedAttribute?.Name == Strings.None_Bracketed;
		}

		// preload if needed: load all attributes with given AttributeDefId into Cached Collection.
		private void PreloadAttributeDef(int attributeDefId)
		{
			try
			{
				// Returns early when this definition was already preloaded or the session is not a
				// DbSession.
				if (_hsPreloadedAttributeDefs.Contains(attributeDefId) || !(_dbSession is DbSession))
					return; //only use preloader for Summation so non-Common dbsessions are excluded.

				DbSession dbSession = _dbSession as DbSession;
				if (dbSession != null)
				{
					// Fetch-joins each attribute's values for the given definition id in one
					// query; the id is an int, so interpolation cannot alter the query text.
					string preloaderQuery =
						$"FROM Attribute a inner join fetch a.AttributeValues where a.MetaId = {attributeDefId}";
					((DbFacade)dbSession.DbFacade).ListEntitiesWithQuery<System.Attribute>(preloaderQuery);
					// Recorded only after the query succeeds, so a failed preload is tried again
					// the next time the definition is selected.
					_hsPreloadedAttributeDefs.Add(attributeDefId);
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, so listing values continues without the
				// preload.
				Kernel32.DebugLog(ex.ToString());
			}
		}
	}
}
