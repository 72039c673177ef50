using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.Map.Utils;

public static class BruTileHelper
{
	public static string GetRequestUrl(string url, string version = null)
	{
		var urladd = (url.Contains("?")) ? "&" : "?";

		return version == null
			? $"{url}{urladd}REQUEST=GetCapabilities&SERVICE=WMS" //-- No version specified
			: $"{url}{urladd}REQUEST=GetCapabilities&SERVICE=WMS&version={version}";
	}

	public static WmsSource CreateWmsLayer(this WmsCapabilities capabilities, WmsCapLayer wmsCapLayer, string serverUrl, ISpatialReference mapProjection, out string errorMessage)
	{
		errorMessage = null;
		// wmsCapLayer should not be null.
		if (wmsCapLayer == null)
		{
			return null;
		}

		// Selection of bounding box will occur as follows:
		// 1. If bounding box isn't set on layer level try find it in parent layer...
		// 2. If parent only explains projections and doesn't provide values, go through the layers and see if they all are ok...
		// 3. Fail if layer doesn't have any bounding box that matches the desired projection... this is what should happen...
		// anyway most cases the layer will have a bb, usually wms specifies, at least 1, so this case should seldomly occur...

		var bBx = wmsCapLayer.ChooseBoundingBox(mapProjection, allowDefault: false) ?? capabilities.Layer.ChooseBoundingBox(mapProjection, allowDefault: false);

		if (bBx == null)
		{
			for (var i = 0; i < wmsCapLayer.Layers.Count; i++)
			{
				WmsCapLayer subLayer = wmsCapLayer.Layers[i];
				var tmpBBox = subLayer.ChooseBoundingBox(mapProjection, allowDefault: false);

				// This might be a bit rough way of handling there is multiple layers with different bounding boxes...
				// Anyway this is just an attempt to get things working and at least not make it worse...
				if (i == 0)
				{
					if (tmpBBox != null)
					{
						bBx = tmpBBox;
					}
				}
				else if (tmpBBox != null)
				{
					if (bBx?.Srs != tmpBBox.Srs)
					{
						bBx = null;
						break;
					}
				}
			}
		}

		var extent = (Envelope3D)null;
		var epsg = -1;

		if (bBx == null)
		{
			if (!HaveMatchingSrs(wmsCapLayer.Src, mapProjection, out epsg))
			{
				errorMessage = "Failed to find matching projection, current map : " + (mapProjection?.Name ?? "<Not Set>");
				Kernel32.DebugLog(errorMessage);
				return null;
			}

			// CRS:84 is preferred because ParseEpsg maps it to 4326.
			bBx = wmsCapLayer.BoundingBoxes.Values.FirstOrDefault(bx => bx.Srs == "CRS:84") ?? wmsCapLayer.BoundingBoxes.Values.FirstOrDefault();
			if (bBx == null)
			{
				errorMessage = "Failed to find a bounding box for the layer.";
				Kernel32.DebugLog(errorMessage);
				return null;
			}

			var epsgBb = -1;
			// get extents after change all bounding box are same.
			if (bBx != null && ParseEpsg(bBx.Srs, out epsgBb))
			{
				if (wmsCapLayer.LatLonBoundingBox != null)
				{
					// As a fallback the global bounding box is used.
					// Hopefully this bounding box should be larger then the other boxes.
					var wmsBox = new Envelope3D(wmsCapLayer.LatLonBoundingBox.MinX, wmsCapLayer.LatLonBoundingBox.MaxX, wmsCapLayer.LatLonBoundingBox.MinY, wmsCapLayer.LatLonBoundingBox.MaxY);
					extent = wmsBox.Transform(4326, epsg);
				}
				else
				{
					var wmsEnv = new Envelope3D(bBx.MinY, bBx.MaxY, bBx.MinX, bBx.MaxX);
					extent = wmsEnv.Transform(epsgBb, epsg);
				}
			}
		}
		else
		{
			if (!ParseEpsg(bBx.Srs, out epsg))
			{
				Kernel32.DebugLog("Failed to determine coordinate system for the layer.");
				return null;
			}
		}

		// An empty Layers string means the whole service is requested, not one named layer.
		var newLayer = new WmsSource("WMS provider")
		{
			Layers = "", //All layer are used because onwe layer is simply the entire service / WmsCapabilities
			Epsg = epsg,
			BaseUrl = serverUrl,
			// Sometimes the GetCapabilities requestUrl doesn't equal the base url,
			// for instance if the address has to be made golobal...
			ServiceUrl = capabilities.ServiceUrl,
			Format = capabilities.GetFormat(),
			// This is not really true... seems to be possible to declare multiple layers at once,
			// But not currently used...
			Name = wmsCapLayer.Title,
			WmsCapabilities = capabilities
		};

		// If we use extent we don't need to fire a getExtents operation on server afterwards...
		if (extent == null)
		{
			// Only a box chosen here, with no precomputed extent, is checked against the
			// projection's extent and possibly swapped.
			bBx = FlitIfNeeded(bBx, mapProjection, true, out bool wasFlipped);
			if (wasFlipped)
			{
				Kernel32.DebugLog("Switching XY for WMS: " + serverUrl);
				newLayer.BoundingBoxOrder = default;
			}
			newLayer.BoundingBox = new Envelope3D(bBx.MinX, bBx.MaxX, bBx.MinY, bBx.MaxY);
		}
		else
		{
			newLayer.BoundingBox = extent;
		}

		// Whenever epsg is known, this replaces any order set during the flip above.
		if (epsg != -1)
		{
			newLayer.BoundingBoxOrder = WmsBoundingBoxOrderMgr.GetWmsBoundingBoxOrder(epsg);
		}

		return newLayer;
	}

