/*
 * Abstract base for layer sources that implements ILayerSource with plain auto-properties and no
 * logic of its own. Derived types set Id, and GeometryType through its protected internal setter,
 * and may draw ids from the static NextId counter that all of them share. LocalDatasetName returns
 * an empty string for every instance.
 */
using System;
using Zentafen.Db.Common.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;
using MapWinGIS;
using IEnvelope = Zentafen.Map.Interfaces.IEnvelope;
using ISpatialReference = Zentafen.Map.Interfaces.ISpatialReference;

namespace Zentafen.Map.Entities
{
    public abstract class LayerSource : ILayerSource
    {
        /// <summary>
        /// Only derived types can assign it.
        /// </summary>
        public int Id { get; protected set; }

        /// <summary>
        /// Static, so one counter serves every derived type; it starts at 1.
        /// </summary>
        protected static int NextId = 1;

        #region IDataSource Interface Members

        public String LocalDatasetName => "";

        public GeometryType GeometryType { get; protected internal set; }

        #endregion

        #region INativeImplementable Interface Members
        public object InternalObject { get; }

        public string LastError { get; }
        #endregion

        #region ISerializableComWrapper Interface Members

        public string Tag { get; set; }

        #endregion

        #region IVectorLayerSource Interface Members

        public string Name { get; }

        public string Filename { get; }

        public string OpenDialogFilter { get; }

        public InternalLayerType LayerType { get; }

        public string ToolTipText { get; }

        public bool IsVector { get; }

        public bool IsRaster { get; }

        public IGlobalListener Callback { get; set; }

        public IEnvelope Envelope { get; }

        public ISpatialReference Projection { get; }

        public bool IsEmpty { get; }

        public string SizeInfo { get; }

        #endregion
    }
}
