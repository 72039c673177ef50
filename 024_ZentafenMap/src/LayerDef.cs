using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Translations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Zentafen.Map;

/// <summary>
/// Holds information for retrieving layer from meta database.
/// </summary>
[DataContract(Name = "LayerDef", Namespace = "http://www.heritage-agency.example/Zentafen")]
public class LayerDef : IComparer<LayerDef>
{
	/// <summary>
	/// The guid to identify this instance of LayerDef when in collection or otherwise.
	/// </summary>
	[DataMember(Name = "Guid")] public string Guid { get; set; }

	/// <summary>
	/// The name of the layer as defined in the meta database, for example 'Ancient monument'.
	/// </summary>
	[DataMember(Name = "BaseName")]
	public string BaseName { get; set; }

	/// <summary>
	/// The location of the IDF-file if applicable, otherwise this is left blank.
	/// </summary>
	[DataMember(Name = "IdfFile")] public string IdfFile { get; set; }

	/// <summary>
	/// Special layer - if this is used.
	/// </summary>
	[DataMember(Name = "SpecialLayerQuery")]
	public SpecialLayerQuery SpecialLayerQuery { get; set; }

	/// <summary>
	/// The ClassId as defined in the meta database, for example 29.
	/// </summary>
	[DataMember(Name = "ClassId")] public int ClassId { get; set; }

	/// <summary>
	/// The SubClassId as defined in the meta database, for example 6.
	/// </summary>
	[DataMember(Name = "SubClassId")] public int SubClassId { get; set; }

	/// <summary>
	/// Geometry (esri) type if this is known.
	/// </summary>
	[DataMember(Name = "GeometryType")] public GeometryType GeometryType { get; set; }

	/// <summary>
	/// GeoObject (ZentaFen) type 
	/// </summary>
	[DataMember(Name = "GeoObjectType")] public GeoObjectType GeoObjectType { get; set; }

	/// <summary>
	/// Historic or regular geo objects.
	/// </summary>
	[DataMember(Name = "HistoricGeoObjects")]
	public bool HistoricGeoObjects { get; set; }

	/// <summary>
	/// This is a string of SQL text which will be appended to the SQL "where clauses" to filter the layer.
	/// </summary>
	[DataMember(Name = "WhereFilter")] public string WhereFilter { get; set; }

	/// <summary>
	/// The FilterById is another way to select which features in the database that should be used.
	/// This is probably the fastest way to load features from the database.
	/// </summary>
	[DataMember(Name = "FilterById")] public List<int> FilterById { get; set; }

	/// <summary>
	/// Indicates that the FilterById list is actually entrystatus ids not internal database ids (public_id)
	/// </summary>
	[DataMember(Name = "FilterByIdIsPublicId")]
	public bool FilterByIdIsPublicId { get; set; }

	/// <summary>
	/// Indicates that the filter is for geo_object.id not entry.id.
	/// </summary>
	[XmlIgnore] public bool FilterByGeoObjectId { get; set; }

	/// <summary>
	/// Inverts the filter made in WhereFilter
	/// </summary>
	[XmlIgnore] public bool InvertFilter { get; set; }

	/// <summary>
	/// This is a string representation of the current ArcObjectsPlugIn instance. Normally this is not needed but if
	/// one wants to working with more than one instance of ArcObjectPlugIn at one and the same time this is useful.
	/// </summary>
	[DataMember(Name = "WksString")] public WorkspaceString WksString { get; set; }

	/// <summary>
	/// Indicates if all field names should be rebuilt to have same name as from Meta, regardless of how those are named in source schema.
	/// </summary>
	[DataMember(Name = "RebuildFields")] public bool RebuildFields { get; set; }

	/// <summary>
	/// Only serialized when present, so older definitions without this element still deserialize
	/// and leave it false.
	/// </summary>
	[DataMember(Name = "AsOtherDbLayer", IsRequired = false)]
	public bool AsOtherDbLayer { get; set; }

	/// <summary>
	/// The final sql for this layer to work.
	/// </summary>
	[XmlIgnore]
	public string Sql { get; set; }

	/// <summary>
	/// No-args constructor.
	/// </summary>
	public LayerDef()
	{
		// A placeholder rather than a fresh guid, because deserialization may bypass this
		// constructor and overwrite Guid from the stream.
		Guid = "<Not Set>";
		SpecialLayerQuery = SpecialLayerQuery.Default;
		// FilterById is never null after construction, so Compare can read Count directly; a null
		// assigned later would throw there.
		FilterById = [];
		FilterByIdIsPublicId = false;
	}

