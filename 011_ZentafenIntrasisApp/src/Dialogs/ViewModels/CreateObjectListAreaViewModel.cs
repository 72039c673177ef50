/*
 * Keeps a grid of objects of one selected class up to date. The grid shows objects created in this
 * session, plus the objects linked to one relation object through one relation rule.
 * `TrySetNewRelation`, `SelectedClass` and `AddOrUpdateObject` change the two object lists, and
 * `RepopulateListArea` rebuilds rows and columns from their union. Columns are four fixed ones,
 * then visible class attributes, then subclass attributes shared by every included object.
 * Database delete events and the "change related object" dialog both end in `RemoveListAreaRow`,
 * which drops rows and recomputes columns and the status text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    /// <summary>
    /// View model behind the list area: owns the row source, the grid selection, a one-entry
    /// context menu and the status line.
    /// </summary>
    public class CreateObjectListAreaViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised through `ScrollToObject` so a subscriber can bring the given object's row into
        /// view.
        /// </summary>
        public delegate void CallScrollIntoViewHandler(IObject obj);

        private readonly SessionBase _dbSession;

        /// <summary>
        /// Column descriptors for the fixed columns and the first included object's class
        /// attributes; replaced wholesale by `UpdateIncludedListAreaAttributes`.
        /// </summary>
        private IList<PropertyDescriptor> _attributesFromClass;

        /// <summary>
        /// Column descriptors for subclass attributes that every included object with another
        /// subclass also shows.
        /// </summary>
        private IList<PropertyDescriptor> _attributesFromSubClass;

        /// <summary>
        /// Objects passed to `AddOrUpdateObject`, matched by `ObjectId` so each appears once.
        /// </summary>
        private readonly IList<IObject> _newlyCreatedObjects;

        /// <summary>
        /// Objects linked to `RelationObject` through the current relation rule and of the selected
        /// class.
        /// </summary>
        private IList<IObject> _relatedObjects;

        private IClassDef _selectedClass;

        private readonly DbEventListener _dbEventListener;

        /// <summary>
        /// Grid source; stays null until `RepopulateListArea` first runs, hence the null-tolerant
        /// reads in `NumListAreaObjects` and `RemoveListAreaRow`.
        /// </summary>
        private DynamicDataGridSource<Row> _rows;

        public event CallScrollIntoViewHandler OnCallScrollIntoView;

        /// <summary>
        /// Property names passed to `OnPropertyChanged`; "ListRows" matches the `ListRows` property
        /// so bindings refresh.
        /// </summary>
        public static string ListRowsProperty => "ListRows";

        public static string SelectedObjectProperty => "SelectedObject";

        public static string StatusProperty => "Status";

        public CreateObjectListAreaViewModel(SessionBase dbSession)
        {
            _dbSession = dbSession;
            _newlyCreatedObjects = new List<IObject>();
            _relatedObjects = new List<IObject>();
            _attributesFromClass = new List<PropertyDescriptor>();
            _attributesFromSubClass = new List<PropertyDescriptor>();
            List<MenuItem> list = new List<MenuItem>();
            // The command can run only while a relation object is set; `TrySetNewRelation` calls
            // `InvalidateRequerySuggested` so this check is re-run when that changes.
            list.Add(new MenuItemCommand(Strings.ChangeRelatedObject, new RelayCommand(ChangeRelatedObjectAction, (object _) => RelationObject != null)));
            List<MenuItem> contextMenu = list;
            ContextMenu = contextMenu;
            SelectedRows = new ObservableRangeCollection<DynamicProxy>();
            // Unsubscribed again in `DisposeAndCleanUp`.
            SelectionEventHandler.AfterSelectionChanged += DynamicDataGrid_SelectionChanged;
            // Deleted-object events arrive in `DbEventUpdateHandler`; the listener is unregistered
            // in `DisposeAndCleanUp`.
            _dbEventListener = new DbEventListener(DbEventUpdateHandler);
        }

        public IObject SelectedObject
        {
            get
            {
                if (!SelectedRows.Any()) return null;
                // The last entry of the selection wins, e.g. selecting rows for A then B yields B.
                return ((Row)SelectedRows.Last().ProxiedObject).Object;
            }
        }

        public IClassDef SelectedClass
        {
            get
            {
                return _selectedClass;
            }
            set
            {
                // Classes are compared by `MetaId`, so a different instance of the same class
                // definition is ignored, and null to null is a no-op.
                if ((_selectedClass == null && value == null) || (_selectedClass != null && value != null && _selectedClass.MetaId == value.MetaId))
                    return;
                _selectedClass = value;
                // Each object list is expected to hold one class, so checking its first entry is
                // enough. A different class empties both object lists and the rows.
                if (_selectedClass != null && (_newlyCreatedObjects.Count != 0 && _newlyCreatedObjects[0].ClassId != _selectedClass.MetaId
                    || _relatedObjects.Count != 0 && _relatedObjects[0].ClassId != _selectedClass.MetaId))
                {
                    _newlyCreatedObjects.Clear();
                    _relatedObjects.Clear();
                    _rows.DynamicCollection.Clear();
                }
                // The status text depends on the class name and its object count, so it is
                // refreshed even when the lists were kept.
                OnPropertyChanged(StatusProperty);
            }
        }

        public RelationSelection RelationSelection { get; private set; }

        public IObject RelationObject { get; private set; }

        public RelationObjectSelectionType RelationObjectOrigin { get; private set; }

        /// <summary>
        /// Returns true only when the relation actually changed and the list area was rebuilt.
        /// Reads `_selectedClass.MetaId`, so a class must be selected before a single relation
        /// object is passed with a relation selection.
        /// </summary>
        public bool TrySetNewRelation(List<IObject> relatedObjects, RelationSelection relationSelection, RelationObjectSelectionType relationObjectOrigin)
        {
            // `RelationObjectOrigin` is stored even when the call then returns false.
            if (relatedObjects == null) return false;
            RelationObjectOrigin = relationObjectOrigin;
            // A change is detected when: a relation object appears (exactly one given); the
            // current one is cleared (count other than one); its `PublicId` differs; or, with one
            // object, the relation selection appears, disappears, or differs in `Name` or rule
            // `MetaId`. For example, `RelationObject` A plus [A] and an equal selection returns
            // false, while an empty list clears A.
            if ((RelationObject == null && relatedObjects.Count == 1) || (RelationObject != null && relatedObjects.Count != 1) || (RelationObject != null && relatedObjects.Count == 1 && relatedObjects[0].PublicId != RelationObject.PublicId) || (relatedObjects.Count == 1 && ((RelationSelection == null && relationSelection != null) || (RelationSelection != null && relationSelection == null) || (RelationSelection != null && relationSelection != null && (RelationSelection.Name != relationSelection.Name || RelationSelection.RelationRule.MetaId != relationSelection.RelationRule.MetaId)))))
            {
                RelationSelection = relationSelection;
                // Any count other than one, including zero or several, means no relation object.
                RelationObject = ((relatedObjects.Count != 1) ? null : relatedObjects[0]);
                _newlyCreatedObjects.Clear();
                _relatedObjects.Clear();
                // Both lists were just cleared, so only related objects are gathered here; newly
                // created ones are dropped on every relation change.
                if (RelationObject != null && RelationSelection != null)
                {
                    // Both directions of the relation are searched: children here, parents below,
                    // each filtered by the rule's `MetaId` and by the selected class.
                    foreach (IObjectRel objRel in RelationObject.Children.Where((IObjectRel or) => or.MetaId == RelationSelection.RelationRule.MetaId))
                    {
                        if (objRel.Child.ClassId == _selectedClass.MetaId && _newlyCreatedObjects.FirstOrDefault((IObject o) => o.ObjectId == objRel.ChildId) == null)
                        {
                            _relatedObjects.Add(objRel.Child);
                        }
                    }
                    foreach (IObjectRel objRel2 in RelationObject.Parent.Where((IObjectRel or) => or.MetaId == RelationSelection.RelationRule.MetaId))
                    {
                        if (objRel2.Parent.ClassId == _selectedClass.MetaId && _newlyCreatedObjects.FirstOrDefault((IObject o) => o.ObjectId == objRel2.ParentId) == null)
                        {
                            _relatedObjects.Add(objRel2.Parent);
                        }
                    }
                }
                // The rebuild creates a new row source and raises `Status`.
                RepopulateListArea();
                CommandManager.InvalidateRequerySuggested();
                return true;
            }
            return false;
        }

        public int FontSize => ZentafenOptions.Instance.WindowTextSize;

        public List<MenuItem> ContextMenu { get; }

        public DynamicDataGridSource<Row> ListRows
        {
            get
            {
                return _rows;
            }
            private set
            {
                if (_rows == value) return;
                _rows = value;
                OnPropertyChanged(ListRowsProperty);
            }
        }

        public ObservableRangeCollection<DynamicProxy> SelectedRows { get; }

        public bool IsInList(IObject obj)
        {
            // The count check comes first so a never-populated `_rows` is not dereferenced.
            return NumListAreaObjects != 0 && _rows.UnwrappedItems.FirstOrDefault((Row r) => r.Object.ObjectId == obj.ObjectId) != null;
        }

        public int NumListAreaObjects => _rows?.DynamicCollection?.Count ?? 0;

        /// <summary>
        /// Records the object as newly created, then either rebuilds the whole list area (when
        /// empty) or adds or refreshes just its row.
        /// </summary>
        public void AddOrUpdateObject(IObject obj)
        {
            if (_newlyCreatedObjects.FirstOrDefault((IObject o) => o.ObjectId == obj.ObjectId) == null)
            {
                _newlyCreatedObjects.Add(obj);
            }
            // An empty list area has no columns yet, so a full rebuild derives them from this
            // object.
            if (NumListAreaObjects == 0)
            {
                RepopulateListArea();
                return;
            }
            // Rows are matched by `ObjectId`, so a fresh instance of an object already shown
            // updates its row.
            Row row = _rows.UnwrappedItems.FirstOrDefault((Row r) => r.Object.ObjectId == obj.ObjectId);
            if (row == null)
            {
                row = new Row(obj);
                InsertOrUpdateRowAttributesIntoListArea(row, obj, verifyUpdates: false);
                _rows.Add(row);
                // A newly added object may have a subclass lacking some shared columns, so
                // subclass columns are re-checked after the row is in.
                UpdateIncludedListAreaSubClassAttributes(obj);
                OnPropertyChanged(StatusProperty);
            }
            else if (InsertOrUpdateRowAttributesIntoListArea(row, obj, verifyUpdates: true))
            {
                // Only a row whose name, subclass or any value changed is reset, which refreshes
                // that single grid item.
                int index = _rows.UnwrappedItems.IndexOf(row);
                _rows.DynamicCollection.ResetItem(index);
            }
        }

        public void ScrollToObject(IObject obj)
        {
            // Does nothing without a subscriber or for a null object.
            if (OnCallScrollIntoView != null && obj != null)
            {
                OnCallScrollIntoView(obj);
            }
        }

        /// <summary>
        /// Formats new-object count, class name and total; any exception is logged and yields an
        /// empty string.
        /// </summary>
        public string Status
        {
            get
            {
                try
                {
                    if (_selectedClass == null) return string.Empty;
                    // With related objects the total is their count; otherwise it is the database
                    // count for the whole class.
                    int num = ((_relatedObjects != null && _relatedObjects.Any()) ? _relatedObjects.Count : _dbSession.DbFacade.ObjectCountForClass(_selectedClass.MetaId));
                    return string.Format(Strings._0New1OfTotal2, _newlyCreatedObjects.Count, _selectedClass.Name, num);
                }
                catch (Exception value)
                {
                    Kernel32.DebugLog(value.ToString());
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the union of both the newly created and related object list.
        /// </summary>
        private IList<IObject> GetIncludedObjects()
        {
            // `Union` removes duplicates using `IObject`'s default equality, keeping newly created
            // objects first.
            return _newlyCreatedObjects.Union(_relatedObjects).ToList();
        }

        /// <summary>
        /// Fills `newRow.Values` keyed by attribute label and returns whether anything in the row
        /// changed. With `verifyUpdates` false the name and subclass checks are skipped; on a first
        /// fill the result is true because the keys are missing, and `AddOrUpdateObject` and
        /// `RepopulateListArea` ignore that result.
        /// </summary>
        private bool InsertOrUpdateRowAttributesIntoListArea(Row newRow, IObject rowObject, bool verifyUpdates)
        {
            bool flag = false;
            // `UpdateName` runs only when the shown name differs ordinally from the object's name.
            if (verifyUpdates && string.CompareOrdinal(newRow.Name, rowObject.Name) != 0)
            {
                newRow.UpdateName();
                flag = true;
            }
            // The subclass counts as changed when it was added, removed, or renamed; a change
            // re-checks which subclass columns remain shared.
            if (verifyUpdates && ((string.IsNullOrEmpty(newRow.SubClass) && rowObject.SubClass != null) || (!string.IsNullOrEmpty(newRow.SubClass) && rowObject.SubClass == null) || (rowObject.SubClass != null && string.CompareOrdinal(newRow.SubClass, rowObject.SubClass.Name) != 0)))
            {
                newRow.UpdateSubClass();
                UpdateIncludedListAreaSubClassAttributes(rowObject);
                flag = true;
            }
            // Values are gathered for class attributes plus, when present, the object's subclass
            // attributes, so the subclass columns have data.
            IEnumerable<IAttributeMember> enumerable = rowObject.Class.ObjectDef.AttributeMembers;
            if (rowObject.SubClass != null)
            {
                enumerable = enumerable.Union(rowObject.SubClass.ObjectDef.AttributeMembers);
            }
            foreach (IAttributeMember item3 in enumerable)
            {
                ZentafenDataType intrasisDataType = item3.AttributeDef.ZentafenDataType;
                // BLOB and geometry attributes and hidden members never get a value or column.
                if (ZentafenDataType.BLOB != intrasisDataType && ZentafenDataType.Geometry != intrasisDataType && item3.IsVisible)
                {
                    IAttribute attribute = rowObject.GetAttribute(item3.AttributeDef.MetaId, AttributeHandling.Active);
                    try
                    {
                        string attributeValueString = string.Empty;
                        if (attribute != null)
                        {
                            foreach (IAttributeValue attributeValue in attribute.AttributeValues)
                            {
                                // Multiple values are joined with ", ", e.g. values 3 and 5 become
                                // "3, 5".
                                attributeValueString = ((!string.IsNullOrEmpty(attributeValueString)) ? (attributeValueString + ", " + attributeValue.Value) : (attributeValueString + attributeValue.Value));
                            }
                        }
                        string label = item3.AttributeDef.Label;
                        if (!flag)
                        {
                            // Once a change has been found the remaining comparisons are skipped,
                            // but every value is still written.
                            flag = ((!newRow.Values.ContainsKey(label)) ? true : (string.CompareOrdinal(newRow.Values[label], attributeValueString) != 0));
                        }
                        newRow.Values[label] = attributeValueString;
                    }
                    catch (Exception value)
                    {
                        Kernel32.DebugLog(value.ToString());
                    }
                }
            }
            // Any label's value being added or changed makes the result true.
            return flag;
        }

        /// <summary>
        /// Removes rows for the given object ids. Either clears the relation when its object is
        /// among them, or updates both lists, the columns and the status.
        /// </summary>
        private void RemoveListAreaRow(IList<int> objectIdsToRemove)
        {
            if (objectIdsToRemove == null || objectIdsToRemove.Count == 0)
            {
                return;
            }
            bool flag = false;
            foreach (int objIdToRemove in objectIdsToRemove)
            {
                // `_rows` may be null before the first rebuild, in which case nothing is removed
                // here.
                Row row = _rows?.UnwrappedItems.FirstOrDefault((Row r) => r.Object.ObjectId == objIdToRemove);
                if (row != null)
                {
                    flag = true;
                    _rows.DynamicCollection.RemoveProxiedItem(row);
                }
            }
            // Removing the relation object itself resets the relation through an empty list, which
            // rebuilds everything, so the steps below are not needed.
            if (RelationObject != null && objectIdsToRemove.Contains(RelationObject.ObjectId))
            {
                TrySetNewRelation(new List<IObject>(), RelationSelection, RelationObjectOrigin);
                return;
            }
            // If no listed id was on screen, the lists and columns stay as they are.
            if (!flag)
            {
                return;
            }
            foreach (int oId in objectIdsToRemove)
            {
                IObject obj = _newlyCreatedObjects.FirstOrDefault((IObject o) => o.ObjectId == oId);
                if (obj != null)
                {
                    _newlyCreatedObjects.Remove(obj);
                }
            }
            // Filtered into a new list instead of removed in place.
            _relatedObjects = _relatedObjects.Where((IObject o) => !objectIdsToRemove.Contains(o.ObjectId)).ToList();
            IList<IObject> includedObjects = GetIncludedObjects();
            // Columns are recomputed from the remaining objects because the removed ones may have
            // held back shared subclass columns.
            if (includedObjects.Any())
            {
                UpdateIncludedListAreaAttributes(includedObjects);
                IEnumerable<PropertyDescriptor> descriptors = _attributesFromClass.Union(_attributesFromSubClass);
                _rows?.ResetPropertyDescriptors(descriptors);
            }
            else
            {
                // With nothing left, the grid gets no columns at all, not even the fixed ones.
                _rows?.ResetPropertyDescriptors(new List<PropertyDescriptor>());
            }
            OnPropertyChanged(StatusProperty);
        }

        /// <summary>
        /// Full rebuild: recomputes columns from the included objects, fills a row for each, and
        /// replaces `ListRows`, raising its change notification.
        /// </summary>
        private void RepopulateListArea()
        {
            IList<IObject> includedObjects = GetIncludedObjects();
            UpdateIncludedListAreaAttributes(includedObjects);
            IEnumerable<PropertyDescriptor> descriptors = _attributesFromClass.Union(_attributesFromSubClass);
            List<Row> list = new List<Row>();
            foreach (IObject item in includedObjects)
            {
                Row row = new Row(item);
                InsertOrUpdateRowAttributesIntoListArea(row, item, verifyUpdates: false);
                list.Add(row);
            }
            // Rows are grouped by subclass name; `OrderBy` keeps the original order within a
            // group.
            list = (from r in list
                    orderby r.SubClass
                    select r).ToList();
            ListRows = new DynamicDataGridSource<Row>(list, descriptors);
            OnPropertyChanged(StatusProperty);
        }

        private void ChangeRelatedObjectAction(object param)
        {
            List<IObject> objectsToChange = SelectedRows.Select((DynamicProxy r) => ((Row)r.ProxiedObject).Object).ToList();
            ChangeRelatedObjectDialogViewModel model = new ChangeRelatedObjectDialogViewModel(_dbSession, RelationSelection, RelationObject.PublicId, objectsToChange);
            // A dialog result of false or null leaves everything unchanged.
            if (!(DialogService.Instance.ShowDialog<ChangeRelatedObjectDialog>(this, model) ?? false)) return;

            // The selection is cleared before the rows go, so `SelectedObject` reports null to
            // listeners.
            SelectedRows.Clear();
            OnPropertyChanged(SelectedObjectProperty);
            // The changed objects no longer belong to this relation, so their rows are removed.
            RemoveListAreaRow(objectsToChange.Select((IObject o) => o.ObjectId).ToList());
            OnPropertyChanged(StatusProperty);
        }

        /// <summary>
        /// Recomputes the shared subclass columns for `obj` and removes from the grid those that
        /// dropped out. Descriptors newly added to the list are not inserted into the grid here.
        /// </summary>
        private void UpdateIncludedListAreaSubClassAttributes(IObject obj)
        {
            IList<IObject> includedObjects = GetIncludedObjects();
            // Snapshot of the old subclass columns, compared by `Name` after the recompute.
            List<PropertyDescriptor> descriptors = _attributesFromSubClass.ToList();
            UpdateIncludedListAreaSubClassAttributes(obj, includedObjects);
            descriptors = (from pd in descriptors
                           where _attributesFromSubClass.FirstOrDefault((PropertyDescriptor pdd) => pdd.Name == pd.Name) == null
                           select pd).ToList();
            if (descriptors.Any())
            {
                _rows.RemovePropertyDescriptorRange(descriptors);
            }
        }

        /// <summary>
        /// Updates the attributes specific for a special reg if 
        ///   a) the newObject has a subclass
        ///   b) the class def has a subclass
        ///   c) only shared attributes of the included objects are displayed
        /// </summary>
        private void UpdateIncludedListAreaSubClassAttributes(IObject newObject, IList<IObject> includedObjects)
        {
            _attributesFromSubClass.Clear();
            // No subclass columns when the object has no subclass or its class has the special
            // register inactive.
            if (newObject.SubClass == null || !newObject.Class.SpecialRegIsActive) return;
            foreach (IAttributeMember subAttributeMember in newObject.SubClass.ObjectDef.AttributeMembers.OrderBy((IAttributeMember y) => y.AttributeOrder))
            {
                IAttributeDef attributeDef = subAttributeMember.AttributeDef;
                ZentafenDataType intrasisDataType = attributeDef.ZentafenDataType;
                if (ZentafenDataType.BLOB != intrasisDataType && ZentafenDataType.Geometry != intrasisDataType && subAttributeMember.IsVisible)
                {
                    bool flag = true;
                    foreach (IObject includedObject in includedObjects)
                    {
                        // Objects sharing the new object's `SubClassId` are skipped; any other
                        // object must have a subclass that shows the same attribute.
                        if (newObject.ObjectId != includedObject.ObjectId && newObject.SubClassId != includedObject.SubClassId)
                        {
                            // An included object of another subclass with no subclass at all rules
                            // out every subclass column.
                            if (includedObject.SubClass == null)
                            {
                                flag = false;
                                break;
                            }
                            IAttributeMember attributeMember = includedObject.SubClass.ObjectDef.AttributeMembers.FirstOrDefault((IAttributeMember a) => a.AttributeDef.MetaId == attributeDef.MetaId);
                            // Example: the new object's subclass shows X and Y, another object's
                            // subclass shows only X visibly, so only an X column is kept.
                            if (attributeMember == null || !attributeMember.IsVisible)
                            {
                                flag = false;
                                break;
                            }
                        }
                    }
                    if (flag)
                    {
                        string label = attributeDef.Label;
                        // The getter reads `Values` by label, so every row must have been filled
                        // for this label before the grid reads it.
                        _attributesFromSubClass.Add(new DynamicPropertyDescriptor(label, typeof(Row), typeof(string), (object x, ZentafenDataType _) => ((Row)x).Values[label]));
                    }
                }
            }
        }

        /// <summary>
        /// Builds all column descriptors: the four fixed ones, then visible class attributes of the
        /// first included object's class in attribute order, then shared subclass attributes.
        /// </summary>
        private void UpdateIncludedListAreaAttributes(IList<IObject> includedObjects)
        {
            // New list instances replace the old ones instead of clearing them.
            _attributesFromClass = new List<PropertyDescriptor>();
            _attributesFromSubClass = new List<PropertyDescriptor>();
            _attributesFromClass.Add(new DynamicPropertyDescriptor(Strings.Id, typeof(Row), typeof(int), (object x, ZentafenDataType _) => ((Row)x).Id));
            _attributesFromClass.Add(new DynamicPropertyDescriptor(Strings.Name, typeof(Row), typeof(string), (object x, ZentafenDataType _) => ((Row)x).Name));
            _attributesFromClass.Add(new DynamicPropertyDescriptor(Strings.Class, typeof(Row), typeof(string), (object x, ZentafenDataType _) => ((Row)x).Class));
            _attributesFromClass.Add(new DynamicPropertyDescriptor(Strings.Subclass, typeof(Row), typeof(string), (object x, ZentafenDataType _) => ((Row)x).SubClass));
            // With no included objects only the four fixed columns remain and the subclass columns
            // stay empty.
            if (!includedObjects.Any()) return;
            // Only the first object's class is read, relying on both lists holding the selected
            // class alone.
            foreach (IAttributeMember item in (from y in includedObjects.First().Class.ObjectDef.AttributeMembers
                                               orderby y.AttributeOrder
                                               select y).ToList())
            {
                IAttributeDef attributeDef = item.AttributeDef;
                ZentafenDataType intrasisDataType = attributeDef.ZentafenDataType;
                if (ZentafenDataType.BLOB != intrasisDataType && ZentafenDataType.Geometry != intrasisDataType)
                {
                    IAttributeMember attributeMember = includedObjects.First().Class.ObjectDef.AttributeMembers.FirstOrDefault((IAttributeMember a) => a.AttributeDef.MetaId == attributeDef.MetaId);
                    if (attributeMember != null && attributeMember.IsVisible)
                    {
                        string label = attributeDef.Label;
                        _attributesFromClass.Add(new DynamicPropertyDescriptor(label, typeof(Row), typeof(string), (object x, ZentafenDataType _) => ((Row)x).Values[label]));
                    }
                }
            }
            // The first included object is the reference for which subclass columns are shared.
            UpdateIncludedListAreaSubClassAttributes(includedObjects.First(), includedObjects);
        }

        /// <summary>
        /// Accesses listener queue initialized by DbEventListener
        /// </summary>
        private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
        {
            // Events are ignored once the session is closed or has no database facade.
            if (_dbSession == null || _dbSession.SessionState == SessionState.Closed || _dbSession.DbFacade == null) return;
            // Deleted objects are taken from the listener's queue; an empty result ends the
            // handler.
            IList<IDeletedObject> deletedObjects = _dbEventListener.GetDeletedObjectsFromQueue();
            if (!deletedObjects.Any()) return;
            RemoveListAreaRow(deletedObjects.Select((IDeletedObject d) => d.ObjectId).ToList());
        }

        private void DynamicDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An emptied selection does not notify here; `ChangeRelatedObjectAction` raises that
            // change itself.
            if (SelectedRows.Count == 0) return;
            OnPropertyChanged(SelectedObjectProperty);
        }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            // Detaches both event sources so the disposed view model no longer reacts to selection
            // or database changes.
            SelectionEventHandler.AfterSelectionChanged -= DynamicDataGrid_SelectionChanged;
            _dbEventListener.Unregister();
        }
    }
}
