using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Class IImportFile.
/// </summary>
public interface IImportFile
{
	/// <summary>
	/// Gets the full path.
	/// </summary>
	/// <value>The full path.</value>
	string FullPath { get; }

	/// <summary>
	/// Gets the type.
	/// </summary>
	/// <value>The type.</value>
	ImportFileType Type { get; }

	/// <summary>
	/// Gets the size.
	/// </summary>
	/// <value>The size.</value>
	double Size { get; }

	/// <summary>
	/// Gets the error list.
	/// </summary>
	/// <value>The error list.</value>
	ErrorList ErrorList { get; }
}

/// <summary>
/// Class ISurveyImportFile.
/// </summary>
/// <seealso cref="FileImport.IImportFile" />
public interface ISurveyImportFile : IImportFile
{
	/// <summary>
	/// Gets the coded objects.
	/// </summary>
	/// <value>The coded objects.</value>
	IList<ZentafenCodedObject> CodedObjects { get; }

	/// <summary>
	/// Gets the survey coordinate system.
	/// </summary>
	/// <value>The survey coordinate system.</value>
	SpatialSystem CoordinateSystem { get; set; }

	/// <summary>Gets or sets the survey date.</summary>
	/// <value>The survey date.</value>
	DateTime SurveyDate { get; set; }

	/// <summary>Gets or sets the survey time.</summary>
	/// <value>The survey time.</value>
	DateTime SurveyTime { get; set; }

	/// <summary>
	/// Gets or sets the rms error.
	/// </summary>
	/// <value>The rms error.</value>
	double? RMSError { get; set; }

	/// <summary>
	/// Gets or sets the import objects.
	/// </summary>
	/// <value>The import objects.</value>
	List<ZentafenCodedObject> ImportObjects { get; }

	/// <summary>
	/// Gets or sets the failing objects.
	/// </summary>
	/// <value>The failing objects.</value>
	IList<string> FailingObjects { get; }
}

/// <summary>
/// Class IObjectImportFile.
/// </summary>
/// <seealso cref="FileImport.IImportFile" />
public interface IObjectImportFile : IImportFile
{
	/// <summary>
	/// Gets the imported data table.
	/// </summary>
	/// <value>The imported data table.</value>
	System.Data.DataTable ImportedDataTable { get; }

	/// <summary>
	/// Gets or sets the valid data table.
	/// </summary>
	/// <value>The valid data table.</value>
	System.Data.DataTable ValidDataTable { get; set; }

	/// <summary>
	/// Gets or sets the error data table.
	/// </summary>
	/// <value>The error data table.</value>
	System.Data.DataTable ErrorDataTable { get; set; }

	/// <summary>
	/// Gets the object file mapping.
	/// </summary>
	/// <value>The object file mapping.</value>
	ObjectFileMapping ObjectFileMapping { get; }

	/// <summary>
	/// Gets or sets the parent class.
	/// </summary>
	/// <value>The parent class.</value>
	IClassDef Class { get; set; }

	/// <summary>
	/// Gets or sets the parent subclass.
	/// </summary>
	/// <value>The parent subclass.</value>
	ISubClassDef SubClass { get; set; }
}

/// <summary>
/// A document import file (its errors are kept under key 0 or the owner object's public id).
/// </summary>
/// <seealso cref="FileImport.IImportFile" />
public interface IDocumentImportFile : IImportFile
{
}

/// <summary>
/// Class IRasterImportFile.
/// </summary>
/// <seealso cref="FileImport.IImportFile" />
public interface IRasterImportFile : IImportFile
{
	/// <summary>
	/// Gets or sets the public identifier.
	/// </summary>
	/// <value>The public identifier.</value>
	int PublicId { get; set; }

	/// <summary>
	/// Gets or sets the class.
	/// </summary>
	/// <value>The class.</value>
	IClassDef Class { get; set; }

	/// <summary>
	/// Gets or sets the class code.
	/// </summary>
	/// <value>The class code.</value>
	char? ClassCode { get; set; }

	/// <summary>
	/// Gets or sets the subclass.
	/// </summary>
	/// <value>The subclass.</value>
	ISubClassDef SubClass { get; set; }

	/// <summary>
	/// Gets or sets the subclass code.
	/// </summary>
	/// <value>The subclass code.</value>
	char? SubClassCode { get; set; }

	/// <summary>
	/// Gets or sets the geo object definition.
	/// </summary>
	/// <value>The geo object definition.</value>
	IGeoObjectDef GeoObjectDef { get; set; }

	/// <summary>
	/// Gets or sets the relation selection.
	/// </summary>
	/// <value>The relation selection.</value>
	RelationSelection RelationSelection { get; set; }

	/// <summary>
	/// Gets or sets the relation object.
	/// </summary>
	/// <value>The relation object.</value>
	IObject RelationObject { get; set; }

	/// <summary>
	/// Gets or sets the coded object.
	/// </summary>
	/// <value>The coded object.</value>
	ZentafenCodedObject CodedObject { get; set; }

	/// <summary>
	/// Gets the coordinate system.
	/// </summary>
	/// <value>The coordinate system.</value>
	SpatialSystem CoordinateSystem { get; set; }

	/// <summary>
	/// Gets the transformed file path.
	/// </summary>
	/// <value>The transformed file path.</value>
	string TransformedFilePath { get; set; }

	/// <summary>
	/// Gets the existing object.
	/// </summary>
	/// <value>The existing object.</value>
	/// <returns><c>true</c> if the specified identifier object exists; otherwise, <c>false</c>.</returns>
	bool ExistingObject { get; set; }
}