	/// <summary>
	/// Constructor used when special layer is to be used.
	/// </summary>
	/// <param name="idfFile"></param>
	/// <param name="layerName"></param>
	/// <param name="specialLayerQuery"></param>
	public LayerDef(string idfFile, string layerName, SpecialLayerQuery specialLayerQuery)
	{
		// Format "N" gives 32 hex digits with no dashes, a fresh identity per definition.
		Guid = System.Guid.NewGuid().ToString("N");
		IdfFile = idfFile;
		BaseName = layerName;
		SpecialLayerQuery = specialLayerQuery;
		FilterById = [];
		FilterByIdIsPublicId = false;
	}

	/// <summary>
	/// Constructor used when an entire layer type, polygon, point or line for example is to be loaded.
	/// </summary>
	/// <param name="baseName"></param>
	/// <param name="historicGeoObjects"></param>
	public LayerDef(string baseName, bool historicGeoObjects)
	{
		Guid = System.Guid.NewGuid().ToString("N");
		BaseName = baseName;
		HistoricGeoObjects = historicGeoObjects;
		SpecialLayerQuery = SpecialLayerQuery.Default;
		FilterById = [];
		FilterByIdIsPublicId = false;
	}

	/// <summary>
	/// Constructor used when an entire layer type, polygon, point or line for example is to be loaded.
	/// </summary>
	/// <param name="idfFile"></param>
	/// <param name="baseName"></param>
	/// <param name="classId"></param>
	/// <param name="geometryType"></param>
	/// <param name="specialLayerQuery"></param>
	public LayerDef(string idfFile, string baseName, int classId, GeometryType geometryType = default, SpecialLayerQuery specialLayerQuery = SpecialLayerQuery.Default)
	{
		Guid = System.Guid.NewGuid().ToString("N");
		IdfFile = idfFile;
		BaseName = baseName;
		ClassId = classId;
		// GeoObjectType is derived from the geometry type so MakeLayerName can add the right
		// suffix; with the default geometry type it gets whatever that value maps to.
		GeoObjectType = geometryType.ToGeoObjectType();
		GeometryType = geometryType;
		SpecialLayerQuery = specialLayerQuery;
		FilterById = [];
		FilterByIdIsPublicId = false;
	}

	/// <summary>
	/// Constructor used when an entire layer type, polygon, point or line for example is to be loaded.
	/// </summary>
	/// <param name="idfFile"></param>
	/// <param name="baseName"></param>
	/// <param name="classId"></param>
	/// <param name="subClassId"></param>
	public LayerDef(string idfFile, string baseName, int classId, int subClassId)
	{
		Guid = System.Guid.NewGuid().ToString("N");
		IdfFile = idfFile;
		BaseName = baseName;
		ClassId = classId;
		SubClassId = subClassId;
		SpecialLayerQuery = SpecialLayerQuery.Default;
		FilterById = [];
		FilterByIdIsPublicId = false;
	}

	/// <summary>
	/// Returns a new instance with with same values.
	/// </summary>
	/// <remarks>
	/// The LayerDef isn't immutable and therefor we need to clone instances in order to not accidently change an instance that is already defined in the map.
	/// </remarks>
	/// <returns></returns>
	public LayerDef Clone()
	{
		// The constructor gives the clone a new Guid, and the initializer never copies Guid back,
		// so the clone is a separate definition that still matches on every other field.
		return new LayerDef(IdfFile, BaseName, ClassId)
		{
			BaseName = BaseName,
			IdfFile = IdfFile,
			SpecialLayerQuery = SpecialLayerQuery,
			ClassId = ClassId,
			SubClassId = SubClassId,
			GeometryType = GeometryType,
			GeoObjectType = GeoObjectType,
			HistoricGeoObjects = HistoricGeoObjects,
			WhereFilter = WhereFilter,
			FilterById = FilterById == null ? null : new List<int>(FilterById),
			FilterByIdIsPublicId = FilterByIdIsPublicId,
			FilterByGeoObjectId = FilterByGeoObjectId,
			InvertFilter = InvertFilter,
			WksString = WksString,
			RebuildFields = RebuildFields,
			AsOtherDbLayer = AsOtherDbLayer
		};
	}

	/// <summary>
	/// Uses XmlSerializer, so members marked XmlIgnore (Sql, FilterByGeoObjectId, InvertFilter) are
	/// left out, and WksString is written through its own IXmlSerializable code.
	/// </summary>
	public string ToXml()
	{
		using var memoryStream = new MemoryStream();
		var dataContractSerializer =
			new XmlSerializer(typeof(LayerDef));
		dataContractSerializer.Serialize(memoryStream, this);
		memoryStream.Position = 0;
		// The whole stream is read back into one buffer; the length is cast to int, so output must
		// stay under 2 GB.
		var buffer = new byte[memoryStream.Length];
		memoryStream.Read(buffer, 0, (int)memoryStream.Length);
		return Utils.MsgUtils.BytesToString(buffer);
	}

	public override string ToString()
	{
		var sb = new StringBuilder();
		sb.AppendFormat("BaseName:{0}", BaseName);
		sb.AppendFormat(", ClassId:{0}", ClassId);
		sb.AppendFormat(", SubClassId:{0}", SubClassId);
		return sb.ToString();
	}

