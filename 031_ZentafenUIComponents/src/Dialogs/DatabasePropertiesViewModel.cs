/*
 * Loads a database's site and system settings into bindable properties for a properties dialog and
 * writes edited values back. The constructor wires the OK and Cancel commands, fixes IsReadOnly
 * from the user's admin flag and calls SetProperties. SetProperties reads the creation time, the
 * connection details, the site name, the coordinate and height system lists and the system
 * object's offsets, ID limits, extents and RMS limits. OkCommand runs Save, which writes those
 * attributes in one transaction and, once it commits, renames and resaves the session's IdfFile. A
 * failure in loading or saving is logged or handled, then rethrown.
 */
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using System;
using System.Windows.Input;
using System.Linq;
using Zentafen.Translations;
using Zentafen.SystemUtils;
using System.Data;

namespace Zentafen.UIComponents.Dialogs
{
    /// <summary>
    /// Each instance reads its data at construction, so it reflects the database state at the
    /// moment the dialog was created.
    /// </summary>
    public class DatabasePropertiesViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Session shared by loading and saving; it supplies DbFacade, the current DbUser and the
        /// IdfFile that Save rewrites.
        /// </summary>
        private readonly IDbSession _dbSession;
        private SpatialSystem _selectedCoordinateSystem;
        private HeightSystem _selectedHeightSystem;

        /// <summary>
        /// Names passed to OnPropertyChanged by the two combobox selection setters, so bindings
        /// refresh when a selection is assigned in code.
        /// </summary>
        public static string SelectedCoordinateSystemProperty => "SelectedCoordinateSystem";
        public static string SelectedHeightSystemProperty => "SelectedHeightSystem";

        public DatabasePropertiesViewModel(IDbSession dbSession)
        {
            _dbSession = dbSession;

            CancelCommand = new RelayCommand(p =>
            {
                DialogResult = false;
            });

            OkCommand = new RelayCommand(OkAction);

            // Evaluated once here, so a change to the user's admin flag after construction is not
            // reflected.
            IsReadOnly = !dbSession.DbUser.IsAdmin;
            // Must run after the commands are created; if it throws, the exception escapes the
            // constructor and no view model is returned.
            SetProperties();
        }
        private void SetProperties()
        {
            try
            {
                // The creation date is taken from the time of the event with id 1, formatted as a
                // short date-time string.
                CreationDate = _dbSession.DbFacade.Get<IEvent>(1).Time.GetShortDateTimeString();
                Server = _dbSession.IdfFile.Server;
                Path = _dbSession.IdfFile.DatabasePath;
                IObject siteObject = _dbSession.DbFacade.GetSiteObject();
                Name = siteObject.Name;
                // SiteId is read for display only; Save never writes it back.
                SiteId = siteObject.GetStringAttributeValue(SystemDefinitions.AttributeSiteIdMetaId, false, false);

                IObject systemObject = _dbSession.DbFacade.GetSystemObject();

                var tempCoordinateSystems = _dbSession.DbFacade.ListSpatialSystems();
                // Adds a "no selection" entry under key 0 to each list, so there is always
                // something to select when the stored id is missing or unknown.
                tempCoordinateSystems.Add(0, new SpatialSystem(0, Strings.NoSelection));
                // Coordinate systems are sorted by Name, while height systems below are sorted by
                // DisplayText.
                CoordinateSystems = tempCoordinateSystems.Values.OrderBy(ss => ss.Name);

                var tempHeightSystems = _dbSession.DbFacade.ListHeightSystems();
                tempHeightSystems.Add(0, new HeightSystem(0, Strings.NoSelection));
                HeightSystems = tempHeightSystems.Values.OrderBy(hs => hs.DisplayText);

                // The stored id is nullable. Example: csId 3 that is in the list selects that
                // system, while a null or unknown id such as 99 falls back to entry 0.
                var csId = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true);
                if (csId != null && tempCoordinateSystems.ContainsKey(csId.Value))
                {
                    SelectedCoordinateSystem = tempCoordinateSystems[csId.Value];
                }
                else
                {
                    SelectedCoordinateSystem = tempCoordinateSystems[0];
                }

                var hsId = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeHeightSystemMetaId, true);
                if (hsId != null && tempHeightSystems.ContainsKey(hsId.Value))
                {
                    SelectedHeightSystem = tempHeightSystems[hsId.Value];
                }
                else
                {
                    SelectedHeightSystem = tempHeightSystems[0];
                }

