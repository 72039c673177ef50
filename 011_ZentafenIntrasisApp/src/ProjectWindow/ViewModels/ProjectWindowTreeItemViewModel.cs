/*
 * Represents one node of the project window tree, wrapping either a project content item (a GIS
 * view, layout, database view or graph) or a named grouping node with no content. Each node picks
 * an icon by its node type, starts with an empty Children collection and gets its context menu
 * from a builder delegate passed to the constructor. Renames flow both ways: setting Name writes
 * through to GIS view or layout content, and a Name change raised by GIS view, layout or graph
 * content updates the node. Only GIS view and layout nodes are editable. InvalidSource flags a GIS
 * view whose map file is missing, and a layout node copies the flag from its parent when it is
 * created.
 */
using Zentafen.Imaging;
using Zentafen.Project;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Media.Imaging;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class ProjectWindowTreeItemViewModel : BaseViewModel
    {
        public static string NameProperty => nameof(Name);
        public static string IsExpandedProperty => nameof(IsExpanded);
        public static string IsSelectedProperty => nameof(IsSelected);
        public static string IsInEditModeProperty => nameof(IsInEditMode);
        public static string InvalidSourceProperty => nameof(InvalidSource);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSelected;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExpanded;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isInEditMode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _invalidSource;

        /// <summary>
        /// The equality check ends the round trip: writing the content's name raises its change
        /// event, Content_PropertyChanged sets Name back to the same value, and this setter
        /// returns. Graph and database view content are not renamed from here.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                    return;

                _name = value;

                if (GISViewContent != null)
                    GISViewContent.Name = _name;
                else if (LayoutContent != null)
                    LayoutContent.Name = _name;

                OnPropertyChanged(NameProperty);
            }
        }
        public ProjectWindowTreeItemViewModel Parent { get; }

        public ProjectContent Content { get; }
        /// <summary>
        /// These casts give null when the node wraps another content type or, for grouping nodes,
        /// no content at all.
        /// </summary>
        public GisViewContent GISViewContent => Content as GisViewContent;
        public LayoutContent LayoutContent => Content as LayoutContent;
        public GraphContent GraphContent => Content as GraphContent;
        public DatabaseViewContent DatabaseViewContent => Content as DatabaseViewContent;

        public ProjectWindowTreeItemType NodeType { get; }

        public BitmapImage Icon { get; private set; }
        public ObservableCollection<ProjectWindowTreeItemViewModel> Children { get; private set; }

        public List<MenuItem> ContextMenu { get; private set; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;

                _isExpanded = value;
                OnPropertyChanged(IsExpandedProperty);
            }
        }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }

        public bool IsEditable { get; private set; }
        /// <summary>
        /// When the node is not editable, the value is ignored, but the change is still raised so a
        /// bound view reads back the unchanged value.
        /// </summary>
        public bool IsInEditMode
        {
            get => _isInEditMode;
            set
            {
                if (IsEditable)
                    _isInEditMode = value;

                OnPropertyChanged(IsInEditModeProperty);
            }
        }

        public bool InvalidSource
        {
            get => _invalidSource;
            set
            {
                _invalidSource = value;
                OnPropertyChanged(InvalidSourceProperty);
            }
        }

        /// <summary>
        /// Writing _name directly avoids writing back to the content or raising a change during
        /// construction. A layout node reads parent.InvalidSource, so it needs a non-null parent.
        /// Any content type not handled below throws NotSupportedException. The node subscribes to
        /// the content's change event before Init runs.
        /// </summary>
        public ProjectWindowTreeItemViewModel(ProjectContent content, ProjectWindowTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            Content = content;
            _name = content.Name;
            Parent = parent;
            IsEditable = false;

            if (content is GisViewContent gisViewContent)
            {
                NodeType = ProjectWindowTreeItemType.GISView;
                IsEditable = true;
                // A null map file name does not count as invalid; only a set name pointing to a
                // file that does not exist does.
                InvalidSource = gisViewContent.MapFileName != null && !File.Exists(gisViewContent.MapFileName);
            }
            else if (content is LayoutContent)
            {
                NodeType = ProjectWindowTreeItemType.Layout;
                IsEditable = true;
                InvalidSource = parent.InvalidSource;
            }
            else if (content is DatabaseViewContent)
            {
                NodeType = ProjectWindowTreeItemType.DatabaseView;
            }
            else if (Content is GraphContent)
            {
                NodeType = ProjectWindowTreeItemType.Graph;
            }
            else
                throw new NotSupportedException();

            Content.PropertyChanged += Content_PropertyChanged;
            Init(contextMenuBuilder);
        }

        /// <summary>
        /// Used for grouping and root nodes. Content stays null, so a rename changes only the node.
        /// </summary>
        public ProjectWindowTreeItemViewModel(string name, ProjectWindowTreeItemType nodeType, ProjectWindowTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            _name = name;
            Parent = parent;
            NodeType = nodeType;
            IsEditable = false;
            Init(contextMenuBuilder);
        }

        /// <summary>
        /// Any node type not listed below gets the "NoIcon" image. The builder runs last, after
        /// NodeType and Children are set, so it can read them from the node. Without a builder,
        /// ContextMenu stays null.
        /// </summary>
        private void Init(ContextMenuBuilder contextMenuBuilder)
        {
            switch (NodeType)
            {
                case ProjectWindowTreeItemType.Root:
                    Icon = ImageCacheMgr.GetImage("Intrasis");
                    break;
                case ProjectWindowTreeItemType.DatabaseView:
                    Icon = ImageCacheMgr.GetImage("Database");
                    break;
                case ProjectWindowTreeItemType.DatabaseViewGroup:
                    Icon = ImageCacheMgr.GetImage("FolderDb");
                    break;
                case ProjectWindowTreeItemType.GISView:
                    Icon = ImageCacheMgr.GetImage("World");
                    break;
                case ProjectWindowTreeItemType.GISViewsGroup:
                    Icon = ImageCacheMgr.GetImage("FolderWorld");
                    break;
                case ProjectWindowTreeItemType.Layout:
                    Icon = ImageCacheMgr.GetImage("Layout");
                    break;
                case ProjectWindowTreeItemType.LayoutsGroup:
                    Icon = ImageCacheMgr.GetImage("FolderLayout");
                    break;
                case ProjectWindowTreeItemType.Graph:
                    Icon = ImageCacheMgr.GetImage("Graph");
                    break;
                case ProjectWindowTreeItemType.GraphsGroup:
                    Icon = ImageCacheMgr.GetImage("FolderGraph");
                    break;
                default:
                    Icon = ImageCacheMgr.GetImage("NoIcon");
                    break;
            }

            Children = new ObservableCollection<ProjectWindowTreeItemViewModel>();
            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public delegate List<MenuItem> ContextMenuBuilder(ProjectWindowTreeItemViewModel sender);

        /// <summary>
        /// Only a Name change is acted on. Database view content is not matched here, so its
        /// renames do not reach the node.
        /// </summary>
        private void Content_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            var gisViewContent = sender as GisViewContent;
            var layoutContent = sender as LayoutContent;
            var graphContent = sender as GraphContent;

            if (e.PropertyName == ProjectContent.NameProperty)
            {
                if (gisViewContent != null)
                    Name = gisViewContent.Name;
                else if (layoutContent != null)
                    Name = layoutContent.Name;
                else if (graphContent != null)
                    Name = graphContent.Name;
            }
        }
    }
}
