/*
 * A dialog view model for choosing a class that is linked to the import-file class, one of its
 * visible relation rules, and the objects of that class to relate. The constructor collects the
 * candidate classes, copies the existing import relations into a private working dictionary and
 * preselects a class. Setting the class rebuilds Relations and picks a relation. Setting the
 * relation lists the class's objects and checks those already stored. Checkbox changes edit only
 * the working copy, which OK writes back to ImportData and Cancel discards.
 */
using Zentafen.Db.Common.DAO;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
	using Db = Zentafen.Db.Common;
	public class CreateImportFileRelationViewModel : BaseDialogViewModel
	{
		#region Contructors

		public CreateImportFileRelationViewModel(Db.SessionBase dbSession, ImportData importData)
		{
			this._dbSession = dbSession;
			this._importData = importData;

			this.RelationObjects = new ObservableCollection<RelationObjectItem>();
			this.Relations = new ObservableCollection<RelationSelectionItem>();

			// Meta id of the import-file class, compared with each rule's ParentId or ChildId to
			// find classes that can relate to an import file in either direction.
			long importFileClassMetaId = this._dbSession.DbFacade.SysDefs.GetMetaId(Db.SystemDefinitions.ClassImportFileMetaId);
			this.RelationClasses = new List<ClassSelectionItem>();
			// Classes are sorted by name, so RelationClasses appears alphabetically. The flag and
			// the breaks add a class at most once, even when it relates to the import file from
			// both sides.
			foreach (Db.IClassDef classDef in this._dbSession.DbFacade.LoadClassDefs().OrderBy(cd => cd.Name).ToList())
			{
				bool relationClassFound = false;
				foreach (Db.IRelationRule relationRule in classDef.RelationRulesByChild)
				{
					if (relationRule.IsVisible && relationRule.ParentId == importFileClassMetaId)
					{
						this.RelationClasses.Add(new ClassSelectionItem(classDef));
						relationClassFound = true;
						break;
					}
				}
				if (!relationClassFound)
				{
					foreach (Db.IRelationRule relationRule in classDef.RelationRulesByParent)
					{
						if (relationRule.IsVisible && relationRule.ChildId == importFileClassMetaId)
						{
							this.RelationClasses.Add(new ClassSelectionItem(classDef));
							break;
						}
					}
				}
			}

			// Each list is copied, so checking or unchecking objects before Cancel leaves
			// ImportData.ImportFileRelations unchanged.
			this._internalRelationCopy = new Dictionary<RelationSelection, IList<Db.IObject>>();
			foreach (KeyValuePair<RelationSelection, IList<Db.IObject>> kvp in this._importData.ImportFileRelations)
			{
				List<Db.IObject> list = kvp.Value.ToList();
				this._internalRelationCopy[kvp.Key] = list; // copy list to avoid accidental modifications
			}

			// If any stored relation has objects, the class of the first object in the first
			// non-empty list is selected. If that class is not among RelationClasses,
			// FirstOrDefault yields null and Relations stays empty.
			if (this._internalRelationCopy.Any(r => r.Value.Any()))
			{
				// choose a class that already has relation data
				Db.IClassDef classDef = this._internalRelationCopy.First(r => r.Value.Any()).Value[0].Class;
				this.SelectedRelationClass = this.RelationClasses.FirstOrDefault(rc => rc.ClassDef.MetaId == classDef.MetaId);
			}
			else if (this.RelationClasses.Any())
			{
				// after loading, if we don't have a class then choose the first one
				this.SelectedRelationClass = this.RelationClasses[0];
			}

			// OK is enabled only while at least one relation class exists.
			this.OkCommand = new RelayCommand(OkAction, param => RelationClasses.Any());
			this.CancelCommand = new RelayCommand(CancelAction);
		}

		#endregion

		#region Properties

		public ICommand OkCommand { get; }
		public ICommand CancelCommand { get; }

		public IList<ClassSelectionItem> RelationClasses { get; }

		public static string SelectedRelationClassProperty
		{
			get { return "SelectedRelationClass"; }
		}

		private ClassSelectionItem _selectedRelationClass;
		public ClassSelectionItem SelectedRelationClass
		{
			get { return this._selectedRelationClass; }
			set
			{
				// Reference equality guard: reassigning the same item does not reload relations or
				// objects.
				if (this._selectedRelationClass == value) return;

				this._selectedRelationClass = value;

				this.Relations.Clear();
				this.RelationObjects.Clear();
				// Clears the old relation so the selection below starts from null. RelationObjects
				// is already cleared above, because setting null on an already-null selection
				// returns early.
				this.SelectedRelation = null;

				long importFileClassMetaId = this._dbSession.DbFacade.SysDefs.GetMetaId(Db.SystemDefinitions.ClassImportFileMetaId);
				if (this._selectedRelationClass != null)
				{
					// For each relation definition, at most one child-side rule and one
					// parent-side rule are added. A definition that links both ways therefore
					// gives two items with opposite flags, in the order ListEntitiesOfIType
					// returns them.
					foreach (Db.IRelationDef relationDef in this._dbSession.DbFacade.ListEntitiesOfIType<Db.IRelationDef>())
					{
						// find relation from selected class to import file
						foreach (Db.IRelationRule relationRule in this._selectedRelationClass.ClassDef.RelationRulesByChild)
						{
							if (relationRule.IsVisible && relationRule.RelationDef == relationDef &&
								relationRule.ParentId == importFileClassMetaId)
							{
								this.Relations.Add(new RelationSelectionItem(relationRule, false)); // child -> IMPORT_FILE
								break;
							}
						}

						// find relation from import file to selected class
						foreach (Db.IRelationRule relationRule in this._selectedRelationClass.ClassDef.RelationRulesByParent)
						{
							if (relationRule.IsVisible && relationRule.RelationDef == relationDef &&
								relationRule.ChildId == importFileClassMetaId)
							{
								this.Relations.Add(new RelationSelectionItem(relationRule, true)); // IMPORT_FILE -> child
								break;
							}
						}
					}

					// Matches against the rule of whichever entry the dictionary enumerates first,
					// not necessarily one belonging to the selected class.
					if (this._internalRelationCopy.Any())
					{
						// first try to re-select relation that already has objects from a previous wizard invocation
						this.SelectedRelation = this.Relations.FirstOrDefault(rs =>
							rs.RelationRule == this._internalRelationCopy.First().Key.RelationRule
						);
					}

					if (this.SelectedRelation == null && this.Relations.Any())
					{
						// otherwise select the first available relation
						this.SelectedRelation = this.Relations[0];
					}
				}

				base.OnPropertyChanged(SelectedRelationClassProperty);
				// HasRelations is raised because Relations was rebuilt. HasClasses needs no
				// notification since RelationClasses is filled only in the constructor.
				base.OnPropertyChanged(HasRelationsProperty);
			}
		}

		public bool HasClasses { get { return this.RelationClasses.Any(); } }

		public static string HasRelationsProperty
		{
			get { return "HasRelations"; }
		}

		public bool HasRelations { get { return this.Relations.Any(); } }

		public ObservableCollection<RelationSelectionItem> Relations { get; }

		public static string SelectedRelationProperty
		{
			get { return "SelectedRelation"; }
		}

		private RelationSelectionItem _selectedRelation;
		public RelationSelectionItem SelectedRelation
		{
			get { return this._selectedRelation; }
			set
			{
				if (this._selectedRelation == value) return;
				this._selectedRelation = value;
				base.OnPropertyChanged(SelectedRelationProperty);

				if (this._selectedRelation != null)
				{
					this.RelationObjects.Clear();

					// list objects of matching type (this is not relationship-constrained here, i.e. not just objects that already have a relation but possibly by default lists all objects); this is because the relation may not be preset
					foreach (Db.IObject item in this._dbSession.DbFacade.ListObjectsByClass(this._selectedRelationClass.ClassDef.MetaId))
					{
						RelationObjectItem objectItem = new RelationObjectItem(item);
						this.RelationObjects.Add(objectItem);
						// The handler is attached before IsChecked is set below, so pre-checking
						// fires it. Its Contains guard keeps the object from being added twice.
						objectItem.PropertyChanged += ObjectItem_PropertyChanged;

						// check if the selected relation has a concrete item that matches the object
						KeyValuePair<RelationSelection, IList<Db.IObject>> relationData = this._internalRelationCopy.FirstOrDefault(kvp => kvp.Key.RelationRule == this._selectedRelation.RelationRule);
						if (relationData.Value != null && relationData.Value.Contains(item))
						{
							objectItem.IsChecked = true;
						}
					}
				}
				else
				{
					// no relation is selected
					this.RelationObjects.Clear();
				}
			}
		}

		/// <summary>
		/// Every property change is treated as a possible check-state change. A checked object is
		/// added to the list for the selected rule, creating that entry on first use, and an
		/// unchecked one is removed from it.
		/// </summary>
		private void ObjectItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RelationObjectItem obj = sender as RelationObjectItem;
			if (obj != null && obj.IsChecked)
			{
				IList<Db.IObject> objectList;
				KeyValuePair<RelationSelection, IList<Db.IObject>> key = this._internalRelationCopy.FirstOrDefault(kvp => kvp.Key.RelationRule == this._selectedRelation.RelationRule);
				if (key.Key == null || key.Value == null)
				{
					// add list
					RelationSelection newSelection = new RelationSelection(this._selectedRelation.RelationRule, this._selectedRelation.Name, this._selectedRelation.ParentSide ? RelationDirection.childType : RelationDirection.parentType);
					objectList = new List<Db.IObject>();
					this._internalRelationCopy[newSelection] = objectList;
				}
				else
				{
					objectList = key.Value;
				}

				if (!objectList.Contains(obj.Object))
				{
					objectList.Add(obj.Object);
				}
			}

			if (obj != null && !obj.IsChecked)
			{
				// remove object from selection
				this._internalRelationCopy.FirstOrDefault(kvp => kvp.Key.RelationRule == this._selectedRelation.RelationRule).Value.Remove(obj.Object);
			}
		}

		public ObservableCollection<RelationObjectItem> RelationObjects { get; }

		#endregion

		#region Commands

		/// <summary>
		/// Replaces ImportFileRelations entirely with fresh list copies, so the working copy and
		/// the imported data share no lists. Entries whose lists were emptied by unchecking are
		/// written back as empty lists.
		/// </summary>
		private void OkAction(object param)
		{
			this._importData.ImportFileRelations.Clear();
			// copy internal to original
			foreach (KeyValuePair<RelationSelection, IList<Db.IObject>> kvp in this._internalRelationCopy)
			{
				List<Db.IObject> list = kvp.Value.ToList();
				this._importData.ImportFileRelations[kvp.Key] = list;
			}

			base.DialogResult = true;
		}

		private void CancelAction(object param)
		{
			base.DialogResult = false;
		}

		#endregion

		#region Private data

		private readonly Db.SessionBase _dbSession; // read-only
		private readonly ImportData _importData; // read-only
		/// <summary>
		/// Working copy keyed by RelationSelection, but every lookup here goes by the key's
		/// RelationRule.
		/// </summary>
		private readonly IDictionary<RelationSelection, IList<Db.IObject>> _internalRelationCopy;

		#endregion

	}
}
