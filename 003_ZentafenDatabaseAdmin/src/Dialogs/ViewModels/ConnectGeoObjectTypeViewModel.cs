    /*
     * Lists the geographic object definitions not yet connected to an object definition, and
     * connects the chosen one. The constructor loads all GeoObjectDef entities, sorts them by
     * name, and skips those already in the object's GeoObjectDefs. It wraps each remaining one in
     * a GeoObjectDefViewModel for display. If none remain, it tells the user and sets the dialog
     * result to false; otherwise the first entry is preselected. OkAction connects the selection
     * and records a metadata event in one transaction, and closes with true only after the commit.
     */
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Zentafen.Common;
    using Zentafen.Db.Common;
    using Zentafen.DbModel.Entities;
    using Zentafen.UIBase.Commands;
    using Zentafen.UIBase.Dialogs;
    using Zentafen.UIBase.Dialogs.Service;
    using Zentafen.UIComponents;
    namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels
    {
        /// <summary>
        /// Display row holding a geo object definition and its name.
        /// </summary>
        internal class GeoObjectDefViewModel
        {
            public GeoObjectDefViewModel(GeoObjectDef geoObjectDef)
            {
                GeoObjectDef = geoObjectDef;
                Name = geoObjectDef.Definition.Name;
            }

            public string Name { get; }

            public GeoObjectDef GeoObjectDef { get; }
        }
    }
    namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels
    {
        internal class ConnectGeoObjectTypeViewModel : BaseDialogViewModel
        {
        private readonly DbSession _dbSession;
        private readonly ObjectDef _objectDef;

            public ConnectGeoObjectTypeViewModel(DbSession dbSession, ObjectDef objectDef)
        {
            _dbSession = dbSession;
            _objectDef = objectDef;

            var geoObjectDefsInUse = objectDef.GeoObjectDefs;

            GeoObjectDefs = new ObservableCollection<GeoObjectDefViewModel>();

            var allGeoObjectDefs = _dbSession.DbFacade.ListEntitiesOfType<GeoObjectDef>();

            // Orders all definitions by name; entries already in use are filtered out in the loop
            // below.
            var unusedGeoObjectDefs = allGeoObjectDefs.OrderBy(gd => gd.Definition.Name);

            foreach (var geoObjectDef in unusedGeoObjectDefs)
            {
                if (!geoObjectDefsInUse.Contains(geoObjectDef))
                    GeoObjectDefs.Add(new GeoObjectDefViewModel(geoObjectDef));
            }

            // Nothing is left to connect, so the user is informed and the dialog result is set to
            // false.
            if (!GeoObjectDefs.Any())
            {
                DialogService.Instance.ShowMessageBox(this, Translations.Strings.AllGeoObjectTypesAreAlreadyConnected, Translations.Strings.Intrasis, MessageBoxButton.OK,
                    MessageBoxImage.Information);
                DialogResult = false;
            }    

            // Preselects the first entry, or null when the list is empty.
            SelectedGeoObjectDef = GeoObjectDefs.FirstOrDefault();

            OkCommand = new RelayCommand(OkAction);
            CancelCommand = new RelayCommand(_ => DialogResult = false);
        }

            public IList<GeoObjectDefViewModel> GeoObjectDefs { get; }


        public GeoObjectDefViewModel? SelectedGeoObjectDef { get; set; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        private void OkAction(object? param)
        {
            var transaction = _dbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

            try
            {
                // Relies on a selection being set; the constructor preselects the first entry.
                _dbSession.DbFacade.MetaDAO.ConnectGeoObjectDef(_objectDef, SelectedGeoObjectDef!.GeoObjectDef);

                var definition = _objectDef.Definition;

                var eventText = string.Format(Translations.Strings._0_1_wasEditedGeoObject_2_wasConnected, definition.GetTypeName(), definition.Name, SelectedGeoObjectDef.GeoObjectDef.Definition.Name);
                _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(eventText, definition, EventType.MetadataEdited);                

                // The commit covers both the connection and the event record; on failure both are
                // rolled back and the exception is rethrown.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.HandleDbTransactionException(ex,_dbSession);
                throw;
            }

            // Reached only after a successful commit, closing the dialog as confirmed.
            DialogResult = true;
        }     
        }
    }
