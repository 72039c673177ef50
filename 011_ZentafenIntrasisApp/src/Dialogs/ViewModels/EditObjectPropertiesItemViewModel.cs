/*
 * Holds one editable row of an object-properties dialog: a property kind, a dictionary of
 * alternatives (key object to display text), the selected pair, a display text and a code. The
 * constructor picks the initial selection from the given value, a placeholder text or the first
 * alternative, then sets Text, Code and IsEnabled and clears IsModified. Assigning
 * SelectedAlternative derives Code from the type of the selected key, and assigning Text copies
 * the text into Code, so whichever runs last decides Code. Each setter raises a change
 * notification under the name given by the matching static property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class EditObjectPropertiesItemViewModel : BaseViewModel
    {
        public static string CodeProperty { get { return "Code"; } }
        public static string AlternativesProperty { get { return "Alternatives"; } }
        public static string SelectedIndexProperty { get { return "SelectedIndex"; } }
        public static string SelectedAlternativeProperty { get { return "SelectedAlternative"; } }
        public static string IsEnabledProperty { get { return "IsEnabled"; } }
        public static string TextProperty { get { return "Text"; } }

        private IDictionary<object, string> _alternatives;
        /// <summary>
        /// Starts as the default pair with a null key, which the SelectedAlternative setter never
        /// treats as a repeat, so the first assignment always goes through.
        /// </summary>
        private KeyValuePair<object, string> _selectedAlternative;
        private string _code;
        private bool _isEnabled;
        private string _text;

        /// <summary>
        /// Row without a current value: value and code are empty and definition is null, so the
        /// constructor falls back to a placeholder or the first alternative.
        /// </summary>
        internal EditObjectPropertiesItemViewModel(EditObjectProperty propertyType,
            IDictionary<object, string> alternatives, bool isEnabled) :
            this(propertyType, string.Empty, string.Empty, alternatives, null, isEnabled)
        { }

        internal EditObjectPropertiesItemViewModel(EditObjectProperty propertyType, string value, string code,
            IDictionary<object, string> alternatives, object definition, bool isEnabled)
        {
            PropertyType = propertyType;
            Definition = definition;
            Alternatives = alternatives;

            // Cleared once a placeholder entry has been selected, so the general text lookup below
            // is skipped.
            var doSelectFirstIfNotFound = true;
            if (string.IsNullOrEmpty(value))
            {
                if (propertyType == EditObjectProperty.Class)
                {
                    value = Strings.SelectAClass;
                    // The placeholder is selected only if present; otherwise value stays as the
                    // placeholder text, the lookup below finds no match and the first alternative
                    // is selected.
                    if (alternatives.Values.Any(kvp => kvp == value))
                    {
                        SelectedAlternative =
                            alternatives.First(kvp => kvp.Value == value);
                        doSelectFirstIfNotFound = false;
                    }
                }
                else if (propertyType == EditObjectProperty.SubClass)
                {
                    // Unlike the Class case, First throws InvalidOperationException when no
                    // alternative has this text, so subclass and relation alternatives must
                    // include that entry when value is empty.
                    value = Strings.None_Bracketed;
                    SelectedAlternative =
                        alternatives.First(kvp => kvp.Value == value);
                    doSelectFirstIfNotFound = false;
                }
                else if (propertyType == EditObjectProperty.Relation)
                {
                    value = Strings.None_Bracketed;
                    SelectedAlternative =
                        alternatives.First(kvp => kvp.Value == value);
                    doSelectFirstIfNotFound = false;
                }
            }

            if (doSelectFirstIfNotFound)
            {
                // With a definition or no dictionary, the selection is matched by text alone,
                // without falling back to the first entry; with no dictionary the definition
                // itself becomes the selected key.
                if (definition != null || alternatives == null)
                {
                    if (Alternatives != null)
                    {
                        // FirstOrDefault yields a pair with a null key and null text when nothing
                        // matches.
                        SelectedAlternative = Alternatives.FirstOrDefault(alt => alt.Value == value);
                    }
                    else
                    {
                        SelectedAlternative = new KeyValuePair<object, string>(definition, value);
                    }
                }
                else if (alternatives.Any(kvp => kvp.Value == value))
                {
                    SelectedAlternative =
                        alternatives.First(kvp => kvp.Value == value);
                }
                else
                {
                    // An empty dictionary gives the default pair with a null key, which leaves
                    // Code empty for Class, SubClass and Relation rows.
                    SelectedAlternative = alternatives.FirstOrDefault();
                }
            }

            // Order matters: the SelectedAlternative setter and Text both write Code, so Code is
            // assigned after them to keep the passed code, and IsModified is reset after the
            // setter marked it true.
            Text = value;
            Code = code;
            IsModified = false;
            IsEnabled = isEnabled;

            // Class rows raise one more SelectedAlternative notification after Text and Code are
            // settled.
            if (PropertyType == EditObjectProperty.Class)
            {
                OnPropertyChanged(SelectedAlternativeProperty);
            }
        }

        public EditObjectProperty PropertyType { get; }

        /// <summary>
        /// Localized label for the row; an enum value not listed throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string PropertyName
        {
            get
            {
                switch (PropertyType)
                {
                    case EditObjectProperty.Class:
                        return Strings.Class;
                    case EditObjectProperty.SubClass:
                        return Strings.Subclass;
                    case EditObjectProperty.ObjectId:
                        return Strings.ObjectId;
                    case EditObjectProperty.Symbol:
                        return Strings.Symbol;
                    case EditObjectProperty.GeoObjectType:
                        return Strings.GeoObjectType;
                    case EditObjectProperty.Relation:
                        return Strings.Relation;
                    case EditObjectProperty.RelatedObjectId:
                        return Strings.RelatedObjectId;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public bool IsModified { get; set; }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                // Code follows the text: setting Text to "12" leaves Code as "12" too.
                Code = value;
                OnPropertyChanged(TextProperty);
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(IsEnabledProperty);
            }
        }

        public KeyValuePair<object, string> SelectedAlternative
        {
            get
            {
                return _selectedAlternative;
            }
            set
            {
                // Keys compare by reference; a repeat of the same non-null key is ignored, but
                // null-keyed pairs are always applied and re-notified.
                if (_selectedAlternative.Key != null && _selectedAlternative.Key == value.Key) return;
                _selectedAlternative = value;
                IsModified = true;

                // Set defaults.
                if (PropertyType == EditObjectProperty.Class)
                {
                    // Class and SubClass take the code from the key's ObjectDef and fall back to
                    // empty when the key is not such a definition, for example a placeholder
                    // entry.
                    var classDef = _selectedAlternative.Key as IClassDef;
                    if (classDef != null && classDef.ObjectDef != null)
                    {
                        Code = classDef.ObjectDef.Code;
                    }
                    else
                    {
                        Code = string.Empty;
                    }
                }
                else if (PropertyType == EditObjectProperty.SubClass)
                {
                    var subClassDef = _selectedAlternative.Key as ISubClassDef;
                    if (subClassDef != null && subClassDef.ObjectDef != null)
                    {
                        Code = subClassDef.ObjectDef.Code;
                    }
                    else
                    {
                        Code = string.Empty;
                    }
                }
                else if (PropertyType == EditObjectProperty.Symbol)
                {
                    // Symbol and GeoObjectType leave Code untouched when the key is not the
                    // matching definition type.
                    var symbolDef = _selectedAlternative.Key as ISymbolDef;
                    if (symbolDef != null)
                    {
                        Code = symbolDef.Code.ToString();
                    }
                }
                else if (PropertyType == EditObjectProperty.GeoObjectType)
                {
                    var geoObjDef = _selectedAlternative.Key as IGeoObjectDef;
                    if (geoObjDef != null)
                    {
                        Code = geoObjDef.Code;
                    }
                }
                else if (PropertyType == EditObjectProperty.Relation)
                {
                    var relSelection = _selectedAlternative.Key as RelationSelection;
                    // Relation uses the rule's RelCode; a key that is not a RelationSelection or
                    // has no rule clears Code.
                    if (relSelection?.RelationRule != null)
                    {
                        Code = relSelection.RelationRule.RelCode;
                    }
                    else
                    {
                        Code = string.Empty;
                    }
                }
                OnPropertyChanged(SelectedAlternativeProperty);
            }
        }

        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                // No equality check, so every assignment raises the notification.
                _code = value;
                OnPropertyChanged(CodeProperty);
            }
        }

        public IDictionary<object, string> Alternatives
        {
            get
            {
                return _alternatives;
            }
            set
            {
                _alternatives = value;
                OnPropertyChanged(AlternativesProperty);
            }
        }

        public object Definition { get; }
    }
}