	public static WmsBoundingBox ChooseBoundingBox(this WmsCapLayer layer, ISpatialReference mapProjection, bool allowDefault = true, bool flipIfNeeded = false)
	{
		// If no projection is provided we just choose the first one...
		if (mapProjection == null)
		{
			// With no projection the first box is returned whatever its SRS, or null when there
			// are none.
			return layer.BoundingBoxes.FirstOrDefault().Value;
		}

		// Go through all boxes, use first one that matches otherwise use the fallback.
		// if we don't have a fall back large boxes might lead to that the wrong extent is chosen.

		// If no boxes what so ever, check the layers and create an union.
		// Enables to load layer without extent in on start file.
		if (layer.BoundingBoxes.Count == 0 && layer.Layers.Count > 0)
		{
			var boxes = layer.Layers.Select(lyr => lyr.ChooseBoundingBox(mapProjection, allowDefault: false, flipIfNeeded: false)).Where(bBox => bBox != null).ToList();
			if (boxes.Count > 0)
			{
				// Union of all boxes...
				var bBox = WmsBoundingBox.Union(boxes);
				return flipIfNeeded ? FlitIfNeeded(bBox, mapProjection, log: false, out _) : bBox;
			}
			// fallthrough intended
		}
		
		foreach (var box in layer.BoundingBoxes)
		{
			if (IsSameProjection(box, mapProjection))
			{
				var bBox = box.Value;
				return flipIfNeeded ? FlitIfNeeded(bBox, mapProjection, log: false, out _) : bBox;
			}
		}

		if (!allowDefault)
		{
			return null;
		}

		var bBx = layer.BoundingBoxes.FirstOrDefault();
		return bBx.Value;
	}

	public static WmsBoundingBox FlitIfNeeded(WmsBoundingBox bBox, ISpatialReference mapProjection, bool log, out bool wasFlipped)
	{
		wasFlipped = false;
		// A missing projection, or one whose Tag is not a number, can't be checked, so the box is returned
		// unchanged and wasFlipped stays false.
		if (!int.TryParse(mapProjection?.Tag, out int srid))
		{
			return bBox;
		}

		var projExtent = MapUtils.GetExtentFromSrid(srid);
		if (log)
		{
			Kernel32.DebugLog("projExtent: " + projExtent.ToWkt());
			Kernel32.DebugLog("box: " + bBox.ToWkt());
		}

		// A box that does not overlap the projection's valid extent at all is taken to have its
		// axes swapped.
		if (!projExtent.Intersects(bBox))
		{
			// It is highly improbable that is no overlap between extent and the current map. So just flip it...
			bBox.SwitchXY();
			if (log)
			{
				Kernel32.DebugLog("new box: " + bBox.ToWkt());
			}
			wasFlipped = true;
		}

		return bBox;
	}

	private static bool HaveMatchingSrs(List<string> srs, ISpatialReference mapProjection, out int epsg)
	{
		epsg = -1;
		// Matches only the exact "EPSG:" plus Tag form; other spellings of the same system are not
		// recognized.
		var projCrs = "EPSG:" + mapProjection.Tag;

		if (!srs.Contains(projCrs))
		{
			return false;
		}

		// This might fail which means that we will fail later... but EPSG:3450000 - "3450000" etc. should be available.
		if (!int.TryParse(mapProjection.Tag, out epsg))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Tests to see if box is the same projection as the current map projection.
	/// </summary>
	/// <param name="box"></param>
	/// <param name="mapProjection"></param>
	/// <returns></returns>
	private static bool IsSameProjection(KeyValuePair<string, WmsBoundingBox> box, ISpatialReference mapProjection)
	{
		var epsg = -1;
		if (!ParseEpsg(box.Key, out epsg))
		{
			return false;
		}

		// When the map has an EPSG tag only a textual match counts; a full spatial-reference
		// comparison runs only when there is no tag.
		if (!string.IsNullOrEmpty(mapProjection.Tag))
		{
			return mapProjection.Tag == epsg.ToString();
		}

		var newRef = new SpatialReference();
		return newRef.ImportFromEpsg(epsg) && newRef.IsSame(mapProjection);
	}

	/// <summary>
	/// Gets the epsg code from a crs string.
	/// </summary>
	/// <param name="crs"></param>
	/// <param name="epsg"></param>
	/// <returns></returns>
	private static bool ParseEpsg(string? crs, out int epsg)
	{
		epsg = -1;
		// Special exception where this is so wide spread I guess it much be included...
		const string Crs84 = "CRS:84";
		if (crs == Crs84)
		{
			epsg = 4326;
			return true;
		}

		// Strings of five characters or fewer are rejected, so "EPSG:" alone and similar short
		// values fail before parsing.
		if (string.IsNullOrWhiteSpace(crs) || crs.Length <= 5)
		{
			return false;
		}

		var separatorIndex = crs.IndexOf(':');
		if (separatorIndex == -1)
		{
			return false;
		}
		// Everything after the first colon must be an integer; for example "EPSG:3006" gives 3006,
		// while a URN with more colons fails.
		return int.TryParse(crs[(separatorIndex + 1)..], out epsg);
	}
}
