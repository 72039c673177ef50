/*
 * Builds the rows shown in an object-browser attributes tab for one object: three fixed rows, the
 * class attributes sorted by their order, a subclass row placed by a stored definition, and a
 * separate list of subclass attributes. Reload rebuilds both lists from scratch, and a subclass
 * change rebuilds only the subclass list. Each rebuild moves the commit handlers from the old rows
 * to the new ones, so value edits surface through OnValueChanged. Init must supply the two grids
 * before SelectAttribut is called, because it focuses and selects in them. DisposeAndCleanUp
 * unhooks the tab from the global options singleton and from the subclass row.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
	public class AttributeTabViewModel : ObjectBrowserTabItemViewModel, IAttributeGridCloneController
	{
		private readonly SessionBase _session;
		private readonly bool _isReadOnly;
		private IObject _currentObject;
		/// <summary>
		/// Both grids stay null until Init is called; only SelectAttribut uses them.
		/// </summary>
		private AttributeGrid _classAttribGrid;
		private AttributeGrid _subClassAttribGrid;
		private SubClassItemViewModel _subClassItemViewModel;

		/// <summary>
		/// Raised with the committed row whenever a row in either list commits a value.
		/// </summary>
		public event EventHandler<AttributeBaseItemViewModel> OnValueChanged;

		public AttributeTabViewModel(IObject currentObject, SessionBase session, bool isReadOnly) : base(Strings.Attributes)
		{
			_isReadOnly = isReadOnly;
			_session = session;

			// The options singleton keeps a reference to this tab until DisposeAndCleanUp removes
			// the handler.
			ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_PropertyChanged;

			Reload(currentObject);
		}

		public static string FontSizeProperty { get { return nameof(FontSize); } }
		public static string AttributeItemsProperty { get { return nameof(AttributeItems); } }
		public static string SubAttributeItemsProperty { get { return nameof(SubAttributeItems); } }

		public bool IsCloneEnabled { get { return false; } }
		public int FontSize { get { return ZentafenOptions.Instance.WindowTextSize; } }
		public IList<AttributeBaseItemViewModel> AttributeItems { get; private set; }
		public IList<AttributeBaseItemViewModel> SubAttributeItems { get; private set; }

		/// <summary>
		/// Old rows lose their commit handler first, so rows from a previous object no longer raise
		/// OnValueChanged after the lists are replaced.
		/// </summary>
		public void Reload(IObject currentObject)
		{
			HasContent = true;
			_currentObject = currentObject;

			if (AttributeItems != null)
			{
				foreach (var attrItem in AttributeItems)
				{
					attrItem.OnValueCommitted -= AttrItem_OnValueCommitted;
				}
			}
			if (SubAttributeItems != null)
			{
				foreach (var attrItem in SubAttributeItems)
				{
					attrItem.OnValueCommitted -= AttrItem_OnValueCommitted;
				}
			}

			AttributeItems = new List<AttributeBaseItemViewModel>();
			SubAttributeItems = new List<AttributeBaseItemViewModel>();

			// The fixed rows sit at indexes 0, 1 and 2: the id, a row built from the object
			// itself, and the class name. The subclass placement indexes below depend on this
			// order.
			AttributeItems.Add(new ObjectAttributeItemViewModel(_session, Strings.Id, currentObject.PublicId.ToString(), null));
			var objClassNameAttr = new ObjectAttributeItemViewModel(_session, currentObject, null);
			AttributeItems.Add(objClassNameAttr);
			AttributeItems.Add(new ObjectAttributeItemViewModel(_session, Strings.Class, currentObject.Class.Name, null));

			// Class attribute rows are appended after the three fixed rows.
			PopulateAttributeList(currentObject.Class.ObjectDef.AttributeMembers, AttributeItems);

			foreach (var attrItem in AttributeItems)
			{
				attrItem.OnValueCommitted += AttrItem_OnValueCommitted;
			}

			if (_subClassItemViewModel != null)
			{
				_subClassItemViewModel.OnSubClassChanged -= SubClassItemViewModel_OnSubClassChanged;
			}

			_subClassItemViewModel = new SubClassItemViewModel(_session, currentObject);
			_subClassItemViewModel.OnSubClassChanged += SubClassItemViewModel_OnSubClassChanged;

			// See where subClass-row are to be placed in attributes...
			int subClassPlacementInListIx = -1;
			var subClassLocationInList = _session.DbFacade.Get<IDefinition>(SystemDefinitions.SubClassTypeLocationId);
			if (subClassLocationInList != null)
			{
				if (subClassLocationInList.ExternalId != null)
				{
					switch ((SubClassLocation)subClassLocationInList.ExternalId)
					{
						case SubClassLocation.BeforeName:
							subClassPlacementInListIx = 1;
							break;
						case SubClassLocation.AfterClass:
							subClassPlacementInListIx = 3;
							break;
						case SubClassLocation.AfterName:
							subClassPlacementInListIx = 2;
							break;
					}
				}
			}

			// Insert subclass-row - or Add if not placed anywhere else
			if (subClassPlacementInListIx != -1)
			{
				AttributeItems.Insert(subClassPlacementInListIx, _subClassItemViewModel);
			}
			else
			{
				// With no placement, the subclass row goes after all class attribute rows. It is
				// added after the commit handlers were attached, so its changes arrive through
				// OnSubClassChanged instead.
				AttributeItems.Add(_subClassItemViewModel);
			}

			// In read-only mode only these two rows are disabled. The attribute rows are instead
			// built without tab stops in PopulateAttributeList.
			if (_isReadOnly)
			{
				objClassNameAttr.IsEnabled = false;
				_subClassItemViewModel.IsEnabled = false;
			}

			//If SubClass, do like above to get the SubClassAttribgrid
			if (currentObject.SubClass != null && currentObject.Class.SpecialRegIsActive)
			{
				PopulateAttributeList(currentObject.SubClass.ObjectDef.AttributeMembers, SubAttributeItems);
			}

			foreach (var attrItem in SubAttributeItems)
			{
				attrItem.OnValueCommitted += AttrItem_OnValueCommitted;
				attrItem.ControlAttributeChangedEvent += AttrItem_ControlAttributeChangedEvent;
			}

			// The lists are plain List instances, so bindings only see the new rows through these
			// notifications.
			OnPropertyChanged(AttributeItemsProperty);
			OnPropertyChanged(SubAttributeItemsProperty);
		}

		private void AttrItem_OnValueCommitted(object sender, AttributeBaseItemViewModel attrItem)
		{
			OnValueChanged?.Invoke(this, attrItem);
		}

		private void AttrItem_ControlAttributeChangedEvent(object sender, ControlAttributeEventArgs e)
		{
			Kernel32.DebugLog("AttrItem_ControlAttributeChangedEvent()");
		}

		/// <summary>
		/// AddAttributes appends to the given list and wires each row to the two handlers below.
		/// Read-only attributes are still shown.
		/// </summary>
		private void PopulateAttributeList(IList<IAttributeMember> attrMembers, IList<AttributeBaseItemViewModel> attributeItems)
		{
			var orderedAttributMemberList = attrMembers.OrderBy(y => y.AttributeOrder).ToList();

			AttributeUtils.AddAttributes(_session, 
				_currentObject, 
				orderedAttributMemberList, 
				attributeItems, 
				SelectionAlternativeChangedEventHandler, 
				ControlAttributeChangedEventHandler, showReadOnly: true, isNoTabStop: _isReadOnly, showTooltip: true);
		}

		private void SelectionAlternativeChangedEventHandler(object sender, EventArgs e)
		{
			// Rows from both grids are merged, so a changed selection alternative can update rows
			// in either list.
			var allAttributes = AttributeItems.Union(SubAttributeItems).ToList();
			AttributeUtils.SelectionAlternativeChangedEventHandler((AlternativeAttributeItemViewModel)sender, allAttributes);
		}

		private void ControlAttributeChangedEventHandler(object sender, ControlAttributeEventArgs e)
		{
			// A control attribute can govern rows in both lists, so both are updated.
			AttributeUtils.UpdateControlAttributes((AttributeBaseItemViewModel)sender, e.WasSetToValue, AttributeItems);
			AttributeUtils.UpdateControlAttributes((AttributeBaseItemViewModel)sender, e.WasSetToValue, SubAttributeItems);
		}

		private void IntrasisOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == ZentafenOptions.WindowTextSizeProperty)
			{
				OnPropertyChanged(FontSizeProperty);
			}
		}

		private void SubClassItemViewModel_OnSubClassChanged(object sender, EventArgs e)
		{
			// Matches the check in Reload: the subclass list is only maintained while special
			// registration is active.
			if (!_currentObject.Class.SpecialRegIsActive)
			{
				return;
			}

			// A new list replaces the old one; commit handlers are detached from the old items and
			// attached to the new ones, so edits are reported through OnValueChanged.
			foreach (var attrItem in SubAttributeItems)
			{
				attrItem.OnValueCommitted -= AttrItem_OnValueCommitted;
			}
			SubAttributeItems = new List<AttributeBaseItemViewModel>();

			if (_currentObject.SubClass != null)
			{
				PopulateAttributeList(_currentObject.SubClass.ObjectDef.AttributeMembers, SubAttributeItems);
			}

			foreach (var attrItem in SubAttributeItems)
			{
				attrItem.OnValueCommitted += AttrItem_OnValueCommitted;
				attrItem.ControlAttributeChangedEvent += AttrItem_ControlAttributeChangedEvent;
			}

			OnPropertyChanged(SubAttributeItemsProperty);
		}

		/// <summary>
		/// Called by the view once the grids exist. Without this call, SelectAttribut would
		/// dereference null grids.
		/// </summary>
		internal void Init(AttributeGrid classAttribGrid, AttributeGrid subClassAttribGrid)
		{
			_classAttribGrid = classAttribGrid;
			_subClassAttribGrid = subClassAttribGrid;
		}

		internal void SelectAttribut(int AttributeDefId)
		{
			if (AttributeDefId <= 0)
			{
				return;
			}
			// Rows without an AttributeDef, such as the fixed rows, never match. The subclass list
			// is searched only when no class row matches, so a class row wins if both lists
			// contain the id.
			var classAttribToSel = AttributeItems.FirstOrDefault(ai => ai.AttributeDef?.MetaId == AttributeDefId);
			var subClassAttribToSel = (classAttribToSel == null ? SubAttributeItems.FirstOrDefault(ai => ai.AttributeDef?.MetaId == AttributeDefId) : null);

			if (classAttribToSel != null)
			{
				_classAttribGrid.Focus();
				_classAttribGrid.SelectedItem = classAttribToSel;
			}
			else if (subClassAttribToSel != null)
			{
				_subClassAttribGrid.Focus();
				_subClassAttribGrid.SelectedItem = subClassAttribToSel;
			}
		}

		/// <summary>
		/// Releases the singleton and subclass-row subscriptions so neither keeps this tab alive
		/// after it closes.
		/// </summary>
		protected override void DisposeAndCleanUp()
		{
			base.DisposeAndCleanUp();

			_currentObject = null;
			if (_subClassItemViewModel != null)
			{
				_subClassItemViewModel.OnSubClassChanged -= SubClassItemViewModel_OnSubClassChanged;
				_subClassItemViewModel = null;
			}

			ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_PropertyChanged;
		}
	}
}
