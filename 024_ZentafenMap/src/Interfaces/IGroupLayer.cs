using Zentafen.Map.Entities;
using Zentafen.Map.Map;
using System.Collections.Generic;

namespace Zentafen.Map.Interfaces
{
	/// <summary>
	/// Interface Zentafen.Map.IGroupLayer v3.0 (COM interface IZentafenGroupLayer v2.0)
	/// </summary>
	public interface IGroupLayer : ILayer, IChildLayer
	{
		#region Properties
		/// <summary>
		/// IZentafenGroupLayer.get_Layer v2.0
		/// </summary>
		LayerCollection Layer { get; set; }

		/// <summary>
		/// IZentafenGroupLayer.get_Count v2.0
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Returns true when this is a .qlr group layer from a qlf-file
		/// </summary>
		bool IsQlrGroupLayer { get; }

		/// <summary>
		/// Returns true when this is a .qlr group layer
		/// (from a qlf-file) or when a parent is a qlr group layer
		/// </summary>
		bool IsQlrGroupLayerOrParentIs { get; }

		/// <summary>
		/// Returns the Qlr filename or null
		/// </summary>
		string QlrFileName { get; }

		/// <summary>
		/// Read-only here; change it through SetInvalidSource.
		/// </summary>
		bool InvalidSource { get; }

		#endregion


		#region Methods

		/// <summary>
		/// IZentafenGroupLayer.Add v3.0
		/// </summary>
		void Add(ILayer layer);

		/// <summary>
		/// IZentafenGroupLayer.get_Layer v3.0
		/// </summary>
		ILayer get_Layer(int index);

		/// <summary>
		///  This method supports DragAndDrop=>MapTree=>WpfMapTreeControl<see cref="DropSurfaceRect"/>
		/// </summary>
		void InsertLayerInGroup(ILayer layer, bool autoArrange = true, int position = -1);

		/// <summary>
		/// This method supports DragAndDrop=>MapTree=>WpfMapTreeControl<see cref="DropSurfaceRect"/>
		/// </summary>
		/// <param name="layer"></param>
		/// <param name="layerFound"></param>
		/// <returns></returns>
		int GetPosLayerCountInGroup(ILayer layer, out bool layerFound);

		/// <summary>
		/// IZentafenLayerCollection.Delete v3.0
		/// </summary>
		void Delete(ILayer layer);

		/// <summary>
		/// Sets the visibility to false for all (root and child) layers
		/// that are normal or qlr child layer visible (non-reference setting).
		/// This supports qlr-behaviour, since they contain
		/// *all* possible layers that are organized in a sub-group with visiblity setting true
		/// by default, no matter if they are visible at start or not
		/// </summary>
		void PopulateVisibleDown(bool visible);

		/// <summary>
		/// Clears the underlying MapInfoLayerCollection (flattens the UI Tree Structure) 
		/// </summary>
		void Clear();

		bool AreEqual(IGroupLayer grpLayer);

		/// <summary>
		/// All GroupLayer(s) must be children of a (WPF) Map
		/// </summary>
		void SetMap(WpfMapControl mapControl);

		void SetInvalidSource(bool invalidSource);

		int GetMinimumPosition();

		IDataSourceLayer GetDataSourceLayer(string mapLayerId);

		/// <summary>
		/// Gets the underlying (possibly nested) qlr group layer's qlrfilename
		/// </summary>
		/// <returns>null if not below a qlr group layer</returns>
		string GetQlrFileName();

		/// <summary>
		/// Nesting is lost in the result; walk Layer or get_Layer when the tree structure matters.
		/// </summary>
		List<ILayer> GetChildLayersAsFlattenedList();

		#endregion
	}
}
