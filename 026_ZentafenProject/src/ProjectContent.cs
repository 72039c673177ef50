/*
 * Base for named project items: it stores a name, raises a change notification when the name
 * really changes, and remembers the name it had before.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common;

namespace Zentafen.Project
{
    [DataContract(Name = "ProjectContent", Namespace = "http://www.heritage.example/Intrasis")]
    public abstract class ProjectContent : NotifyPropertyChangedBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        /// <summary>
        /// Property name passed with the change notification, so listeners can compare against it
        /// instead of a literal.
        /// </summary>
        public static string NameProperty => "Name";
        protected ProjectContent(string name)
        {
            // Sets the field directly, so the initial name raises no notification and leaves
            // PreviousName null.
            _name = name;
        }

        [DataMember(Name = "Name")]
        public string Name
        {
            get => _name;
            set
            {
                // Names that compare equal under the current culture are treated as no change:
                // PreviousName is kept and no event is raised.
                if (string.Compare(_name, value, StringComparison.CurrentCulture) == 0) return;
                PreviousName = _name;
                _name = value;
                OnPropertyChanged(NameProperty);
            }
        }

        /// <summary>
        /// Latest name you had.
        /// </summary>
        [XmlIgnore]
        internal string PreviousName { get; private set; }
    }
}
