/*
 * Graph node that stands for a whole class and gathers the public IDs of that class's objects; the
 * base gets the class meta id as DataId and the class color. Info shows the set's size after each
 * add, and key matching and ID lists read the same set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class ClassNodeViewModel : GraphNodeViewModel
    {
        /// <summary>
        /// A set, so adding the same public ID twice leaves the count in Info unchanged.
        /// </summary>
        private readonly HashSet<int> _objectPublicIds = new HashSet<int>();

        public ClassNodeViewModel(IObject obj, ContextMenuBuilder contextMenuBuilder, NodeGrid grid) :
            base(obj.Class.MetaId, contextMenuBuilder, ImgUtils.DbColorToColor(obj.Class.ObjectDef.Color), grid)
        {
            Name = obj.Class.Name;
            AddObject(obj.PublicId);
            Info = string.Format(Strings._0_objects, 1);
        }

        public override string Name
        {
            // A root shows an ID from the set instead of the class name; the constructor
            // guarantees the set holds at least one.
            get => IsRoot ? _objectPublicIds.First().ToString() : base.Name;
            protected set => base.Name = value;
        }

        public bool ContainsObject(int publicId)
        {
            return _objectPublicIds.Contains(publicId);
        }

        public void AddObject(int publicId)
        {
            _objectPublicIds.Add(publicId);
            Info = string.Format(Strings._0_objects, _objectPublicIds.Count);
        }

        public override bool TryMatchKey(int key)
        {
            return _objectPublicIds.Contains(key);
        }

        public override List<int> GetObjectIds()
        {
            return _objectPublicIds.ToList();
        }
    }
}
