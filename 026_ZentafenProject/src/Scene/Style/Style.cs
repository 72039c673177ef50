/*
 * Abstract base of every scene style: each subclass names its style kind and geometry kind, builds
 * its legend entries and copies itself. The KnownType list lets DataContractSerializer write and
 * read these subclasses wherever a member is typed as Style.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zentafen.Common;
using Zentafen.Db.Common;

namespace Zentafen.Project.Scene.Style
{
    /// <summary>
    /// Base of the styles a scene layer or model is drawn with (SceneLayer.LayerStyle).
    /// </summary>
    [Serializable]
    [DataContract(Name = "Style", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    [KnownType(typeof(SinglePointStyle))]
    [KnownType(typeof(SinglePolylineStyle))]
    [KnownType(typeof(SinglePolygonStyle))]
    [KnownType(typeof(UniqueValueStyle))]
    [KnownType(typeof(GraduateColorStyle))]
    [KnownType(typeof(GraduateSymbolStyle))]
    public abstract class Style : NotifyPropertyChangedBase
    {
        public abstract StyleType StyleType { get; }
        public abstract GeoObjectType GeoObjectType { get; }
        public abstract List<SceneSymbolInfo> MakeSceneSymbolInfos();
        public abstract Style Clone();
    }
}
