/*
 * Selection folder node that labels itself with its child count and tracks whether all child
 * objects share one class. It listens to its own Children collection: every change raises a Name
 * notification, and CurrentClassMetaId holds the shared class id, or null when the folder is empty
 * or the classes are mixed. Classes come from GetSourceObject, so every child must be an object
 * node whose public id still resolves.
 */
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Components.ViewModels

{
    public class SelectionNodeTreeItemViewModel : ObjectTreeItemViewModel
    {
        public SelectionNodeTreeItemViewModel(IDbSession dbSession, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : base(dbSession, TreeItemNodeType.SelectionNode, Translations.Strings.SelectionFolder, parent, contextMenuBuilder)
        {
            Children.CollectionChanged += Children_CollectionChanged;

            CurrentClassMetaId = null;
        }

        /// <summary>
        /// Recomputes from scratch on Reset, or on removal while no shared class is known;
        /// otherwise it checks only the added items against the current class. Adding a class-5
        /// object to an empty folder sets 5, and then adding a class-7 object sets null.
        /// </summary>
        private void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(NameProperty);

            if (!Children.Any())
                CurrentClassMetaId = null;
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset
                    || e.OldItems != null && CurrentClassMetaId == null)
            {
                CurrentClassMetaId = null;
                if (!Children.Any())
                    return;

                CurrentClassMetaId = Children.First().GetSourceObject().ClassId;

                foreach (ObjectTreeItemViewModel description in Children)
                    if (description.GetSourceObject().ClassId != CurrentClassMetaId)
                    {
                        CurrentClassMetaId = null;
                        return;
                    }
            }
            if (e.NewItems != null)
                foreach (var item in e.NewItems)
                {
                    int toCompare = ((ObjectTreeItemViewModel)item).GetSourceObject().ClassId;

                    if (CurrentClassMetaId != null)
                            if (toCompare != CurrentClassMetaId)
                            {
                                CurrentClassMetaId = null;
                                return;
                            }
                    // With no shared class known and older children already present, an addition
                    // cannot establish one, so the mixed state stays.
                    if (CurrentClassMetaId == null && Children.Count > e.NewItems.Count)
                        return;

                    CurrentClassMetaId = toCompare;
                }
        }
        
        /// <summary>
        /// Computed from the child count, which is why every collection change raises NameProperty.
        /// </summary>
        public override string Name => $"{Translations.Strings.SelectionFolder} ({Children.Count})";
        public int? CurrentClassMetaId { get; private set; }

        public List<IObject> GetAllObjects()
        {
            return Children.Select(objectTreeItemViewModel => objectTreeItemViewModel.GetSourceObject()).ToList();
        }
    }
}
