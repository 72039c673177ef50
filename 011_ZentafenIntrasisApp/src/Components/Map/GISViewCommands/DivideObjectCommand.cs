/*
 * Lets the user sketch a polyline over the one selected map feature and split that feature along
 * it, replacing the original with the pieces. Each mouse-up adds a projected vertex to _points and
 * redraws; each mouse-move redraws with a trailing segment to the cursor; a double-click turns the
 * vertices into a LineString, splits the target, and writes the pieces. The pieces go into the
 * target's shapefile with Z values rebuilt from the original and its attributes copied. Activate
 * hooks the three map events and Deactivate unhooks them. _targetFeature and _targetShapefile are
 * set by ValidateSplitPreConditions on every click and read later by SplitFeature and
 * AddGeometriesToShapefile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using System.Drawing;
using AxMapWinGIS;
using Zentafen.SystemUtils;
using NetTopologySuite.Geometries;
using Zentafen.Geometry;
using MapWinGIS;
namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
	using Geometry = NetTopologySuite.Geometries.Geometry;
	using Point = NetTopologySuite.Geometries.Point;

	public class DivideObjectCommand : DrawToolBase
	{
		private readonly EditViewMapViewModel _editViewMapVm;
		private readonly IDbSession _dbSession;
		/// <summary>
		/// Set on each mouse-up by ValidateSplitPreConditions, so it always refers to the feature
		/// selected at the latest click.
		/// </summary>
		private IFeature _targetFeature;
		private IShapefile _targetShapefile;
		/// <summary>
		/// Null means no sketch is in progress; mouse-move and double-click do nothing until the
		/// first mouse-up creates the list.
		/// </summary>
		private List<MapWinGIS.Point>? _points;
		/// <summary>
		/// Handle of the temporary drawing layer holding the sketch, or -1 when none exists.
		/// </summary>
		private int _layerHandle;
		private readonly int _lineWidth;
		private readonly uint _lineColor;
		private readonly uint _vertexColor;
		private readonly int _vertexSize;

		public DivideObjectCommand(WpfMapControl mapControl, EditViewMapViewModel editViewMapViewModel, IDbSession dbSession)
			: base(mapControl)
		{
			_editViewMapVm = editViewMapViewModel;
			_dbSession = dbSession;
			_layerHandle = -1;
			_lineWidth = 2;
			_lineColor = ColorUtils.ColorToUInt(Color.DarkGoldenrod);
			_vertexColor = ColorUtils.ColorToUInt(Color.Blue);
			_vertexSize = 5;
		}

		private void Map_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
		{
			// The selection is rechecked on every click, so changing the selection mid-sketch
			// retargets the split, and a click with no single selected object is dropped without
			// adding a vertex.
			if (ValidateSplitPreConditions() == false)
			{
				return;
			}
			double projX = 0d;
			double projY = 0d;
			// Converts the screen pixel position into map projection coordinates, the same space
			// as the features.
			Map.PixelToProj(e.x, e.y, ref projX, ref projY);

			PointClass newPoint = new PointClass();
			{
				newPoint.x = projX;
				newPoint.y = projY;
			}
			if (_points == null)
			{
				_points = new List<MapWinGIS.Point>();
			}
			_points.Add(newPoint);

			Draw();
		}

		private void Map_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
		{
			if (_points == null)
			{
				return;
			}
			double projX = 0d;
			double projY = 0d;
			Map.PixelToProj(e.x, e.y, ref projX, ref projY);

			// The cursor position is only drawn, never stored, giving a rubber-band segment from
			// the last vertex.
			Draw(projX, projY);
		}

		private void Map_DblClick(object? sender, EventArgs e)
		{
			if (_points == null)
			{
				return;
			}
			// Every vertex gets Z and M of 0; the Z used in the new pieces is worked out later
			// from the original feature.
			Coordinate[] coordinate = new Coordinate[_points.Count];
			for (int i = 0; i < _points.Count; i++)
			{
				coordinate[i] = new CoordinateZM(_points[i].x, _points[i].y, 0.0, 0.0);
			}
			LineString lineString = new LineString(coordinate);
			// A split happens only if the sketch is valid, simple and non-empty, crosses the
			// target, and yields at least one piece.
			if (ValidateSplitLine(lineString) && this.SplitFeature(lineString, out List<Geometry>? newGeometries))
			{
				// ignore multi part geometries
				if (ContainsMultiFeaturePartGeometry(newGeometries) == false)
				{
					//	-- save Reference geometry
					Geometry referenceGeometry = MapWinGisGeomExtensions.ToGeometry(this._targetFeature.Shape, _editViewMapVm.Srid, false, null);
					// Kept on the view model so polygon pieces can copy M values from it;
					// AddGeometriesToShapefile clears it again.
					_editViewMapVm.ReferenceGeometry = referenceGeometry;
					//	-- get intersection points
					List<Point> intersectionPoints = IntersectionPointsZ(referenceGeometry, lineString);

					
					AddGeometriesToShapefile(newGeometries, intersectionPoints);
				}
				else
				{
					DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.MultiPartGeometryDetectedDivide, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			// Cleanup runs whether or not the split succeeded, and the tool then switches back to
			// pan, so each divide takes exactly one sketch.
			_points = null;
			Map.ClearDrawing(_layerHandle);
			_layerHandle = -1;
			Map.Redraw();

			// deactivate
			MapControl.SetMapTool(MapTool.Pan);
			_editViewMapVm.DivideGeoObjectActive = false;
		}

		/// <summary>
		/// Rebuilds the whole sketch on each call: drops the old drawing layer, creates a new
		/// spatially referenced one, draws every vertex and the line through them, plus a segment
		/// to lastX/lastY when given.
		/// </summary>
		private void Draw(double? lastX = null, double? lastY = null)
		{
			if (_points is not { Count: > 0 })
			{
				return;
			}
			if (_layerHandle != -1)
			{
				Map.ClearDrawing(_layerHandle);
			}
			_layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

			foreach (var point in _points)
			{
				DrawPoint(_layerHandle, point.x, point.y, _vertexColor, _vertexSize);
			}
			DrawLine(_layerHandle, _points, lastX, lastY, _lineColor, _lineWidth);
		}

		private static bool ContainsMultiFeaturePartGeometry(IEnumerable<Geometry> newGeometries)
		{
			// A single multipart piece rejects the whole split, so nothing is added or deleted.
			return newGeometries.Any(geom => geom.OgcGeometryType == OgcGeometryType.MultiPolygon || geom.OgcGeometryType == OgcGeometryType.MultiLineString);
		}

		private static bool ValidateSplitLine(LineString lineString)
		{
			// IsSimple rejects a sketch that crosses itself, such as a loop drawn back over its
			// own path.
			return lineString.IsValid && !lineString.IsEmpty && lineString.IsSimple;
		}

		/// <summary>
		/// Collects the points that decide Z in the new pieces: both ends of the intersection line
		/// or of each part, or the single intersection point, plus the sketch vertices inside the
		/// feature, whose Z is the average of the three nearest feature vertices. Any collected
		/// point within tolerance of a feature segment then has its Z replaced by interpolation
		/// along that segment. Every point gets the same M.
		/// </summary>
		private static List<Point> IntersectionPointsZ(Geometry geometryToBeSplit, LineString splitLine)
		{
			// The intersection must come back as a LineString, a MultiLineString or a Point; any
			// other result, such as an empty one, throws.
			Geometry intersection = geometryToBeSplit.Intersection(splitLine);
			LineString? intersectionLine = intersection as LineString;
			List<Point> result = new List<Point>();

			// Combines the three creation flags into the single M value stamped on every collected
			// point.
			double m = MapUtils.MakeMvalue(MapUtils.MValue1StCreate.CreateFromLine, MapUtils.MValue2NdMove.Static, MapUtils.MValue3RdZMethod.BothPoints);
			if (intersectionLine != null)
			{
				Point firstPoint = intersectionLine.StartPoint.CopyPointZM();
				firstPoint.M = m;
				result.Add(firstPoint);

				Point lastPoint = intersectionLine.EndPoint.CopyPointZM();
				lastPoint.M = m;
				result.Add(lastPoint);
			}
			else if (intersection is Point ipoint)
			{
				ipoint.M = m;
				result.Add(ipoint);
			}
			else if (intersection is MultiLineString multiLine)
			{
				foreach (LineString part in multiLine.Geometries.OfType<LineString>())
				{
					Point partFirst = part.StartPoint.CopyPointZM();
					partFirst.M = m;
					result.Add(partFirst);

					Point partLast = part.EndPoint.CopyPointZM();
					partLast.M = m;
					result.Add(partLast);
				}
			}
			else
			{
				throw new ApplicationException($"IntersectionPointsZ() intersectionPoints is {intersection.OgcGeometryType}");
			}

			// Only sketch vertices inside the feature are added; vertices outside it have no
			// surface to take Z from.
			foreach (var coord in splitLine.Coordinates)
			{
				Point point = coord.ToPointZM();
				if (geometryToBeSplit.Contains(point))
				{
					double z = GetInterpolatedZValue(geometryToBeSplit, point);
					point.Z = z;
					point.M = m;
					result.Add(point);
				}
			}
			// The formula treats u as the position from FromPoint (0) to ToPoint (1); with
			// FromPoint Z 10, ToPoint Z 20 and u 0.25, the new Z is 10 + 10 × 0.25 = 12.5.
			var segments = new SegmentCollection(geometryToBeSplit);
			foreach (var segment in segments)
			{
				var segmentLine = segment.ToLineString();
				foreach (var pointSplitLine in result.Where(p => segmentLine.IsWithinDistance(p, MapWinGISExtensions.DoubleTolerance)))
				{
					double newZ;
					segment.QueryPointAndDistance(pointSplitLine, true, out double u, out double _);
					if (segment.FromPoint.Z > segment.ToPoint.Z)
					{
						newZ = segment.FromPoint.Z + (segment.ToPoint.Z - segment.FromPoint.Z) * u;
					}
					else
					{
						newZ = segment.FromPoint.Z + (segment.ToPoint.Z - segment.FromPoint.Z) * u;
					}
					pointSplitLine.Z = newZ;
				}
			}
			return result;
		}

		#region	=== Validation ===

		/// <summary>
		/// Adds up the selected counts across the five layer types and accepts only a total of
		/// exactly one; for example, one selected polyline and one selected polygon give 2, show a
		/// message and return false. The layer holding the single selection then gives the target
		/// shapefile and the index of its selected shape.
		/// </summary>
		private bool ValidateSplitPreConditions()
		{
			int nums = 0;
			IFeatureLayer? targetLayer = null;
			List<GeoObjectType> types = new List<GeoObjectType>
			{
				GeoObjectType.Polyline,
				GeoObjectType.Square,
				GeoObjectType.Point,
				GeoObjectType.Multipoint,
				GeoObjectType.Polygon
			};
			foreach (GeoObjectType t in types)
			{
				IFeatureLayer targetLayer2 = _editViewMapVm.FindTargetLayer(t);
				nums += targetLayer2.Shapefile.NumSelected;
				if (targetLayer2.Shapefile.NumSelected == 1)
				{
					targetLayer = targetLayer2;
				}
			} // foreach (GeoObjectType t ...
			// On this path the target fields keep their previous values.
			if (nums != 1)
			{
				// we cannot edit more than one geoObjects at once ...
				DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.SelectOneGeoObjectThatYouWantToEdit, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return false;
			}
			bool result = false;
			if (targetLayer != null)
			{
				this._targetShapefile = targetLayer.Shapefile;

				// Takes the first selected index; because the total is one, it is the only one.
				for (int j = 0; j < _targetShapefile.NumShapes; j++)
				{
					if (_targetShapefile.ShapeSelected[j])
					{
						this._targetFeature = targetLayer.GetFeature(j);
						result = true;
						break;
					}
				}
			}
			else
			{
				this._targetShapefile = null;
				this._targetFeature = null;
			}
			return result;
		}
		#endregion

		#region	=== AddGeometriesToShapefile ===

		/// <summary>
		/// For each piece: refit Z, create a feature in the same shapefile, set its shape, copy the
		/// attributes, and report it to the view model. The original is deleted only after the loop
		/// ends, so an exception logged in the catch leaves the original in place.
		/// </summary>
		private void AddGeometriesToShapefile(List<Geometry>? newGeometries, List<Point>? zPoints)
		{
			if (_targetShapefile == null)
			{
				return;
			}
			try
			{
				foreach (var geometry in newGeometries)
				{
					// refit to Z value
					geometry.ApplyZValues(zPoints);

					IFeature newGeoObjFeature = _targetShapefile.CreateFeature();
					if (geometry.OgcGeometryType.IsPolyline())
					{
						LineString? geomLineString = geometry as LineString;
						foreach (var pointZ in zPoints)
						{
							MapUtils.ModifyPolylineVertex(ref geomLineString, pointZ, pointZ.M);
						}

						newGeoObjFeature.Shape = geometry.ToShape();
					}
					else if (geometry.OgcGeometryType.IsPolygon())
					{
						// M values are copied from the stored reference geometry before the
						// vertices at the intersection points are changed.
						MapUtils.CopyMValues(geometry, _editViewMapVm.ReferenceGeometry);
						Polygon geomPolygon = geometry as Polygon;
						foreach (var pointZ in zPoints)
						{
							geomPolygon.ModifyPolygonVertex(pointZ, pointZ.M);
						}

						newGeoObjFeature.Shape = geometry.ToShape();
					}
					
					// The id field gets a new public id from the database; every other field is
					// copied from the original, and a null value is stored as DBNull.
					for (int i = 0; i < _targetShapefile.NumFields; i++)
					{
						if (_editViewMapVm.IdxGeoObjectId == i)
						{
							int geoID = _dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject();

							newGeoObjFeature.SetValue(i, geoID);

							newGeoObjFeature.DumpFeatureValues($"#{i}, newPublicId: {geoID}");
						}
						else
						{
							var value = _targetFeature.GetValue(i);
							newGeoObjFeature.SetValue(i, value ?? DBNull.Value);
						}
					}
					// The Divide marker is set only around the creation callback and then set back
					// to New, the default for later creations.
					_editViewMapVm.CreateFeatureMethod = CreateFeatureMethod.Divide;
					_editViewMapVm.engineEditEvents_OnCreateFeature(newGeoObjFeature);

					_editViewMapVm.CreateFeatureMethod = CreateFeatureMethod.New;

				} // foreach(var geometry in newGeometries)

				_editViewMapVm.ReferenceGeometry = null;
				_editViewMapVm.engineEditEvents_OnDeleteFeature(_targetFeature);
				_targetFeature.Delete();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog("Exception dividing geoObjects: {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Sorts the distances from the point to the coordinates, leaving out the last one, and
		/// averages the Z of the three nearest. For nearest Z values of 10, 12 and 14 it returns
		/// 12. The geometry therefore needs at least four coordinates.
		/// </summary>
		private static double GetInterpolatedZValue(Geometry geometryToBeSplit, Point point)
		{
			int idx;
			CoordinateZM bestCoincidence = point.Coordinate.CopyToCoordinateZM();
			SortedList<double, int> distanceSortedList = new SortedList<double, int>();

			for (int i = 0; i < geometryToBeSplit.Coordinates.Length - 1; i++)
			{
				Coordinate coord2 = geometryToBeSplit.Coordinates[i];
				LineString localLine = new LineString(new Coordinate[] { bestCoincidence, coord2.CopyToCoordinateZM() });
				bool distanceExists = distanceSortedList.TryGetValue(localLine.Length, out idx);
				if (!distanceExists)
				{
					distanceSortedList.Add(localLine.Length, i);
				}
				else
				{
					// SortedList keys must be distinct, so a repeated distance is stored with
					// 0.00000001 added.
					distanceSortedList.Add(localLine.Length + 0.00000001, i);
				}

			}

			double z = 0.0;
			for (int i = 0; i < 3; i++)
			{
				idx = distanceSortedList[distanceSortedList.Keys[i]];
				point = geometryToBeSplit.Coordinates[idx].ToPointZM();
				z += point.Z;
			}
			z /= 3;

			return z;
		}
		#endregion	//	AddGeometriesToShapefile()

		#region	--- SplitFeature() ---
		/// <summary>
		/// Split the target feature with a linestring if the linestring crosses it.
		/// </summary>
		/// <param name="lineString">The LineString divider.</param>
		/// <param name="newGeometries">The created geometries.</param>
		/// <returns>True if this feature is splitted.</returns>
		private bool SplitFeature(LineString lineString, out List<Geometry>? newGeometries)
		{
			List<Geometry>? createdGeometries = new List<Geometry>();
			var thisGeometry = MapWinGisGeomExtensions.ToGeometry(_targetFeature.Shape, _editViewMapVm.Srid, false, null);

			// A line that only touches the feature, or ends inside it, does not cross it, and the
			// feature is not split.
			bool lineCrossesThisGeometry = lineString.Crosses(thisGeometry);

			bool anyNewFeature = false;
			// validations
			if (_targetFeature != null)
			{
				if (lineCrossesThisGeometry)
				{
					createdGeometries = thisGeometry.SplitGeometry(lineString);
					if (createdGeometries.Count > 0)
					{
						anyNewFeature = true;
					}
				}
			}
			else
			{
				// we cannot edit more than one geoObjects at once ...
				DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.SelectOneGeoObjectThatYouWantToEdit, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
			// cleaning ...
			newGeometries = createdGeometries;

			return anyNewFeature;
		}
		#endregion

		#region	--- ToolBase Member ---
		/// <summary>
		/// cmNone turns off the map's own mouse handling, and SendMouseUp is required for
		/// MouseUpEvent to fire at all.
		/// </summary>
		public override void Activate()
		{
			// init cursor
			SetCursor(CursorType.Cross);
			Map.ClearDrawings();
			MapControl.Map.CursorMode = tkCursorMode.cmNone;
			MapControl.Map.SendMouseDown = true;
			MapControl.Map.SendMouseUp = true;
			MapControl.Map.MouseUpEvent += Map_MouseUpEvent;
			MapControl.Map.MouseMoveEvent += Map_MouseMoveEvent;
			MapControl.Map.DblClick += Map_DblClick;
		}

		/// <summary>
		/// Must be paired with Activate; without unhooking, the next Activate would register each
		/// handler a second time.
		/// </summary>
		public override void Deactivate()
		{
			_points = null;
			if (_layerHandle != -1)
			{
				Map.ClearDrawing(_layerHandle);
			}
			_layerHandle = -1;
			MapControl.Map.MouseUpEvent -= Map_MouseUpEvent;
			MapControl.Map.MouseMoveEvent -= Map_MouseMoveEvent;
			MapControl.Map.DblClick -= Map_DblClick;
		}
		#endregion

	}
}
