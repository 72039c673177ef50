using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Project.Layout;
using Zentafen.Translations;

namespace Zentafen.Project
{
    /// <summary>
    /// A layout that a user can create from an IMapContent in an IGisViewContent.
    /// </summary>
    [Serializable]
    [DataContract(Name = nameof(LayoutContent), Namespace = "http://www.agency.example/Intrasis")]
    public class LayoutContent : ProjectContent
    {
        /// <summary>
        /// NonSerialized on the backing field keeps subscribers out of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<EventArgs> NeedLayout;

        /// <summary>
        /// Dirty state is not serialized, so a loaded layout always starts clean.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _isLayoutDirty;

        #region IHasProperties

        public static string IsLayoutDirtyProperty => nameof(IsLayoutDirty);
        #endregion IHasProperties

        public LayoutContent() : base(Strings.Layout)
        {
        }

        /// <summary>
        /// Marks the layout as new; the view content is used only for its name, which
        /// GetDefaultName ignores.
        /// </summary>
        public LayoutContent(GisViewContent gc) : base(GetDefaultName(gc.Name))
        {
            IsNew = true;
        }

        /// <summary>
        /// Return a default name.
        /// </summary>
        /// <param name="gcName"></param>
        /// <returns></returns>
        internal static string GetDefaultName(string gcName)
        {
            // Every default name is the same text whatever view it came from.
            return Strings.Layout;
        }

        [XmlIgnore]
        public bool IsNew { get; set; }

        [XmlIgnore]
        public bool IsLayoutDirty
        {
            get => _isLayoutDirty;

            set
            {
                _isLayoutDirty = value;
                // Raised on every assignment, even when the value does not change.
                OnPropertyChanged(IsLayoutDirtyProperty);
            }
        }

        [DataMember]
        public LayoutElements LayoutElements { get; set; }

        /// <summary>
        /// Saved selected layout item style name.
        /// </summary>
        [DataMember(Name = "SelectedLayoutItemStyle", IsRequired = false)]
        public string SelectedLayoutItemStyle { get; set; }

        /// <summary>
        /// A new name is set; LayoutElements and the selected style are copied onto the
        /// new instance.
        /// </summary>
        public LayoutContent Clone(GisViewContent gisViewContent)
        {
            return new LayoutContent(gisViewContent)
            {
                Name = string.Format(Strings.CloneOf_0, Name),
                LayoutElements = LayoutElements,
                SelectedLayoutItemStyle = SelectedLayoutItemStyle,
                IsNew = false
            };
        }

        /// <summary>
        /// Subscribers rebuild the layout; nothing happens if none are attached.
        /// </summary>
        public void RequestLayout()
        {
            NeedLayout?.Invoke(this, EventArgs.Empty);
        }
    }
}