                // These attributes are read as required; if one comes back null, .Value throws,
                // and the catch below logs and rethrows it.
                XShift = systemObject.GetDecimalAttributeValue(SystemDefinitions.AttributeOffsetXMetaId, false).Value;
                YShift = systemObject.GetDecimalAttributeValue(SystemDefinitions.AttributeOffsetYMetaId, false).Value;
                LowIdLimit = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeReservedMeasureIdMetaId, false).Value;
                HighIdLimit = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeReservedIdMetaId, false).Value;

                // Extents are kept as strings and written back through
                // SetAttributeValueFromString, so no numeric parsing happens here.
                XExtentMax = systemObject.GetStringAttributeValue(SystemDefinitions.AttributeMaxXMetaId, true, false);
                XExtentMin = systemObject.GetStringAttributeValue(SystemDefinitions.AttributeMinXMetaId, true, false);
                YExtentMax = systemObject.GetStringAttributeValue(SystemDefinitions.AttributeMaxYMetaId, true, false);
                YExtentMin = systemObject.GetStringAttributeValue(SystemDefinitions.AttributeMinYMetaId, true, false);
                RMSErrorLimit = systemObject.GetDecimalAttributeValue(SystemDefinitions.AttributeHighestRMSMetaId, false).Value;
                InvalidRMSErrorLimit = systemObject.GetDecimalAttributeValue(SystemDefinitions.AttributeInvalidRMSMetaId, false).Value;
            }
            catch (Exception E)
            {
                // Logs the full exception text before rethrowing, so the caller still sees the
                // original failure.
                Kernel32.DebugLog(E.ToString());
                throw;
            }
        }

        /// <summary>
        /// DialogResult is set only after Save returns; if Save throws, the result stays unset.
        /// </summary>
        private void OkAction(object param)
        {
            Save();
            DialogResult = true;
        }

        /// <summary>
        /// Read-only flag for the view, derived from the user's admin status at construction.
        /// </summary>
        public bool IsReadOnly { get; }
        public string CreationDate { get; private set; }
        public string Server { get; private set; }
        public string Path { get; private set; }
        /// <summary>
        /// The only public property among the general details with a public setter; Save writes it
        /// to both the site object and the IdfFile.
        /// </summary>
        public string Name { get; set; }
        public string SiteId { get; private set; }


        // System object properties
        public double XShift { get; set; }
        public int LowIdLimit { get; set; }
        public int HighIdLimit { get; set; }
        public double YShift { get; set; }
        public string XExtentMax { get; set; }
        public string XExtentMin { get; set; }
        public string YExtentMax { get; set; }
        public string YExtentMin { get; set; }
        public double RMSErrorLimit { get; set; }
        public double InvalidRMSErrorLimit { get; set; }

        // Combobox properties
        public System.Collections.Generic.IEnumerable<SpatialSystem> CoordinateSystems { get; private set; }
        /// <summary>
        /// The setter always raises a change notification, even when the same value is assigned
        /// again.
        /// </summary>
        public SpatialSystem SelectedCoordinateSystem
        {
            get => _selectedCoordinateSystem;
            set
            {
                _selectedCoordinateSystem = value;
                OnPropertyChanged(SelectedCoordinateSystemProperty);
            }
        }

        public System.Collections.Generic.IEnumerable<HeightSystem> HeightSystems { get; private set; }
        public HeightSystem SelectedHeightSystem
        {
            get => _selectedHeightSystem;
            set
            {
                _selectedHeightSystem = value;
                OnPropertyChanged(SelectedHeightSystemProperty);
            }
        }

        /// <summary>
        /// Only a private setter exists, so it keeps its default value unless a setter inside this
        /// class assigns it.
        /// </summary>
        public double DropDownWidth { get; private set; }

        // Commands
        public ICommand CancelCommand { get; }
        public ICommand OkCommand { get; }

        /// <summary>
        /// Public, so it can also be called without the OK command; it writes the current property
        /// values whether or not they were edited.
        /// </summary>
        public void Save()
        {
            // All attribute writes share this transaction, so a failure part-way leaves none of
            // them committed.
            Zentafen.Db.Common.IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                IObject systemObject = _dbSession.DbFacade.GetSystemObject();

                IObject site = _dbSession.DbFacade.GetSiteObject();
                // The site name is assigned on the object here; the same Name is copied to the
                // IdfFile only after the commit.
                site.Name = Name;

                // Savesystem details
                IDataDAO dataDAO = _dbSession.DbFacade.DataDAO;
                // The offsets, ID limits and RMS limits are written with AttributeHandling.UPDATE,
                // unlike the two system ids further down.
                dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeOffsetXMetaId, XShift, AttributeHandling.UPDATE);
                dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeOffsetYMetaId, YShift, AttributeHandling.UPDATE);
                dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeReservedMeasureIdMetaId, LowIdLimit, AttributeHandling.UPDATE);
                dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeReservedIdMetaId, HighIdLimit, AttributeHandling.UPDATE);

                dataDAO.SetAttributeValueFromString(systemObject, SystemDefinitions.AttributeMaxXMetaId, XExtentMax, true);
                dataDAO.SetAttributeValueFromString(systemObject, SystemDefinitions.AttributeMinXMetaId, XExtentMin, true);
                dataDAO.SetAttributeValueFromString(systemObject, SystemDefinitions.AttributeMaxYMetaId, YExtentMax, true);
                dataDAO.SetAttributeValueFromString(systemObject, SystemDefinitions.AttributeMinYMetaId, YExtentMin, true);

                dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeHighestRMSMetaId, RMSErrorLimit, AttributeHandling.UPDATE);
                dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeInvalidRMSMetaId, InvalidRMSErrorLimit, AttributeHandling.UPDATE);

                // A null selection skips the write; the "no selection" entry is a real object and
                // is written like any other system.
                if (SelectedCoordinateSystem != null)
                {
                    dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeCoordinateSystemMetaId, SelectedCoordinateSystem.Srid, AttributeHandling.INSERT_UPDATE_FORCED);
                }
                if (SelectedHeightSystem != null)
                {
                    dataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeHeightSystemMetaId, SelectedHeightSystem.Srid, AttributeHandling.INSERT_UPDATE_FORCED);
                }
                transaction.Commit();

                // These file updates run only after the database commit succeeds.
                _dbSession.IdfFile.Name = Name;
                _dbSession.IdfFile.Save(_dbSession.IdfFile.SitePath);
                Zentafen.Common.RememberedDatabases.AddAndSave(_dbSession.IdfFile);
            }
            catch (Exception E)
            {
                transaction.Rollback();
                // Rolls back, then passes the exception to the shared transaction handler before
                // rethrowing it to the caller.
                this.HandleDbTransactionException(E, _dbSession);
                throw;
            }
        }
    }
}
