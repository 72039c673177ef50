/*
 * Drives a dialog for creating a grid. The user picks a class, an optional subclass and a grid
 * size, and may limit the grid to a selected geo object. Choosing a class rebuilds two lists: the
 * subclasses, headed by a none entry and holding only subclasses with a measurement attribute, and
 * the grid sizes, taken from the Square geo object's symbol definitions in size order. A class
 * without a Square geo object is reset to null. The coordinate unit abbreviation is read from the
 * system object and kept statically for the size labels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MapWinGIS;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class SetGridPropertiesDialogViewModel : BaseDialogViewModel
    {
        public SetGridPropertiesDialogViewModel(IDbSession dbSession, IList<IClassDef> classes, IGeoObject selectedGeoObject)
        {
            // Assigned first because ReduceGridAreaToObjectEnabled, checked below, reads it.
            SelectedGeoObject = selectedGeoObject;
            Classes = classes;

            // Runs the SelectedClass setter, which fills SubClasses and GridSizes. With an empty
            // class list this leaves only the none entry and no sizes.
            SelectedClass = Classes.FirstOrDefault();

            ComboBoxSubClassesIsFocused = true;
            // Area reduction defaults to on whenever a geo object was passed in.
            if (ReduceGridAreaToObjectEnabled) ReduceGridAreaToObject = true;

            var sysObj = dbSession.DbFacade.GetSystemObject();
            // The coordinate system code comes from an attribute of the system object. With no
            // system object or no attribute, the unit is not looked up.
            int? coordType = sysObj?.GetIntAttributeValue(Zentafen.Db.Common.SystemDefinitions.AttributeCoordinateSystemMetaId, true);
            if (coordType != null)
            {
                var sr = MapUtils.GetSpatialReference(coordType.Value);
                var unit = sr.GetMapUnit();
                if (unit != null)
                    CoordUnitAbbreviation = unit.Value.UnitToString();
            }

            // CanExecute depends on both selections. SelectedGridSize is not preset in this
            // constructor, so the user must pick a size.
            OkCommand = new RelayCommand(OkAction, _ => SelectedClass != null && SelectedGridSize != null);
            CancelCommand = new RelayCommand(_ => DialogResult = false);
        }

        public static string SelectedClassProperty => nameof(SelectedClass);
        public static string SubClassesProperty => nameof(SubClasses);
        public static string SelectedSubClassProperty => nameof(SelectedSubClass);
        public static string GridSizesProperty => nameof(GridSizes);
        public static string SelectedGridSizeProperty => nameof(SelectedGridSize);
        public static string ComboBoxClassesIsFocusedProperty => nameof(ComboBoxClassesIsFocused);
        public static string ComboBoxSubClassesIsFocusedProperty => nameof(ComboBoxSubClassesIsFocused);
        public static string ComboBoxGridSizesIsFocusedProperty => nameof(ComboBoxGridSizesIsFocused);
        public static string GridSizeProperty => nameof(GridSize);
        public static string ReduceGridAreaToObjectProperty => nameof(ReduceGridAreaToObject);

        public IList<IClassDef> Classes { get; }

        private IClassDef _selectedClass;
        public IClassDef SelectedClass
        {
            get => _selectedClass;
            set
            {
                _selectedClass = value;
                OnPropertyChanged(SelectedClassProperty);

                var gridSizeSymbols = new List<GridSizeSymbol>();
                var subCLassDefs = new List<SubClassViewModel>();
                
                // The null-backed entry shows the none text and always comes first, which makes it
                // the default selection below.
                subCLassDefs.Add(new SubClassViewModel(null));

                if (SelectedClass != null)
                {
                    // Grid sizes come from the first Square-type geo object definition of the
                    // class.
                    var geoObjectDef = SelectedClass.ObjectDef.GeoObjectDefs.FirstOrDefault(god => god.GeoObjectType == GeoObjectType.Square);
                    if (geoObjectDef == null)
                    {
                        Kernel32.DebugLog("GeoObject type Square is not connected to class {0}", SelectedClass.Name);
                        // Re-enters this setter with null, which publishes a list holding only the
                        // none entry and an empty size list. The return then skips the rest of the
                        // outer call.
                        SelectedClass = null;
                        return;
                    }  

                    // Smallest symbol size comes first; for example, sizes 5, 1 and 2 are listed
                    // as 1, 2 and 5.
                    gridSizeSymbols.AddRange(geoObjectDef.SymbolDefs.OrderBy(sd => sd.SymbolSize).Select(symbolDef => new GridSizeSymbol(symbolDef)));
                    // Only subclasses with at least one measurement-typed attribute are offered.
                    foreach (var subClassDef in SelectedClass.SubClassDefs.Where(scd => scd.ObjectDef.AttributeMembers.Any(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.IDT_MEASUREMENT)))
                    {
                        var subClassViewModel = new SubClassViewModel(subClassDef);

                        subCLassDefs.Add(subClassViewModel);
                    }
                    
                }

                SubClasses = subCLassDefs;
                // Matches by name. Because the none entry is first, FirstOrDefault returns it even
                // if a subclass has the same name.
                SelectedSubClass = SubClasses.FirstOrDefault(scd => scd.Name == Strings.None_Bracketed);
                // SelectedGridSize is left as it was.
                GridSizes = gridSizeSymbols;
            }
        }

        private IList<SubClassViewModel> _subClasses;
        public IList<SubClassViewModel> SubClasses
        {
            get => _subClasses;
            set
            {
                _subClasses = value;
                OnPropertyChanged(SubClassesProperty);
            }
        }

        private SubClassViewModel _selectedSubClass;

        public SubClassViewModel SelectedSubClass
        {
            get => _selectedSubClass;
            set
            {
                _selectedSubClass = value;
                OnPropertyChanged(SelectedSubClassProperty);
            }
        }

        private IList<GridSizeSymbol> _gridSizes;
        public IList<GridSizeSymbol> GridSizes
        {
            get => _gridSizes;
            set
            {
                _gridSizes = value;
                OnPropertyChanged(GridSizesProperty);
            }
        }

        private GridSizeSymbol _selectedGridSize;
        public GridSizeSymbol SelectedGridSize
        {
            get => _selectedGridSize;
            set
            {
                _selectedGridSize = value;
                OnPropertyChanged(SelectedGridSizeProperty);
                // Logs only when a size is selected; GridSize reads the selected symbol's size.
                if (SelectedGridSize != null)
                    Kernel32.DebugLog("GridSize: {0}", GridSize);
            }
        }

        private bool _comboBoxClassesIsFocused;
        public bool ComboBoxClassesIsFocused
        {
            get => _comboBoxClassesIsFocused;
            set
            {
                _comboBoxClassesIsFocused = value;
                OnPropertyChanged(ComboBoxClassesIsFocusedProperty);
            }
        }

        private bool _comboBoxSubClassesIsFocused;
        public bool ComboBoxSubClassesIsFocused
        {
            get => _comboBoxSubClassesIsFocused;
            set
            {
                _comboBoxSubClassesIsFocused = value;
                OnPropertyChanged(ComboBoxSubClassesIsFocusedProperty);
            }
        }

        private bool _comboBoxGridSizesIsFocused;
        public bool ComboBoxGridSizesIsFocused
        {
            get => _comboBoxGridSizesIsFocused;
            set
            {
                _comboBoxGridSizesIsFocused = value;
                OnPropertyChanged(ComboBoxGridSizesIsFocusedProperty);
            }
        }

        private string _gridSizeText;
        public string GridSizeText
        {
            get => _gridSizeText;
            set
            {
                _gridSizeText = value;
                // Notifies under the GridSize property name, so bindings to GridSize re-read it.
                OnPropertyChanged(GridSizeProperty);
            }
        }

        public double GridSize
        {
            get
            {
                // With nothing selected the size defaults to 1.0.
                if (SelectedGridSize == null)
                    return 1.0;
                return SelectedGridSize.GridSize;
            }
        }

        /// <summary>
        /// Shared by all instances and read by GridSizeSymbol.ToString. A null value leaves the
        /// unit out of the label.
        /// </summary>
        public static string CoordUnitAbbreviation { get; internal set; }

        private bool _reduceGridAreaToObject;
        public bool ReduceGridAreaToObject
        {
            get => _reduceGridAreaToObject;
            set
            {
                _reduceGridAreaToObject = value;
                OnPropertyChanged(ReduceGridAreaToObjectProperty);
            }
        }

        /// <summary>
        /// Enabled only when a geo object was supplied.
        /// </summary>
        public bool ReduceGridAreaToObjectEnabled => SelectedGeoObject != null;

        public IGeoObject SelectedGeoObject { get; }
        
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        private void OkAction(object param)
        {
            DialogResult = true;
        }

        public class SubClassViewModel : BaseViewModel
        {
            internal SubClassViewModel(ISubClassDef subClassDef)
            {
                // A null definition stands for the none choice in the subclass list.
                SubClassDef = subClassDef;
            }

            public ISubClassDef SubClassDef { get; }

            public string Name => SubClassDef == null ? Strings.None_Bracketed : SubClassDef.Name;
        }

        public class GridSizeSymbol : BaseViewModel
        {
            internal GridSizeSymbol(ISymbolDef symbolDef)
            {
                SymbolDef = symbolDef;
            }

            public ISymbolDef SymbolDef { get; }

            /// <summary>
            /// Falls back to an empty name, and GridSize to 1.0, when no symbol definition is held.
            /// </summary>
            public string Name => SymbolDef == null ? "" : SymbolDef.Definition.Name;

            public double GridSize => SymbolDef != null ? SymbolDef.SymbolSize : 1.0;

            public override string ToString()
            {
                // Size is shown with two decimals in the current culture. With symbol name N, size
                // 2.5 and no unit this gives "N (2.50)"; with unit u it gives "N (2.50 u)".
                return $"{Name} ({GridSize.ToString("0.00")}{(SetGridPropertiesDialogViewModel.CoordUnitAbbreviation != null ? " " + SetGridPropertiesDialogViewModel.CoordUnitAbbreviation : "")})";
            }
        }
    }
}
