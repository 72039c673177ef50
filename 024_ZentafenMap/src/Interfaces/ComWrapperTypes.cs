/*
 * Most interfaces here add nothing to IComWrapper; only IFeatureSet adds a member, SelectionColor.
 * Code that needs the engine object reaches it through InternalObject. ComWrapper stores that
 * object in its constructor, and each partial class passes its constructor argument straight to
 * it. Their other members live in other partial declarations; RasterColorScheme, for example,
 * casts InternalObject to a GridColorScheme.
 */
using Zentafen.Map.Interfaces;

// Program-level wrappers of MapWinGIS COM objects that WrapperUtils and IGeometryStyle name and no
// part holds; each carries only its wrapped object (InternalObject), which WrapperUtils unwraps.
namespace Zentafen.Map.Interfaces
{
    public interface IFeatureCategory : IComWrapper { }
    public interface IImageSource : IComWrapper { }
    public interface IAttributeField : IComWrapper { }
    public interface ILabelStyle : IComWrapper { }
    public interface IFeatureSet : IComWrapper
    {
        System.Drawing.Color SelectionColor { get; set; }
    }
    public interface IAttributeTable : IComWrapper { }
    /// <summary>
    /// This interface and IGeometryMarkerStyle do not derive from IComWrapper, so they carry no
    /// InternalObject.
    /// </summary>
    public interface IGeometryFillStyle { }
    public interface IGeometryMarkerStyle { }
}

namespace Zentafen.Map.Entities
{
    public abstract class ComWrapper : IComWrapper
    {
        /// <summary>
        /// The object is stored as given, with no null or type check, so a wrong object type only
        /// fails where a subclass casts it.
        /// </summary>
        protected ComWrapper(object internalObject) => InternalObject = internalObject;
        /// <summary>
        /// Get-only, so a wrapper keeps the same engine object for its whole life.
        /// </summary>
        public object InternalObject { get; }
    }
    public partial class ColorRamp(object o) : ComWrapper(o) { }
    public partial class GridSourceHeader(object o) : ComWrapper(o) { }
    public partial class RasterColorScheme(object o) : ComWrapper(o) { }
    public partial class RasterInterval(object o) : ComWrapper(o) { }
    public partial class Vector3D(object o) : ComWrapper(o) { }
    public partial class SimpleLine(object o) : ComWrapper(o) { }
    public partial class CompositeLine(object o) : ComWrapper(o) { }
    public partial class FieldOperationList(object o) : ComWrapper(o) { }
}

namespace Zentafen.Map.Enums
{
    /// <summary>Vertex marker shape (MapWinGIS tkVertexType).</summary>
    public enum VertexType { Square = 0, Circle = 1 }
}