	/// <summary>
	/// Returns a literal name for app use.
	/// </summary>
	/// <returns></returns>
	public string MakeLayerName()
	{
		// Layers with the same BaseName but different geometry kinds get distinct names, for
		// example "Ancient monument (Point)"; any other type keeps the bare BaseName.
		if (GeoObjectType == GeoObjectType.Point)
		{
			return BaseName + " (" + Strings.Point + ")";
		}
		else if (GeoObjectType == GeoObjectType.Multipoint)
		{
			return BaseName + " (" + Strings.Multipoint + ")";
		}
		else if (GeoObjectType == GeoObjectType.Polyline)
		{
			return BaseName + " (" + Strings.Polyline + ")";
		}
		else if (GeoObjectType == GeoObjectType.Polygon)
		{
			return BaseName + " (" + Strings.Polygon + ")";
		}
		else if (GeoObjectType == GeoObjectType.Square)
		{
			return BaseName + " (" + Strings.Square + ")";
		}

		return BaseName;
	}

	/// <summary>
	/// Guid is compared first, so two definitions only compare equal when they share a Guid and
	/// every later field matches too.
	/// </summary>
	public int Compare(LayerDef? ld1, LayerDef? ld2)
	{
		if (ld1 == null && ld2 == null)
		{
			return 0;
		}

		if (ld1 == null)
		{
			return -1;
		}

		if (ld2 == null)
		{
			return 1;
		}

		var result = string.Compare(ld1.Guid, ld2.Guid, StringComparison.CurrentCulture);
		if (result != 0)
		{
			return result;
		}

		result = string.Compare(ld1.BaseName, ld2.BaseName, StringComparison.CurrentCulture);
		if (result != 0)
		{
			return result;
		}

		result = string.Compare(ld1.IdfFile, ld2.IdfFile, StringComparison.CurrentCulture);
		if (result != 0)
		{
			return result;
		}

		// Unequal SpecialLayerQuery values are ordered by their enum value; the same holds for
		// GeometryType and GeoObjectType below.
		if (ld1.SpecialLayerQuery != ld2.SpecialLayerQuery)
		{
			return ld1.SpecialLayerQuery.CompareTo(ld2.SpecialLayerQuery);
		}

		result = ld1.ClassId.CompareTo(ld2.ClassId);
		if (result != 0)
		{
			return result;
		}

		result = ld1.ClassId.CompareTo(ld2.ClassId);
		if (result != 0)
		{
			return result;
		}

		result = ld1.SubClassId.CompareTo(ld2.SubClassId);
		if (result != 0)
		{
			return result;
		}

		if (ld1.GeometryType != ld2.GeometryType)
		{
			return ld1.GeometryType.CompareTo(ld2.GeometryType);
		}

		if (ld1.GeoObjectType != ld2.GeoObjectType)
		{
			return ld1.GeoObjectType.CompareTo(ld2.GeoObjectType);
		}

		if (ld1.HistoricGeoObjects != ld2.HistoricGeoObjects)
		{
			return ld1.HistoricGeoObjects == false ? -1 : 1;
		}

		result = string.Compare(ld1.WhereFilter, ld2.WhereFilter, StringComparison.CurrentCulture);
		if (result != 0)
		{
			return result;
		}

		// Shorter filter lists sort first; lists of equal length are compared element by element
		// in stored order, so the same ids in a different order are unequal.
		result = ld1.FilterById.Count.CompareTo(ld2.FilterById.Count);
		if (result != 0)
		{
			return result;
		}
		for (var i = 0; i < ld1.FilterById.Count; i++)
		{
			result = ld1.FilterById[i].CompareTo(ld2.FilterById[i]);
			if (result != 0)
			{
				return result;
			}
		}

		if (ld1.FilterByIdIsPublicId != ld2.FilterByIdIsPublicId)
		{
			return ld1.FilterByIdIsPublicId == false ? -1 : 1;
		}

		if (ld1.FilterByGeoObjectId != ld2.FilterByGeoObjectId)
		{
			return ld1.FilterByGeoObjectId == false ? -1 : 1;
		}

		if (ld1.InvertFilter != ld2.InvertFilter)
		{
			return ld1.InvertFilter == false ? -1 : 1;
		}

		// Workspaces compare by guid only, ignoring case; a null workspace sorts before a non-null
		// one.
		result = WorkspaceString.Compare(ld1.WksString, ld2.WksString);
		if (result != 0)
		{
			return result;
		}

		if (ld1.RebuildFields != ld2.RebuildFields)
		{
			return ld1.RebuildFields == false ? -1 : 1;
		}

		if (ld1.AsOtherDbLayer != ld2.AsOtherDbLayer)
		{
			return ld1.AsOtherDbLayer == false ? -1 : 1;
		}

		return 0;
	}
}
