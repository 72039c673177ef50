using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport;

/// <summary>
/// ImportFile Class (FileTypeEnum.ImageFile)
/// Image Extensions Supported
/// JPEG, GIF, TIFF, BMP, PNG, WMF, EMF, ICO
/// </summary>
public abstract class RasterImportFile : ImportFile, IRasterImportFile
{
	/// <summary>
	/// Raster Import File Constructor
	/// </summary>
	/// <param name="dbSession">The database session.</param>
	/// <param name="fullPath">The full path.</param>
	protected RasterImportFile(IDbSession dbSession, string fullPath)
		: base(dbSession, fullPath, ImportFileType.Raster)
	{
		// -1 marks that no public id has been set; the PublicId setter is bypassed here so no
		// object lookup happens during construction.
		_publicId = -1;
		Errors = new ImportErrorList();
		int srid = ImportUtils.GetRasterSrid(fullPath);
		System.Collections.Generic.SortedList<int, SpatialSystem> spatialSystemsList = _dbSession.DbFacade.ListSpatialSystems();
		// If the raster's srid is not a known spatial system, CoordinateSystem stays null rather
		// than failing.
		if ((spatialSystemsList != null) && spatialSystemsList.ContainsKey(srid))
		{
			CoordinateSystem = spatialSystemsList[srid];
		}

		// When the file name decodes to an existing object, its class and subclass are taken from
		// that object.
		CodedObject = ZentafenCoding.DecodeFileName(dbSession, fullPath);
		if ((CodedObject != null) && CodedObject.ExistingObject)
		{
			ExistingObject = true;
			Class = CodedObject.Class;
			SubClass = CodedObject.SubClass;
		}

		// This takes the first ClassGeoRef definition, or null if none exists.
		GeoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().FirstOrDefault(god => god.GeoObjectType == GeoObjectType.Raster);
	}

	/// <summary>
	/// Gets or sets the coordinate system.
	/// </summary>
	/// <value>The coordinate system.</value>
	public SpatialSystem CoordinateSystem { get; set; }

	public string TransformedFilePath { get; set; }

	/// <summary>
	/// Gets or sets the coded object.
	/// </summary>
	/// <value>The coded object.</value>
	public ZentafenCodedObject CodedObject { get; set; }


	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _publicId;
	public int PublicId
	{
		get
		{
			return _publicId;
		}
		set
		{
			_publicId = value;
			// Every set queries the database; when an object is found it overrides Class and
			// SubClass and marks the file as existing.
			Object = _dbSession.DbFacade.GetObjectByPublicId(_publicId);
			if (Object != null)
			{
				Class = Object.Class;
				SubClass = Object.SubClass;
				ExistingObject = true;
			}
		}
	}

	public string DisplayName()
	{
		// The name is the class code followed by the id, for example code "A" and id 12 give
		// "A12". Without a class only the id is shown.
		return Class != null
			? $"{Class.ObjectDef.Code}{PublicId}"
			: PublicId.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Gets the existing object.
	/// </summary>
	/// <value>The existing object.</value>
	/// <returns><c>true</c> if the specified identifier object exists; otherwise, <c>false</c>.</returns>
	public bool ExistingObject { get; set; }

	/// <summary>
	/// Gets the errors.
	/// </summary>
	/// <value>The errors.</value>
	private ImportErrorList Errors { get; }
	private string SubClassErrorFromParse { get; set; }
	private IObject Object { get; set; }

	/// <summary>
	/// Gets or sets the class.
	/// </summary>
	/// <value>The class.</value>
	public IClassDef Class { get; set; }

	/// <summary>
	/// Holds the Character Code for the class of map to be generated.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private char? _classCode;
	public char? ClassCode
	{
		get
		{
			return _classCode;
		}
		set
		{
			_classCode = value;
			// A null code turns into an empty string in this lookup, so Class is then set to
			// whichever definition has an empty code, if any.
			Class = _dbSession.DbFacade.ListEntitiesOfIType<IClassDef>().FirstOrDefault(cd => string.CompareOrdinal(cd.ObjectDef.Code, _classCode.ToString()) == 0);
			// An error is added on every set that fails to resolve, so repeated sets can add
			// duplicate errors.
			if (_classCode.HasValue && (Class == null))
			{
				Errors.Add(new ImportError(ImportErrorLevel.Error, string.Format(Strings.ClassWithCode_0_DoesNotExist, _classCode), 0));
			}
			else if (Object == null && Class == null)
			{
				// A missing code counts as an error only when PublicId has not resolved an
				// existing object.
				Errors.Add(new ImportError(ImportErrorLevel.Error, Strings.ClassCodeIsMissing, 0));
			}
		}
	}

	/// <summary>
	/// Gets or sets the subclass.
	/// </summary>
	/// <value>The subclass.</value>
	public ISubClassDef SubClass { get; set; }

	/// <summary>
	/// Gets or sets the subclass character code.
	/// </summary>
	/// <value>The subclass character code.</value>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private char? _subClassCode;
	public char? SubClassCode
	{
		get
		{
			return _subClassCode;
		}
		set
		{
			_subClassCode = value;

			// Without a Class the code is stored but not resolved, so ClassCode must be set before
			// SubClassCode.
			if (Class == null)
			{
				return;
			}

			// A subclass is looked up only within the current Class's subclass definitions.
			SubClass = Class.SubClassDefs.FirstOrDefault(scd => string.CompareOrdinal(scd.ObjectDef.Code, _subClassCode.ToString()) == 0);
			if (_subClassCode.HasValue && (SubClass == null))
			{
				Errors.Add(new ImportError(ImportErrorLevel.Error, string.Format(Strings.SubclassWithCode_0_DoesNotExist, _subClassCode), 0));
				SubClassErrorFromParse = string.Format(Strings.SubclassWithCode_0_DoesNotExist, _subClassCode);
			}
		}
	}

	/// <summary>
	/// Gets or sets the geo object definition.
	/// </summary>
	/// <value>The geo object definition.</value>
	public IGeoObjectDef GeoObjectDef { get; set; }

	/// <summary>
	/// Gets or sets the relation selection.
	/// </summary>
	/// <value>The relation selection.</value>
	public RelationSelection RelationSelection { get; set; }

	/// <summary>
	/// Gets or sets the relation object.
	/// </summary>
	/// <value>The relation object.</value>
	public IObject RelationObject { get; set; }
}
