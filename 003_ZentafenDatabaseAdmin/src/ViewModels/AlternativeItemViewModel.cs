/*
 * Holds the editable state of one alternative of an attribute for data binding: its name, value,
 * visibility, tooltip, help text, description, external id, version reference and an optional
 * restriction to an alternative of another attribute. Both constructors go through Init, which
 * picks the text box mask from the attribute's data type and fills the restriction and version
 * reference lists. Every editable setter raises a change notification and sets IsModified.
 * Choosing a RestrictionAttribute rebuilds RestrictionAlternatives and selects its first entry.
 * Through IDataErrorInfo, the indexer reports Name, Value and VersionReference as mandatory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Zentafen.DbModel.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;

using TextBoxMaskType = Zentafen.UIBase.TextBoxMaskType;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    /// <summary>
    /// Implements IDataErrorInfo so bound controls can show per-property validation messages from
    /// the indexer.
    /// </summary>
    internal class AlternativeItemViewModel : BaseViewModel, IDataErrorInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private AttributeDef _restrictionAttributeDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private AlternativeDef _restrictionAlternativeDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private VersionReference _versionReference;
        /// <summary>
        /// Set to a deferred LINQ query, so each enumeration re-reads the parent object's attribute
        /// members. It stays null when there is no parent or the parent object has neither class
        /// nor subclass definitions.
        /// </summary>
        private IEnumerable<AttributeMember> _availableRestrictionAttributes;
        private string _toolTip;
        private string _helpText;
        private string _description;
        private string _externalId;
        /// <summary>
        /// These property names are passed to OnPropertyChanged and matched in the indexer, so they
        /// must stay equal to the property names.
        /// </summary>
        public static string NameProperty => nameof(Name);
        public static string ValueProperty => nameof(Value);
        public static string VisibleProperty => nameof(Visible);
        public static string RestrictionAttributeProperty => nameof(RestrictionAttribute);
        public static string RestrictionAlternativeProperty => nameof(RestrictionAlternative);
        public static string VersionReferenceProperty => nameof(VersionReference);
        
        public static string TooltipProperty => nameof(Tooltip);
        public static string HelpTextProperty => nameof(HelpText);
        public static string DescriptionProperty => nameof(Description);
        public static string ExternalIdProperty => nameof(ExternalId);

        /// <summary>
        /// A new item starts visible, and the initial true does not count as a modification.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _visible = true;

        /// <summary>
        /// Builds from a bare definition, so AlternativeMember stays null.
        /// </summary>
        public AlternativeItemViewModel(AlternativeDef alternativeDef, AttributeMember parentAttributeMember,
            IList<VersionReference> availableVersionReferences)
        {
            Init(alternativeDef, parentAttributeMember, availableVersionReferences);
        }

        /// <summary>
        /// A null alternativeMember gives a null definition, so Init falls back to a Text mask and
        /// an empty name.
        /// </summary>
        public AlternativeItemViewModel(AttributeMember parentAttributeMember, AlternativeMember alternativeMember,
            IList<VersionReference> availableVersionReferences)
        {
            AlternativeMember = alternativeMember;
            Init(alternativeMember?.AlternativeDef, parentAttributeMember, availableVersionReferences);
        }

        /// <summary>
        /// Writes _name directly, not through Name, so building the item raises no notification and
        /// leaves IsModified false.
        /// </summary>
        private void Init(AlternativeDef alternativeDef, AttributeMember parentAttributeMember,
            IList<VersionReference> availableVersionReferences)
        {
            AlternativeDef = alternativeDef;
            if (alternativeDef is not null)
            {
                _name = AlternativeDef.Definition.Name;
                // For example, an attribute of type Integer gets the Integer mask, and any type
                // other than Decimal or Integer gets Text.
                switch (AlternativeDef.AttributeDef.ZentafenDataType)
                {
                    case Zentafen.Db.Common.ZentafenDataType.Decimal:
                        TextBoxMaskType = TextBoxMaskType.Decimal;
                        break;
                    case Zentafen.Db.Common.ZentafenDataType.Integer:
                        TextBoxMaskType = TextBoxMaskType.Integer;
                        break;
                    default:
                        TextBoxMaskType = TextBoxMaskType.Text;
                        break;
                }
            }
            else
            {
                TextBoxMaskType = TextBoxMaskType.Text;
                _name = string.Empty;
            }

            PopulateRestrictions(parentAttributeMember);
            PopulateVersionReferences(availableVersionReferences);
        }

        private void PopulateVersionReferences(IList<VersionReference> availableVersionReferences)
        {
            // Pairs each reference with its Name for display in a selector;
            // availableVersionReferences must not be null, or the foreach throws.
            VersionReferences = new List<KeyValuePair<VersionReference, string>>();
            foreach (var z in availableVersionReferences)
            {
                VersionReferences.Add(new KeyValuePair<VersionReference, string>(z, z.Name));
            }
        }

        /// <summary>
        /// Candidates are the parent object's attribute members that have at least one alternative,
        /// excluding the parent attribute itself by MetaId.
        /// </summary>
        private void PopulateRestrictions(AttributeMember parentAttributeMember)
        {
            if (parentAttributeMember is null)
            {
                return;
            }

            if (parentAttributeMember.ObjectDef.ClassDefs.Any())
            {
                // With class definitions present, only the parent object's own attribute members
                // are offered.
                _availableRestrictionAttributes = parentAttributeMember.ObjectDef.AttributeMembers.Where(z =>
                    z.AlternativeMembers.Count > 0 &&
                    z.AttributeDef.Definition.MetaId != parentAttributeMember.AttributeDef.Definition.MetaId);
            }
            else if (parentAttributeMember.ObjectDef.SubClassDefs.Any())
            {
                var parentAttributes = parentAttributeMember.ObjectDef.AttributeMembers.Where(z =>
                    z.AlternativeMembers.Count > 0 &&
                    z.AttributeDef.Definition.MetaId != parentAttributeMember.AttributeDef.Definition.MetaId);
                // With subclass definitions, only the first subclass's attribute members are
                // added; Union drops duplicates by the element type's equality.
                var classAttributes = parentAttributeMember.ObjectDef.SubClassDefs[0].Class.ObjectDef
                    .AttributeMembers.Where(z =>
                        z.AlternativeMembers.Count > 0 &&
                        z.AttributeDef.Definition.MetaId != parentAttributeMember.AttributeDef.Definition.MetaId);
                _availableRestrictionAttributes = classAttributes.Union(parentAttributes);
            }
            else
            {
                // Returns before the lists are created, so RestrictionAttributes and
                // RestrictionAlternatives stay null for such items.
                return;
            }

            RestrictionAlternatives = new ObservableCollection<KeyValuePair<AlternativeDef, string>>();
            RestrictionAttributes = new List<KeyValuePair<AttributeDef, string>>();
            // The leading entry with a null key and empty text lets the user pick "no
            // restriction", which the RestrictionAttribute setter handles as null.
            RestrictionAttributes.Add(new KeyValuePair<AttributeDef, string>(null, string.Empty));
            foreach (var z in _availableRestrictionAttributes)
            {
                RestrictionAttributes.Add(new KeyValuePair<AttributeDef, string>(z.AttributeDef,
                    z.AttributeDef.Definition.Name));
            }
        }

        public AlternativeMember AlternativeMember { get; }

        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison treats two nulls as equal, so assigning the same text raises
                // no notification and leaves IsModified alone.
                if (string.Compare(_name, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(NameProperty);
                // IsModified is only ever set to true here; nothing in this class clears it.
                IsModified = true;
            }
        }

        public string Value
        {
            get => _value;
            set
            {
                if (string.Compare(_value, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                _value = value;
                OnPropertyChanged(ValueProperty);
                IsModified = true;
            }
        }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value)
                {
                    return;
                }

                _visible = value;
                OnPropertyChanged(VisibleProperty);
                IsModified = true;
            }
        }

        public AttributeDef RestrictionAttribute
        {
            get => _restrictionAttributeDef;
            set
            {
                // There is no equality check: each assignment, even of the current value, clears
                // the chosen alternative and the list, notifies and sets IsModified.
                RestrictionAlternative = null;
                RestrictionAlternatives.Clear();
                if (value is null)
                {
                    _restrictionAttributeDef = null;
                }
                else
                {
                    try
                    {
                        _restrictionAttributeDef = value;
                        // Looks the attribute up by the AttributeDef's own MetaId; Single throws
                        // when zero or several candidates match, which the catch below absorbs.
                        foreach (var z in _availableRestrictionAttributes
                                     .Single(x => x.AttributeDef.MetaId == _restrictionAttributeDef.MetaId)
                                     .AlternativeMembers)
                        {
                            RestrictionAlternatives
                                .Add(new KeyValuePair<AlternativeDef, string>(z.AlternativeDef,
                                        z.AlternativeDef.Definition.Name));
                        }

                        // Preselects the first alternative; the filter in PopulateRestrictions
                        // only admits attributes with at least one alternative member.
                        RestrictionAlternative = RestrictionAlternatives[0].Key;
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and swallowed, so the new attribute stays
                        // assigned and the notification below is still raised.
                        Kernel32.DebugLog(e.ToString());
                    }
                }

                OnPropertyChanged(RestrictionAttributeProperty);
                IsModified = true;
            }
        }

        public IList<KeyValuePair<AttributeDef, string>> RestrictionAttributes { get; private set; }

        public AlternativeDef RestrictionAlternative
        {
            get => _restrictionAlternativeDef;
            set
            {
                // Compares with ==, so setting the same definition again is a no-op.
                if (_restrictionAlternativeDef == value)
                {
                    return;
                }

                _restrictionAlternativeDef = value;
                OnPropertyChanged(RestrictionAlternativeProperty);
                IsModified = true;
            }
        }

        public ObservableCollection<KeyValuePair<AlternativeDef, string>> RestrictionAlternatives { get; private set; }

        public VersionReference VersionReference
        {
            get => _versionReference;
            set
            {
                // Compared with ==, so reassigning the same reference neither notifies nor sets
                // IsModified.
                if (_versionReference == value)
                {
                    return;
                }

                _versionReference = value;
                OnPropertyChanged(VersionReferenceProperty);
                IsModified = true;
            }
        }

        public IList<KeyValuePair<VersionReference, string>> VersionReferences { get; private set; }

        public AlternativeDef AlternativeDef { get; private set; }

        public string Tooltip
        {
            get => _toolTip;
            set
            {
                // String == compares values ordinally, matching the check used by Name and Value.
                if (_toolTip == value)
                {
                    return;
                }

                _toolTip = value;
                OnPropertyChanged(TooltipProperty);
                IsModified = true;
            }
        }

        public string HelpText
        {
            get => _helpText;
            set
            {
                if (_helpText == value)
                {
                    return;
                }

                _helpText = value;
                OnPropertyChanged(HelpTextProperty);
                IsModified = true;
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (_description == value)
                {
                    return;
                }

                _description = value;
                OnPropertyChanged(DescriptionProperty);
                IsModified = true;
            }
        }

        public string ExternalId
        {
            get => _externalId;
            set
            {
                if (_externalId == value)
                {
                    return;
                }

                _externalId = value;
                OnPropertyChanged(ExternalIdProperty);
                IsModified = true;
            }
        }

        /// <summary>
        /// Id, IsModified and IsNew are plain flags for callers; only IsModified is also written by
        /// this class's setters.
        /// </summary>
        public string Id { get; set; }

        public bool IsModified { get; set; }

        public bool IsNew { get; set; }

        public TextBoxMaskType TextBoxMaskType { get; private set; }
        /// <summary>
        /// No object-level error is ever reported; validation is per property through the indexer.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// For example, "Value" with an empty Value returns the missing-value message, while
        /// "Tooltip" or any unknown name returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (string.CompareOrdinal(columnName, NameProperty) == 0)
                {
                    if (string.IsNullOrEmpty(Name))
                    {
                        return Strings.MandatoryValueIsMissing;
                    }
                }
                else if (string.CompareOrdinal(columnName, ValueProperty) == 0)
                {
                    if (string.IsNullOrEmpty(Value))
                    {
                        return Strings.MandatoryValueIsMissing;
                    }
                }
                else if (string.CompareOrdinal(columnName, VersionReferenceProperty) == 0)
                {
                    if (VersionReference is null)
                    {
                        return Strings.MandatoryValueIsMissing;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Calls the base cleanup first, then drops the definitions and empties and releases the
        /// three lists, each of which may already be null.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            AlternativeDef = null;
            _restrictionAttributeDef = null;
            _restrictionAlternativeDef = null;
            if (VersionReferences is not null)
            {
                VersionReferences.Clear();
                VersionReferences = null;
            }

            if (RestrictionAlternatives is not null)
            {
                RestrictionAlternatives.Clear();
                RestrictionAlternatives = null;
            }

            if (RestrictionAttributes is not null)
            {
                RestrictionAttributes.Clear();
                RestrictionAttributes = null;
            }
        }
    }
}
