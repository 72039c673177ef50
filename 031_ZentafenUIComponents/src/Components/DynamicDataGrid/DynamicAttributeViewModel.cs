/*
 * Cell view models of the dynamic data grid and the editors behind them. A cell reads its value
 * through a getter delegate, formats it for display, and holds an editor that is chosen by data
 * type and loaded from the current value. Committing takes the editor's texts and writes them
 * through the data DAO in one transaction, or hands the editor's value to a feature row's store
 * action. CommitMultiChanges applies one value to several cells, each committing to its own
 * object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    /// <summary>
    /// One cell of the dynamic data grid: shows the value the getter reads and edits it through
    /// EditingViewModel, committing to the database object's attribute or to the feature row.
    /// </summary>
    public partial class DynamicAttributeViewModel : NotifyPropertyChangedBase, IDynamicAttributeViewModel, IEditable
    {
        /// <summary>
        /// Raised after a commit so bound cells re-read StaticValue through Format.
        /// </summary>
        public static string StaticValueProperty => nameof(StaticValue);

        private readonly SessionBase _session;
        private readonly DynamicValueGetter _getter;
        private readonly IObject _object;
        private readonly IAttributeDef _attributeDef;
        private IAttribute _attribute;
        /// <summary>
        /// The feature row when the cell was built over one; GetValue passes it to the getter when
        /// there is no database object.
        /// </summary>
        private object _component;
        /// <summary>
        /// Set only by the feature-row constructor; when set, Commit stores through it and skips
        /// the database.
        /// </summary>
        private Action<object> _storeInRow;

        public DynamicAttributeViewModel(SessionBase session, DynamicValueGetter getDelegate, IObject obj, IAttributeDef attributeDef, IAttribute attribute, bool canEditFreeText)
        {
            _session = session;
            _getter = getDelegate;
            _object = obj;
            _attributeDef = attributeDef;
            _attribute = attribute;
            CanEditFreeText = canEditFreeText;
            // -1 marks a cell over a database attribute; the feature-row constructor sets the
            // field index instead.
            Index = -1;
            // Assigned after the fields above because Create calls GetValue to load the editor; a
            // missing definition is edited as a string.
            EditingViewModel = DynamicEditAttributeBaseViewModel.Create(this, attributeDef?.ZentafenDataType ?? ZentafenDataType.String, attributeDef);
        }

        internal SessionBase Session => _session;
        internal IObject Object => _object;

        public int Index { get; private set; }
        public bool CanEditFreeText { get; }
        public DynamicEditAttributeBaseViewModel EditingViewModel { get; private set; }

        public bool IsTextAttribute => _attributeDef?.ZentafenDataType == ZentafenDataType.Text;

        public string StaticValue => Format(GetValue());

        public string GetFullText() => StaticValue;

        /// <summary>
        /// The getter receives the database object, or the feature row when there is none, and the
        /// definition's data type, which is String without a definition.
        /// </summary>
        public object GetValue(bool keepDataType = false) => _getter?.Invoke((object)_object ?? _component, _attributeDef?.ZentafenDataType ?? ZentafenDataType.String);

        public IAttributeDef GetAttributeDef() => _attributeDef;

        public void CommitChanges()
        {
            Commit(_session, EditingViewModel.GetValues());
            OnPropertyChanged(StaticValueProperty);
        }

        /// <summary>
        /// Reloads the editor from the current value, dropping what was typed.
        /// </summary>
        public void CancelEdit() => EditingViewModel.Load(GetValue(true));

        /// <summary>
        /// Writes the values (texts, one per stored value) through the data DAO to the attribute
        /// passed in, or to the object's attribute of this definition, inside one transaction; a
        /// feature row gets the edited value and is stored.
        /// </summary>
        internal void Commit(IDbSession session, IList<string> values)
        {
            // A feature row stores the editor's typed value (for example a bool? or DateTime?),
            // not the texts passed in.
            if (_storeInRow != null)
            {
                _storeInRow(EditingViewModel.GetSingleValue());
                return;
            }
            // A database cell without an object or a definition has nothing to write to and is
            // left unchanged.
            if (_object == null || _attributeDef == null)
                return;
            var dao = session.DbFacade.DataDAO;
            var transaction = session.DbFacade.BeginTransaction();
            // A multi-choice editor always takes the list path, even with zero or one checked
            // value, so its values replace all stored ones. The other editors here return exactly
            // one text from GetValues, so values[0] exists.
            if (values.Count > 1 || EditingViewModel is MultiAlternativeAttributeViewModel)
            {
                if (_attribute != null)
                    dao.SetAttributeValues(_attribute, values, AttributeHandling.Replace);
                else
                    dao.SetAttributeValues(_object, _attributeDef.MetaId, values, AttributeHandling.Replace);
            }
            else if (_attribute != null)
                dao.SetAttributeValueFromString(_attribute, values[0], false);
            else
                dao.SetAttributeValueFromString(_object, _attributeDef.MetaId, values[0], false);
            transaction.Commit();
            // From here Format returns the committed texts joined with a comma, e.g. A and B show
            // as "A, B", instead of formatting what the getter reads.
            _committed = true;
            _committedValue = string.Join(", ", values);
        }

        private bool _committed;
        private string _committedValue;

        /// <summary>
        /// Display text for a read value: null is empty, a DateTime uses the current culture's
        /// short date pattern, and a number such as 3.5 shows as 3,5 under a comma-decimal culture.
        /// </summary>
        private string Format(object value)
        {
            if (_committed)
                return _committedValue;
            return value switch
            {
                null => string.Empty,
                DateTime d => d.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern),
                bool b => AttributeExtensions.BoolToString(b),
                IFormattable f => f.ToString(null, CultureInfo.CurrentCulture),
                _ => value.ToString()
            };
        }
    }

    /// <summary>The editor behind a cell; the subclass follows the attribute's data type.</summary>
    public abstract class DynamicEditAttributeBaseViewModel : NotifyPropertyChangedBase
    {
        protected DynamicEditAttributeBaseViewModel(DynamicAttributeViewModel owner)
        {
            Owner = owner;
        }

        protected DynamicAttributeViewModel Owner { get; }

        internal static DynamicEditAttributeBaseViewModel Create(DynamicAttributeViewModel owner, ZentafenDataType type, IAttributeDef def)
        {
            // Order matters: Boolean, Date, Text and Path are matched first, so alternatives only
            // apply to other types, and the multi-choice case is tested before the single one. A
            // Password type gives a string editor marked as a password.
            DynamicEditAttributeBaseViewModel vm = type switch
            {
                ZentafenDataType.Boolean => new BooleanAttributeViewModel(owner),
                ZentafenDataType.Date => new DateAttributeViewModel(owner),
                ZentafenDataType.Text => new TextAttributeViewModel(owner),
                ZentafenDataType.Path => new PathAttributeViewModel(owner),
                _ when def?.AlternativeDefs?.Count > 0 && def.MultipleAllowed => new MultiAlternativeAttributeViewModel(owner, def),
                _ when def?.AlternativeDefs?.Count > 0 => new AlternativeAttributeViewModel(owner, def),
                _ => new StringAttributeViewModel(owner, type == ZentafenDataType.Password)
            };
            // Every editor starts loaded with the owner's current value, so the owner's getter
            // must already be set.
            vm.Load(owner.GetValue(true));
            return vm;
        }

        /// <summary>Shows the value in the editor without committing it.</summary>
        public void SetSingleValue(object value) => Load(value);

        internal abstract void Load(object value);

        internal abstract object GetSingleValue();

        /// <summary>The edited value as the texts stored in the attribute's values.</summary>
        internal virtual IList<string> GetValues() => new[] { GetSingleValue()?.ToString() ?? string.Empty };

        /// <summary>
        /// Sets one value (or the checked alternatives of a multi-choice editor) in every cell,
        /// each committed to its own object.
        /// </summary>
        public static void CommitMultiChanges(object owner, IDbSession session, IList<DynamicAttributeViewModel> cells, object value)
        {
            // Null cells are skipped; each other cell commits through its own Commit, so database
            // cells open one transaction each.
            foreach (var cell in cells.Where(c => c != null))
            {
                // A multi-choice value is copied by checking, in a multi-choice target, the
                // alternatives checked in the source: source A and C over target A, B, C checks A
                // and C and clears B. Other targets commit their editor as loaded.
                if (value is MultiAlternativeAttributeViewModel multi)
                {
                    if (cell.EditingViewModel is MultiAlternativeAttributeViewModel target)
                        foreach (var a in target.AlternativeValues)
                            a.IsChecked = multi.AlternativeValues.Any(m => m.IsChecked && m.Value == a.Value);
                }
                else
                {
                    // The target editor's Load converts the value by its own type, e.g. a string
                    // is parsed for a Boolean cell.
                    cell.EditingViewModel.Load(value);
                }
                cell.Commit(session, cell.EditingViewModel.GetValues());
                cell.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
            }
        }
    }

    public class StringAttributeViewModel : DynamicEditAttributeBaseViewModel
    {
        private string _value;

        public StringAttributeViewModel(DynamicAttributeViewModel owner, bool isPassword) : base(owner)
        {
            IsPassword = isPassword;
        }

        public bool IsPassword { get; }

        public string Value
        {
            get => _value;
            set { _value = value; OnPropertyChanged(nameof(Value)); }
        }

        internal override void Load(object value) => Value = value?.ToString();
        internal override object GetSingleValue() => Value;
    }

    /// <summary>
    /// A path value; not a StringAttributeViewModel, so the grids give it their path template.
    /// </summary>
    public class PathAttributeViewModel : DynamicEditAttributeBaseViewModel
    {
        private string _value;

        public PathAttributeViewModel(DynamicAttributeViewModel owner) : base(owner) { }

        public string Value
        {
            get => _value;
            set { _value = value; OnPropertyChanged(nameof(Value)); }
        }

        internal override void Load(object value) => Value = value?.ToString();
        internal override object GetSingleValue() => Value;
    }

    public class BooleanAttributeViewModel : DynamicEditAttributeBaseViewModel
    {
        private bool? _value;

        public BooleanAttributeViewModel(DynamicAttributeViewModel owner) : base(owner) { }

        public bool? Value
        {
            get => _value;
            set { _value = value; OnPropertyChanged(nameof(Value)); }
        }

        internal override void Load(object value) =>
            Value = value as bool? ?? (value is string s ? AttributeExtensions.StringToBool(s) : null);
        internal override object GetSingleValue() => Value;
        /// <summary>
        /// Stored through BoolToString, the same form Format uses to show bools.
        /// </summary>
        internal override IList<string> GetValues() => new[] { AttributeExtensions.BoolToString(Value) };
    }

    public class DateAttributeViewModel : DynamicEditAttributeBaseViewModel
    {
        private DateTime? _value;

        public DateAttributeViewModel(DynamicAttributeViewModel owner) : base(owner) { }

        public DateTime? Value
        {
            get => _value;
            set { _value = value; OnPropertyChanged(nameof(Value)); }
        }

        internal override void Load(object value) =>
            Value = value as DateTime? ?? (value is string s ? AttributeExtensions.StringToDate(s) : null);
        internal override object GetSingleValue() => Value;
        internal override IList<string> GetValues() => new[] { AttributeExtensions.DateToString(Value) };
    }

    /// <summary>Text attributes are edited in the text dialog (EditTextCommand), not in the cell.</summary>
    public partial class TextAttributeViewModel : StringAttributeViewModel
    {
        public TextAttributeViewModel(DynamicAttributeViewModel owner) : base(owner, false) { }
    }

    public class AlternativeValueViewModel : NotifyPropertyChangedBase, Zentafen.UIBase.Components.CheckComboBox.ICheckComboBoxItem
    {
        private bool _isChecked;

        public string Value { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set { _isChecked = value; OnPropertyChanged(nameof(IsChecked)); }
        }
    }

    /// <summary>One choice among the attribute's alternatives (free text too where the column allows it).</summary>
    public class AlternativeAttributeViewModel : StringAttributeViewModel
    {
        public AlternativeAttributeViewModel(DynamicAttributeViewModel owner, IAttributeDef def) : base(owner, false)
        {
            // One unchecked item per alternative definition, in the definition's order; the
            // multi-choice editor checks them on Load.
            AlternativeValues = def.AlternativeDefs.Select(a => new AlternativeValueViewModel { Value = a.Value }).ToList();
        }

        public List<AlternativeValueViewModel> AlternativeValues { get; }
        public bool CanEditFreeText => Owner.CanEditFreeText;
    }

    /// <summary>Several checked alternatives, stored one value each; shown joined with "|".</summary>
    public class MultiAlternativeAttributeViewModel : AlternativeAttributeViewModel
    {
        public MultiAlternativeAttributeViewModel(DynamicAttributeViewModel owner, IAttributeDef def) : base(owner, def) { }

        /// <summary>
        /// Checked values in list order joined with |, e.g. A and C checked gives A|C; this is what
        /// a feature row would store.
        /// </summary>
        public string GetJointValue => string.Join("|", AlternativeValues.Where(a => a.IsChecked).Select(a => a.Value));

        internal override void Load(object value)
        {
            // Splits on | and trims, so "A | C" checks A and C; unlisted parts are ignored and
            // every other alternative is unchecked.
            var parts = (value?.ToString() ?? string.Empty).Split('|').Select(p => p.Trim()).ToList();
            foreach (var a in AlternativeValues ?? new List<AlternativeValueViewModel>())
                a.IsChecked = parts.Contains(a.Value);
        }

        internal override object GetSingleValue() => GetJointValue;
        /// <summary>
        /// One stored value per checked alternative; none checked gives an empty list, which Commit
        /// writes as a replace with no values.
        /// </summary>
        internal override IList<string> GetValues() => AlternativeValues.Where(a => a.IsChecked).Select(a => a.Value).ToList();
    }
}
