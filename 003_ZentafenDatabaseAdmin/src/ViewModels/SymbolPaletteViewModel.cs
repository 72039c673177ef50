using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Components.Symbols.ViewModels;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    public class SymbolPaletteViewModel : BaseViewModel, IValueModifierExectuor
    {
        private bool _isModified;
        private readonly DbSession _dbSession;
        private readonly SymbolDef _symbolDef;
        private string _selectedSymbolType;

        public static string SelectedSymbolTypeProperty { get { return "SelectedSymbolType"; } }
        public static string SelectedSymbolTypeTabProperty { get { return "SelectedSymbolTypeTab"; } }

        public SymbolPaletteViewModel(DbSession dbSession, SymbolDef symbolDef)
        {
            _dbSession = dbSession;
            _symbolDef = symbolDef;

            // Set the valid values.
            SymbolTypes = new List<SymbolType>
                                  {
                                      SymbolType.SimpleMarkerSymbol, SymbolType.SimpleLineSymbol, SymbolType.SimpleFillSymbol, SymbolType.CharacterMarkerSymbol
                                  };

            CharacterSymbolViewModel = new CharacterSymbolViewModel(symbolDef);
            SimpleFillSymbolViewModel = new SimpleFillSymbolViewModel(symbolDef);
            SimpleLineSymbolViewModel = new SimpleLineSymbolViewModel(symbolDef);
            SimpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(symbolDef);

            try
            {
                var symbolType = SymbolExtensions.SymbolTypeFromText(symbolDef.Type);

                SelectedSymbolType = symbolType.AsString();

                ShowSymbolType = symbolType == SymbolType.SimpleMarkerSymbol || symbolType == SymbolType.CharacterMarkerSymbol;
                ShowMarkerSymbols = ShowSymbolType;
                ShowLineSymbols = symbolType == SymbolType.SimpleLineSymbol;
                ShowFillSymbols = symbolType == SymbolType.SimpleFillSymbol;
            }
            catch (Exception)
            {
                Kernel32.DebugLog("SymbolPaletteViewModel() constructor failed for symbolDef.Type: {0}",
                    symbolDef.Type);
            }

            _isModified = false;
        }

        public bool ShowSymbolType { get; }
        public bool ShowMarkerSymbols { get; }
        public bool ShowLineSymbols { get; }
        public bool ShowFillSymbols { get; }

        public List<SymbolType> SymbolTypes { get; set; }

        public string SelectedSymbolType
        {
            get => _selectedSymbolType;
            set
            {
                if (_selectedSymbolType != value)
                {
                    _isModified = true;
                }

                _selectedSymbolType = value;

                if (_selectedSymbolType == Strings.CharacterSymbol)
                {
                    CurrentSymbolViewModel = CharacterSymbolViewModel;
                    SelectedSymbolTypeTab = 3;
                }
                else if (_selectedSymbolType == Strings.SimpleMarkerSymbol)
                {
                    CurrentSymbolViewModel = SimpleMarkerSymbolViewModel;
                    SelectedSymbolTypeTab = 0;
                }
                else if (_selectedSymbolType == Strings.SimpleFillSymbol)
                {
                    CurrentSymbolViewModel = SimpleFillSymbolViewModel;
                    SelectedSymbolTypeTab = 2;
                }
                else if (_selectedSymbolType == Strings.SimpleLineSymbol)
                {
                    CurrentSymbolViewModel = SimpleLineSymbolViewModel;
                    SelectedSymbolTypeTab = 1;
                }
                else
                {
                    throw new ApplicationException("Invalid symbolType: " + _selectedSymbolType);
                }

                OnPropertyChanged(SelectedSymbolTypeProperty);
                OnPropertyChanged(SelectedSymbolTypeTabProperty);
            }
        }

        public int SelectedSymbolTypeTab { get; set; }

        public CharacterSymbolViewModel CharacterSymbolViewModel { get; private set; }

        public SimpleFillSymbolViewModel SimpleFillSymbolViewModel { get; private set; }

        public GraduateSymbolTypeViewModel GraduateSymbolTypeViewModel { get; private set; }

        public SimpleLineSymbolViewModel SimpleLineSymbolViewModel { get; private set; }

        public SimpleMarkerSymbolViewModel SimpleMarkerSymbolViewModel { get; private set; }

        #region IValueModifierExectuor implementations

        public bool IsValid()
        {
            return true;
        }

        public void Save()
        {
            var transaction = _dbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
            try
            {
                // get the choosen symboltype
                SymbolType symbolType = SymbolExtensions.SymbolTypeFromText(SelectedSymbolType);

                _symbolDef.Type = symbolType.ToString();
                CurrentSymbolViewModel.ReadSymbolValues(_symbolDef);

                _dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(_symbolDef.Definition);

                transaction.Commit();
            }
            catch (Exception x)
            {
#if DEBUG
                Debug.WriteLine("ex: {0}", x.GetType().Name);
#endif
                transaction.Rollback();
                this.HandleDbTransactionException(x, _dbSession);
                throw;
            }
        }

        public bool IsModified()
        {
            return _isModified || CurrentSymbolViewModel.IsModified;
        }

        #endregion IValueModifierExectuor implementations

        private SymbolBaseViewModel CurrentSymbolViewModel { get; set; }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            SymbolTypes = null;
            CurrentSymbolViewModel = null;
            if (CharacterSymbolViewModel != null)
            {
                CharacterSymbolViewModel.Dispose();
                CharacterSymbolViewModel = null;
            }
            if (SimpleFillSymbolViewModel != null)
            {
                SimpleFillSymbolViewModel.Dispose();
                SimpleFillSymbolViewModel = null;
            }
            if (GraduateSymbolTypeViewModel != null)
            {
                GraduateSymbolTypeViewModel.Dispose();
                GraduateSymbolTypeViewModel = null;
            }
            if (SimpleLineSymbolViewModel != null)
            {
                SimpleLineSymbolViewModel.Dispose();
                SimpleLineSymbolViewModel = null;
            }
            if (SimpleMarkerSymbolViewModel != null)
            {
                SimpleMarkerSymbolViewModel.Dispose();
                SimpleMarkerSymbolViewModel = null;
            }
        }
    }
}
