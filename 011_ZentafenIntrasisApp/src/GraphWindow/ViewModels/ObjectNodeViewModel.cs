/*
 * Graph node for a single object, whose public ID serves as both DataId and displayed name, so it
 * matches only that key and lists only that ID. Info shows the subclass name, or the class name
 * when there is no subclass. The object's info text follows after a comma when it is non-blank and
 * differs ordinally from that name.
 */
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Imaging;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public sealed class ObjectNodeViewModel : GraphNodeViewModel
    {
        public ObjectNodeViewModel(IObject obj, ContextMenuBuilder contextMenuBuilder, NodeGrid grid) : base(
            obj.PublicId,
            contextMenuBuilder, ImgUtils.DbColorToColor(obj.Class.ObjectDef.Color), grid)
        {
            Name = obj.PublicId.ToString();
            var objectInfo = obj.ObjectInfo();
            var subClass = (obj.SubClass != null ? obj.SubClass.Name : obj.Class.Name) ?? "";
            if (!string.IsNullOrWhiteSpace(objectInfo) && string.CompareOrdinal(subClass, objectInfo) != 0)
            {
                Info = subClass + ", " + objectInfo;
            }
            else
            {
                Info = subClass ?? "";
            }

        }

        public override bool TryMatchKey(int key)
        {
            return key == DataId;
        }

        public override List<int> GetObjectIds()
        {
            return new List<int> { DataId };
        }
    }
}
