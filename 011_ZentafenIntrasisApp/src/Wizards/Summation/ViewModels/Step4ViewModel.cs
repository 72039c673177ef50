/*
 * Builds the list of numeric attributes the user can tick for a summation and turns the ticked
 * ones into definitions stored on the shared SummationData. The candidates come from the chosen
 * class, merged with its subclass when one is set. When no class is set, they come from the
 * columns of loaded file data instead. Every candidate's IsSelected change goes to one handler,
 * which keeps IsComplete true while any attribute is ticked or CountObjects is set.
 * PopulateNumericalAttributes must run after the selection is made, because the constructor only
 * clears the stored list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Project.Tables;
using Zentafen.UIBase;
using Zentafen.UIBase.Components;
using System.Collections.ObjectModel;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels
{
    // --- Step 4 -------------------------------------------------------------------------

    public class Step4ViewModel : WizardStepBaseViewModel
    {
        #region Class NumericAttributeViewModel

        /// <summary>
        /// One selectable candidate. It is built either from an attribute member (class data) or
        /// from a column and its position (file data), so only one of AttributeMember or DataColumn
        /// is set.
        /// </summary>
        public class NumericAttributeViewModel : BaseViewModel
        {
            private bool _isSelected;

            public static string IsSelectedProperty => "IsSelected";

            public NumericAttributeViewModel(IAttributeMember attributeMember, string name)
            {
                AttributeMember = attributeMember;
                Name = name;
                _isSelected = false;
            }

            public NumericAttributeViewModel(DataColumn column, int columnIndex)
            {
                DataColumn = column;
                ColumnIndex = columnIndex;
                Name = column.ColumnName;
                _isSelected = false;
            }

            public IAttributeMember AttributeMember { get; }

            public DataColumn DataColumn { get; }

            public int ColumnIndex { get; }

            public string Name { get; }

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    // Notifies only on a real change, so setting the same value again does not
                    // re-run the step's completeness check.
                    if (_isSelected == value)
                        return;

                    _isSelected = value;

                    OnPropertyChanged(IsSelectedProperty);
                }
            }
        }

        #endregion Class NumericAttributeViewModel

        private readonly IDbSession _dbSession;
        private readonly SummationData _summationData;
        private bool _countObjects;

        public Step4ViewModel(IDbSession dbSession, SummationData summationData)
            : base(Strings.SelectNumericalAttribute, Strings.SelectWhatNumericAttributesToSum)
        {
            _dbSession = dbSession;
            _summationData = summationData;

            Attributes = new ObservableCollection<NumericAttributeViewModel>();

            // The stored list starts empty and is filled only by PopulateNumericalAttributes.
            _summationData.NumericalAttributes = new List<DefViewModel>();

            PopulateTree();

            CanResize = true;
        }

        #region Properties

        public ObservableCollection<NumericAttributeViewModel> Attributes { get; set; }

        public bool CountObjects
        {
            get => _countObjects;
            set
            {
                _countObjects = value;

                // IsComplete is recomputed from both sources, so clearing CountObjects leaves the
                // step complete only while some attribute is ticked.
                IsComplete = Attributes.Any(naVm => naVm.IsSelected) || CountObjects;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only Integer and Decimal count as numeric; every other data type is left out of the
        /// class-based candidate list.
        /// </summary>
        public static bool IsNumerical(ZentafenDataType dataType)
        {
            switch (dataType)
            {
                case ZentafenDataType.Integer:
                case ZentafenDataType.Decimal:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The class branch wins when both a class and file data are present, and if neither is set
        /// the list stays empty. Class candidates are stored by definition and label, file
        /// candidates by column and column index.
        /// </summary>
        public void PopulateNumericalAttributes()
        {
            _summationData.NumericalAttributes = new List<DefViewModel>();

            if (_summationData.Class != null)
            {
                foreach (NumericAttributeViewModel numVm in Attributes.Where(numVm => numVm.IsSelected))
                    _summationData.NumericalAttributes.Add(new DefViewModel(numVm.AttributeMember.AttributeDef.Definition, numVm.AttributeMember.AttributeDef.Label));
            }
            else if (_summationData.FileData != null)
            {
                foreach (NumericAttributeViewModel numVm in Attributes.Where(numVm => numVm.IsSelected))
                    _summationData.NumericalAttributes.Add(new DefViewModel(numVm.DataColumn, numVm.ColumnIndex));
            }
        }

        private void PopulateTree()
        {
            ObservableCollection<NumericAttributeViewModel> attributes = new ObservableCollection<NumericAttributeViewModel>();

            if (_summationData.Class != null)
            {
                IList<IAttributeMember> list;

                if (_summationData.SubClass != null)
                {
                    // Union drops members that compare equal, so an attribute shared by class and
                    // subclass appears once.
                    IList<IAttributeMember> list2 = _summationData.Class.ObjectDef.AttributeMembers.Union(_summationData.SubClass.ObjectDef.AttributeMembers).ToList();

                    list = list2;
                }
                else
                {
                    list = _summationData.Class.ObjectDef.AttributeMembers;
                }

                // Hidden and non-numeric members are skipped, and the rest are listed in attribute
                // order.
                foreach (var am in from am in list where am.IsVisible && IsNumerical(am.AttributeDef.ZentafenDataType) orderby am.AttributeOrder select am)
                {
                    NumericAttributeViewModel naVm = new NumericAttributeViewModel(am, am.AttributeDef.Label);
                    naVm.PropertyChanged += numVm_PropertyChanged;

                    attributes.Add(naVm);
                }
            }
            else if (_summationData.FileData != null)
            {
                for (int i = 0; i < _summationData.FileData.Columns.Count; i++)
                {
                    DataColumn column = _summationData.FileData.Columns[i];

                    // Columns are matched by CLR type name, so only these six types count; columns
                    // of types such as Single or Byte are not offered. The index i is the column's
                    // position in the whole table: with columns [Name (String), Count (Int32)],
                    // Count is stored with index 1.
                    switch (column.DataType.Name)
                    {
                        case "Int16":
                        case "UInt16":
                        case "Int32":
                        case "Int64":
                        case "Decimal":
                        case "Double":
                            {
                                NumericAttributeViewModel naVm = new NumericAttributeViewModel(column, i);
                                naVm.PropertyChanged += numVm_PropertyChanged;

                                attributes.Add(naVm);

                                break;
                            }
                    }
                }
            }

            // Assigned before the auto-select below so the IsSelected handler evaluates the new
            // collection.
            Attributes = attributes;

            // A lone candidate is ticked automatically, and through numVm_PropertyChanged this
            // also marks the step complete.
            if (Attributes.Count == 1)
                Attributes[0].IsSelected = true;
        }

        private void numVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == NumericAttributeViewModel.IsSelectedProperty)
            {
                IsComplete = Attributes.Any(naVm => naVm.IsSelected) || CountObjects;
            }
        }

        #endregion Methods
    }
}
