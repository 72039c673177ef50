    /*
     * Builds the list of attribute definitions that can still be connected to one object
     * definition, and connects the one the user picks. The constructor loads every AttributeDef
     * from the database. It drops those already used by the object, by the object types under its
     * first class's subclasses, and by the object behind its first subclass link, then wraps the
     * rest in AttributeItemViewModel rows sorted by name. AddAttribute connects the selected row
     * inside a transaction and logs a metadata event. After the commit it removes the row from the
     * list and raises OnAttributeConnected so the owner can refresh.
     */
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Zentafen.Common;
    using Zentafen.Db.Common;
    using Zentafen.DbModel.Entities;
    using Zentafen.UIBase.Commands;
    using Zentafen.UIBase.Dialogs;
    using Zentafen.UIBase.Dialogs.Service;
    using Zentafen.UIComponents;
    using Zentafen.UIComponents.Dialogs;
    namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels
    {
        /// <summary>
        /// List row that pairs an attribute definition with its display text.
        /// </summary>
        public class AttributeItemViewModel 
        {
            public AttributeItemViewModel(AttributeDef attributeDef ) 
            {
                // Display text joins the definition name and the label, so name Depth with label
                // cm gives "Depth (cm)".
                Name = attributeDef.Definition.Name + " (" + attributeDef.Label + ")";   

                AttributeDef = attributeDef;
            }

            public string Name { get; }

            public AttributeDef AttributeDef { get; }
        }

        public class ConnectAttributeViewModel : BaseDialogViewModel
        {
        private readonly DbSession _dbSession;
        private readonly ObjectDef _objectDef;
        private ObservableCollection<AttributeItemViewModel> _attributeItems =new();
        /// <summary>
        /// Property name passed to OnPropertyChanged when the Attributes collection is replaced.
        /// </summary>
        public static string AttributeCollectionProperty => nameof(Attributes);
        public event EventHandler? OnAttributeConnected;

        public ConnectAttributeViewModel(DbSession dbSession, ObjectDef objectDef)   
            {
            _dbSession = dbSession;
            _objectDef = objectDef;

            // Sorted before filtering, so the rows added below keep alphabetical order.
            var attributesToConnect = _dbSession.DbFacade.ListEntitiesOfType<AttributeDef>()
                 .OrderBy(x => x.Definition.Name)
                 .ToList();

            foreach (var attributeMember in _objectDef.AttributeMembers)
            {
               
                    // Removes definitions already connected to this object; Remove takes out the
                    // first matching entry.
                    if (attributesToConnect.Contains(attributeMember.AttributeDef))
                        attributesToConnect.Remove(attributeMember.AttributeDef);
            }

            // Only the subclasses of the first class definition are checked, and the attributes of
            // their object types are excluded as well.
            if (_objectDef.ClassDefs.Count > 0) 
            {
                var subclassDef = _objectDef.ClassDefs[0].SubClassDefs;
                foreach (var classdef in subclassDef) 
                {
                    foreach (var attributeMember in classdef.ObjectDef.AttributeMembers)
                    { 
                        if (attributesToConnect.Contains(attributeMember.AttributeDef))
                            attributesToConnect.Remove(attributeMember.AttributeDef);
                    }
                }
            }
            // When this object is a subclass, the attributes of the object behind its first
            // subclass link are excluded too.
            if (_objectDef.SubClassDefs.Count > 0)
            {
                var subclassDef = _objectDef.SubClassDefs[0].Class.ObjectDef;
                foreach (var classdef in subclassDef.AttributeMembers)
                {
                    if (attributesToConnect.Contains(classdef.AttributeDef))
                        attributesToConnect.Remove(classdef.AttributeDef);
                }
            }
            var attributeDefViewModels = attributesToConnect.Select(attributeDef => new AttributeItemViewModel(attributeDef));

            foreach (var attributeViewModel in attributeDefViewModels)
            {
                _attributeItems.Add(attributeViewModel);
            }


            CancelCommand = new RelayCommand(Cancel);
            // Add is enabled only for administrator users; Cancel has no enable condition.
            AddCommand = new RelayCommand(AddAttribute, (_) => _dbSession.DbUser.UserType == ZentafenUserType.Administrator);
        }

        /// <summary>
        /// True when the object has at least one subclass link.
        /// </summary>
        public bool IsForSubClass => _objectDef.SubClassDefs.Count > 0;

        public ObservableCollection<AttributeItemViewModel> Attributes
        {
            get => _attributeItems;
            set
            {
                _attributeItems = value;
                OnPropertyChanged(AttributeCollectionProperty);
            }
        }

        public AttributeItemViewModel? SelectedItem { get; set; }

        public ICommand AddCommand { get; }
        public ICommand CancelCommand { get; }

        private void Cancel(object? obj)
        {
            DialogResult = false;
        }

        private void AddAttribute(object? obj)
        {
            // Without a selected row there is nothing to connect.
            if (SelectedItem == null)
                return;

            var attributeDef = SelectedItem.AttributeDef;

            var transaction = _dbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

            try
            {
                // The connection and its metadata event share one transaction, so both are
                // committed or rolled back together.
                _objectDef.ConnectAttributeDef(attributeDef, true);

                var definition = _objectDef.Definition;

                var eventText = string.Format(Translations.Strings._0_1_wasEditedAttribute_2_wasConnected, definition.GetTypeName(), definition.Name, attributeDef.Definition.Name);
                _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(eventText, definition, EventType.MetadataEdited);

                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.HandleDbTransactionException(ex,_dbSession);
                // The exception is rethrown after handling, so the list update and the event below
                // run only after a successful commit.
                throw;
            }

            // Removing the connected row stops it from being offered again while the dialog stays
            // open.
            Attributes.Remove(SelectedItem);

            OnAttributeConnected?.Invoke(this, EventArgs.Empty);
        }
        }
    }
