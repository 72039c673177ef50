/*
 * Builds the editable rows of an object-properties dialog from one of four sources: an imported
 * document file, a coded object, a raster import file, or a map object with its geometry. The rows
 * cover geometry type, symbol, class, sub-class, object id, relation and related object. Each
 * public constructor chains to the private one for the session, fills Properties and, unless it
 * stops early, ends with Init, which subscribes to every row and creates the OK and Cancel
 * commands. From then on, picking a class runs UpdateSubClassesAndGeoTypes and picking a geometry
 * type runs UpdateSymbols; both read and write the shared _classDef. Two static fields carry the
 * object-browser choice and the auto-id choice from one dialog instance to the next.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Import.FileImport;
using Zentafen.IntrasisApp.EditView;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;


namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    public partial class EditObjectPropertiesDialogViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Static, so the object-browser choice is shared by every instance of this view model and
        /// kept from one dialog to the next; the OpenInObjectBrowser property reads and writes it.
        /// </summary>
        internal static bool _openInObjectBrowser;
        /// <summary>
        /// Set by the private constructor that every public constructor chains to; supplies the
        /// database facade, the current user and the empty placeholder class and sub-class
        /// definitions.
        /// </summary>
        private readonly SessionBase _dbSession;
        /// <summary>
        /// The class the rows are built around. UpdateSubClassesAndGeoTypes replaces it when
        /// another class is picked, and UpdateSymbols uses it to limit symbols to those the class
        /// defines for a geometry definition.
        /// </summary>
        private IClassDef _classDef;
        /// <summary>
        /// True when the map constructor gets no current object, and also set by UpdateSymbols when
        /// it finds no symbols. While true, a class change rebuilds the geometry-type choices and
        /// resets the relations.
        /// </summary>
        bool _newObject;
        /// <summary>
        /// Backing field; the AutoIdChecked setter also enables or clears the ObjectId rows.
        /// </summary>
        bool _autoIdChecked;
        /// <summary>
        /// Set only by the coded-object constructor; when not null, a class change recomputes
        /// relations and tries to reselect the object's own relation by name.
        /// </summary>
        readonly ZentafenCodedObject _codedObject;
        /// <summary>
        /// Created only by the map constructor and filled by IsValidGeometry: each key is a
        /// geometry definition's Type text, each value a geometry derived from the map feature for
        /// that type. Its first value becomes NewGeometry.
        /// </summary>
        readonly Dictionary<string, Geometry> _validGeometries;
        /// <summary>
        /// Choices of the GeoObjectType row, keyed by geometry definition and labelled with its
        /// Type. For new objects UpdateSubClassesAndGeoTypes swaps in a new dictionary and assigns
        /// it to the row.
        /// </summary>
        IDictionary<object, string> _geoObjectTypes;
        /// <summary>
        /// Set only by the document constructor and read while it builds the rows.
        /// </summary>
        readonly DocumentImportFile _dFile;
        /// <summary>
        /// Set only by the raster constructor and read while it builds the rows.
        /// </summary>
        readonly IRasterImportFile _rasterImportFile;

        // On the Import Structures page - there is a name of the geometry not connected to the objekt and sometimes we dont want to have the button checked
        readonly bool _isGeoObject;
        readonly bool _isExistingDocument;

        #region Constructors


        /// <summary>
        /// Builds rows for an imported document. With isExisting the id, class and sub-class come
        /// from the file's coded object and the class and sub-class rows are locked, the class row
        /// offering only that one class. Otherwise classes are limited to creatable ones that can
        /// save blobs, class and sub-class rows are editable, and the id row appears only when the
        /// coded object has an original public id other than -1. Relation and related-object rows
        /// are editable in both cases.
        /// </summary>
        public EditObjectPropertiesDialogViewModel( SessionBase dbSession, DocumentImportFile documentImportFile, bool isExisting )
            : this( dbSession )
        {
            _isExistingDocument = isExisting;

            IsCodeVisible = true;
            OpenInObjectBrowserVisible = false;
            _dFile = documentImportFile;

            // Both dictionaries map a definition object to its display name and serve as a row's
            // choice list.
            IDictionary<object, string> classes = new Dictionary<object, string>();
            IDictionary<object, string> subClasses = new Dictionary<object, string>();
            Properties = new ObservableCollection<EditObjectPropertiesItemViewModel>();

            // Existing documents take their class from the coded object; new ones take it from the
            // file itself.
            if ( isExisting )
            {
                _classDef = _dFile.CodedObject.Class;

                if ( _classDef is not null )
                {
                    // GetSubClasses puts the empty [None] sub-class first, then the class's
                    // visible sub-classes by name.
                    subClasses = GetSubClasses( _classDef );
                }

                // The id row gets the coded object's public id as both its text and its code.
                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.ObjectId,
                    _dFile.CodedObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                    _dFile.CodedObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                    null,
                    null,
                    true ) );

                if ( _classDef is not null )
                {
                    // Only the document's own class is offered and the row is disabled, so the
                    // class of an existing document cannot be changed here.
                    classes.Add( _dFile.CodedObject.Class, _dFile.CodedObject.Class.Name );

                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.Class,
                        _dFile.CodedObject.Class.Name,
                        _dFile.CodedObject.Class.ObjectDef.Code,
                        classes,
                        _dFile.CodedObject.Class,
                        false ) );
                    if ( _dFile.CodedObject.SubClass != null )
                    {
                        // GetSubClasses lists only visible sub-classes, so the document's current
                        // sub-class is added when absent and thus appears among the row's choices.
                        if ( !subClasses.ContainsKey( _dFile.CodedObject.SubClass ) )
                        {
                            subClasses.Add( _dFile.CodedObject.SubClass, _dFile.CodedObject.SubClass.Name );
                        }

                        Properties.Add( new EditObjectPropertiesItemViewModel(
                            EditObjectProperty.SubClass,
                            _dFile.CodedObject.SubClass.Name,
                            _dFile.CodedObject.SubClass.ObjectDef.Code,
                            subClasses,
                            _dFile.CodedObject.SubClass,
                            false ) );
                    }
                    else
                    {
                        Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.SubClass, subClasses, false ) );
                    }
                }
                else
                {
                    // Without a class, the class and sub-class rows each get only the empty
                    // placeholder definition labelled [None], and both are locked.
                    classes.Add( _dbSession.MakeEmptyClassDef(),
                              Strings.None_Bracketed );

                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Class, classes, false ) );

                    subClasses.Add( _dbSession.MakeEmptySubClassDef(),
                              Strings.None_Bracketed );

                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.SubClass, subClasses, false ) );
                }

                // With a null class GetRelations returns only the [None] choice.
                IDictionary<object, string> rels = GetRelations( _classDef );
                bool enableRelation = true;
                // A selection without a relation rule is treated the same as no selection.
                if ( _dFile.RelationSelection?.RelationRule != null )
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.Relation,
                        _dFile.RelationSelection.Name,
                        _dFile.RelationSelection.RelationRule.RelCode,
                        rels,
                        null,
                        enableRelation ) );
                }
                else
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Relation, rels, enableRelation ) );
                }

                // The related object is shown by its public id; the row's code is left empty.
                if ( _dFile.RelationObject != null )
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.RelatedObjectId,
                        _dFile.RelationObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                        string.Empty,
                        null,
                        _dFile.RelationObject,
                        enableRelation ) );
                }
                else
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.RelatedObjectId, null, enableRelation ) );
                }
            }
            else
            {
                _classDef = _dFile.Class;
                // When the original public id is -1 no ObjectId row is added at all.
                if ( _dFile.CodedObject != null && _dFile.CodedObject.OriginalPublicId != -1 )
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.ObjectId,
                        _dFile.CodedObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                        _dFile.CodedObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                        null,
                        null,
                        true ) );
                }

                // Only creatable classes that can save blobs are offered for a new document; this
                // call passes false where the coded-object and raster constructors pass true.
                foreach ( var cd in _dbSession.DbFacade
                                              .ListCreatableClasses( _dbSession.DbUser, false )
                                              .Where( def => def.CanSaveBlobs ) )
                {
                    classes.Add( cd, cd.Name );
                }

                if ( _dFile.Class != null )
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.Class, _dFile.Class.Name, _dFile.Class.ObjectDef.Code, classes, _dFile.Class, true ) );
                }
                else
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Class, classes, true ) );
                }

                // _dFile.Class may be null here, and GetSubClasses then returns only [None].
                subClasses = GetSubClasses( _dFile.Class );
                if ( _dFile.SubClass != null )
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.SubClass,
                        _dFile.SubClass.Name,
                        _dFile.SubClass.ObjectDef.Code,
                        subClasses,
                        _dFile.SubClass,
                        true ) );
                }
                else
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.SubClass, subClasses, true ) );
                }

                IDictionary<object, string> rels = GetRelations( _classDef );
                if ( _dFile.RelationSelection != null )
                {
                    // GetRelations creates fresh RelationSelection keys, so the file's own
                    // selection may not be one of them. The entry with the same name is then
                    // removed and the file's instance added in its place, so the row's selection
                    // and its choices share one object. Single throws when no entry, or more than
                    // one, has that name.
                    if ( !rels.ContainsKey( _dFile.RelationSelection ) )
                    {
                        rels.Remove( rels.Single( rs => rs.Value == _dFile.RelationSelection.Name ).Key );
                        rels.Add( _dFile.RelationSelection, _dFile.RelationSelection.Name );
                    }
                    // A selection without a rule gets an empty code.
                    var code = _dFile.RelationSelection.RelationRule == null ? string.Empty : _dFile.RelationSelection.RelationRule.RelCode;
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.Relation, _dFile.RelationSelection.Name, code, rels, _dFile.RelationSelection, true ) );
                }
                else
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Relation, rels, true ) );
                }

                if ( _dFile.RelationObject != null )
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.RelatedObjectId,
                        _dFile.RelationObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                        "",
                        null,
                        _dFile.RelationObject,
                        true ) );
                }
                else
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.RelatedObjectId, null, true ) );
                }
            }
            // Init must run after all rows exist, because it subscribes to each row in Properties.
            Init();
        }

        /// <summary>
        /// Builds rows for a coded object, optionally focused on one of its geometries. With a
        /// geometry, the symbol row is editable, the type row is editable for multipoint, polyline
        /// and polygon, and the class, sub-class, id, relation and related-object rows are locked.
        /// Without one, those rows are editable and any type and symbol rows are locked. ImportCode
        /// takes the geometry's object name when it has one, else the object's original code.
        /// </summary>
        public EditObjectPropertiesDialogViewModel( SessionBase dbSession, ZentafenCodedObject currentObject, IGeoObject geoObject = null )
                : this( dbSession )
        {
            IsCodeVisible = true;
            OpenInObjectBrowserVisible = false;
            _classDef = currentObject.Class;
            _codedObject = currentObject;
            _dbSession = dbSession;

            _geoObjectTypes = new Dictionary<object, string>();
            IDictionary<object, string> symbols = new Dictionary<object, string>();
            IDictionary<object, string> classes = new Dictionary<object, string>();
            IDictionary<object, string> subClasses = new Dictionary<object, string>();

            // When geoObject is null the conditional access yields null, so the original code is
            // used.
            if ( geoObject?.Object.Name != null )
            {
                ImportCode = geoObject.Object.Name;
            }
            else
            {
                ImportCode = currentObject.OriginalCode;
            }

            Properties = new ObservableCollection<EditObjectPropertiesItemViewModel>();

            bool enableClass;
            IDictionary<object, string> rels;

            if ( geoObject != null )
            {
                _isGeoObject = true;
                var enableGeometryType = true;

                // A multipoint may switch to point, and a polyline or polygon to either of those
                // two. Single requires exactly one definition of each type name and throws
                // otherwise. Any other type keeps an empty list and a locked row.
                if ( geoObject.Meta.Type == "Multipoint" )
                {
                    var geoObjectDef = _dbSession.DbFacade
                                                 .ListEntitiesOfIType<IGeoObjectDef>()
                                                 .Single( x => x.Type == "Multipoint" );
                    _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );

                    geoObjectDef = _dbSession.DbFacade
                                             .ListEntitiesOfIType<IGeoObjectDef>()
                                             .Single( x => x.Type == "Point" );
                    _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                }
                else
                {
                    if ( geoObject.Meta.Type == "Polyline" || geoObject.Meta.Type == "Polygon" )
                    {
                        var geoObjectDef = _dbSession.DbFacade
                                                     .ListEntitiesOfIType<IGeoObjectDef>()
                                                     .Single( x => x.Type == "Polyline" );
                        _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );

                        geoObjectDef = _dbSession.DbFacade
                                                 .ListEntitiesOfIType<IGeoObjectDef>()
                                                 .Single( x => x.Type == "Polygon" );
                        _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                    }
                    else
                    {
                        enableGeometryType = false;
                    }
                }

                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.GeoObjectType, geoObject.Meta.Type, geoObject.Meta.Code, _geoObjectTypes, geoObject.Meta, enableGeometryType ) );

                if ( _classDef != null )
                {
                    // Only symbols the class defines for this geometry's definition, matched by
                    // MetaId, are offered.
                    foreach ( var symbol in currentObject.Class.SymbolDefs
                                                         .Where( sd => sd.GeoDef.MetaId == geoObject.MetaId ) )
                    {
                        symbols.Add( symbol, symbol.Definition.Name );
                    }
                }
                var enableSymbols = false;
                if ( _classDef != null )
                {
                    // A geometry with no symbol gets the class's first default symbol for its
                    // definition, and the symbol row is then marked modified. First throws if the
                    // class has no such default.
                    if ( geoObject.Symbol == null )
                    {
                        geoObject.Symbol = currentObject.Class.DefaultSymbolDefs
                                                        .First( sd => sd.GeoDef.MetaId == geoObject.MetaId );
                        enableSymbols = true;
                    }
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.Symbol, geoObject.Symbol.Definition.Name, geoObject.Symbol.Code?.ToString() ?? string.Empty, symbols, geoObject.Symbol, _isGeoObject ) );

                    // Last() is the Symbol row just added.
                    Properties.Last().IsModified = enableSymbols;
                }
            }
            else if ( _codedObject.GeoObjectDef != null )
            {
                // Without a geometry, the type choices are all geometry definitions of the class's
                // object definition.
                if ( _classDef != null )
                {
                    foreach ( IGeoObjectDef geoObjectDef in _classDef.ObjectDef.GeoObjectDefs )
                    {
                        _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                    }
                }
                Properties.Add(
                    new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.GeoObjectType,
                        _codedObject.GeoObjectDef.Type,
                        _codedObject.GeoObjectDef.Code,
                        _geoObjectTypes,
                        _codedObject.GeoObjectDef,
                        _isGeoObject ) );
                if ( _classDef != null )
                {
                    foreach ( ISymbolDef symbol in _codedObject.Class.SymbolDefs.Where( sd => sd.GeoDef.MetaId == _codedObject.GeoObjectDef.MetaId ) )
                    {
                        symbols.Add( symbol, symbol.Definition.Name );
                    }

                    // The Symbol row here shows no name, only the code of the object's current
                    // symbol, or an empty code when it has none.
                    string code;
                    if ( _codedObject.SymbolDef != null )
                    {
                        code = _codedObject.SymbolDef.Code?.ToString( CultureInfo.InvariantCulture ) ?? string.Empty;
                    }
                    else
                    {
                        code = string.Empty;
                    }

                    Properties.Add(
                        new EditObjectPropertiesItemViewModel(
                            EditObjectProperty.Symbol,
                            string.Empty,
                            code,
                            symbols,
                            _codedObject.SymbolDef,
                            _isGeoObject ) );
                }
            }

            // Editing a single geometry locks every class-related row, so the class cannot change
            // in that mode.
            enableClass = !_isGeoObject;

            // A class-less object gets a placeholder entry labelled with the select-a-class text
            // ahead of the real classes.
            if ( currentObject.Class == null )
            {
                classes.Add( _dbSession.MakeEmptyClassDef(), Strings.SelectAClass );
            }

            foreach ( IClassDef classDef in _dbSession.DbFacade.ListCreatableClasses( _dbSession.DbUser, true ) )
            {
                {
                    classes.Add( classDef, classDef.Name );
                }
            }
            if ( currentObject.Class != null )
            {
                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.Class, currentObject.Class.Name, currentObject.Class.ObjectDef.Code, classes, currentObject.Class, enableClass ) );
            }
            else
            {
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Class, classes, enableClass ) );
            }

            // _classDef is null when the object has no class, which leaves only the [None]
            // sub-class.
            subClasses = GetSubClasses( _classDef );
            if ( currentObject.SubClass != null )
            {
                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.SubClass,
                    currentObject.SubClass.Name,
                    currentObject.SubClass.ObjectDef.Code,
                    subClasses,
                    currentObject.SubClass,
                    enableClass ) );
            }
            else
            {
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.SubClass, subClasses, enableClass ) );
            }

            Properties.Add( new EditObjectPropertiesItemViewModel(
                EditObjectProperty.ObjectId,
                currentObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                currentObject.PublicId.ToString( CultureInfo.InvariantCulture ),
                null,
                null,
                !_isGeoObject ) );

            rels = GetRelations( _classDef );
            // The object's own relation is added to the choices when it is not already a key, so
            // the row can hold it as its selection.
            RelationSelection rel = _codedObject.GetRelationSelection();
            if ( rel != null )
            {
                if ( !rels.ContainsKey( rel ) )
                {
                    rels.Add( rel, rel.Name );
                }

                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.Relation, rel.Name, rel.RelationRule.RelCode, rels, rel, enableClass ) );
            }
            else
            {
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Relation, rels, enableClass ) );
            }

            // -1 means no related object was found, and the empty row below is added only then.
            // The related object is the other end of the relation: the parent when this object is
            // the child, else the child.
            var relatedObjectId = -1;
            if ( _codedObject.IntrasisCodedRelation != null )
            {
                if ( _codedObject == _codedObject.IntrasisCodedRelation.Child )
                {
                    if ( _codedObject.IntrasisCodedRelation.Parent != null )
                    {
                        relatedObjectId = _codedObject.IntrasisCodedRelation.Parent.PublicId;
                        Properties.Add( new EditObjectPropertiesItemViewModel(
                            EditObjectProperty.RelatedObjectId, relatedObjectId.ToString( CultureInfo.InvariantCulture ), "", null, null, enableClass ) );
                    }
                }
                else
                {
                    if ( _codedObject.IntrasisCodedRelation.Child != null )
                    {
                        relatedObjectId = _codedObject.IntrasisCodedRelation.Child.PublicId;
                        Properties.Add( new EditObjectPropertiesItemViewModel(
                            EditObjectProperty.RelatedObjectId, relatedObjectId.ToString( CultureInfo.InvariantCulture ), "", null, null, enableClass ) );
                    }
                }
            }
            if ( relatedObjectId < 0 )
            {
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.RelatedObjectId, null, enableClass ) );
            }

            Init();
        }

        /// <summary>
        /// Builds rows for a raster import file. Classes are limited to creatable ones that match
        /// the file's current class by MetaId or allow a raster geometry, and the relation and
        /// related-object rows always start with no selection. _codedObject and _newObject are both
        /// false here, so later class changes refresh sub-classes and symbols but not relations.
        /// </summary>
        public EditObjectPropertiesDialogViewModel( SessionBase dbSession, IRasterImportFile rasterImportFile, IGeoObject geoObject = null )
            : this( dbSession )
        {
            IsCodeVisible = true;
            OpenInObjectBrowserVisible = false;
            _rasterImportFile = rasterImportFile;
            _classDef = rasterImportFile.Class;
            _codedObject = null;
            _dbSession = dbSession;
            GeoObject = geoObject;

            _geoObjectTypes = new Dictionary<object, string>();
            IDictionary<object, string> symbols = new Dictionary<object, string>();
            IDictionary<object, string> classes = new Dictionary<object, string>();
            IDictionary<object, string> subClasses = new Dictionary<object, string>();

            ImportCode = null;

            Properties = new ObservableCollection<EditObjectPropertiesItemViewModel>();

            bool enableClass;
            IDictionary<object, string> rels;

            if ( geoObject != null )
            {
                _isGeoObject = true;
                bool enableGeometryType = true;

                // Same type choices as for coded objects: multipoint to point, and polyline and
                // polygon to each other.
                if ( geoObject.Meta.Type == "Multipoint" )
                {
                    var geoObjectDef = _dbSession.DbFacade
                                                 .ListEntitiesOfIType<IGeoObjectDef>()
                                                 .Single( x => x.Type == "Multipoint" );
                    _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );

                    geoObjectDef = _dbSession.DbFacade
                                             .ListEntitiesOfIType<IGeoObjectDef>()
                                             .Single( x => x.Type == "Point" );
                    _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                }
                else
                {
                    switch ( geoObject.Meta.Type )
                    {
                        case "Polyline":
                        case "Polygon":
                        {
                            var geoObjectDef = _dbSession.DbFacade
                                                         .ListEntitiesOfIType<IGeoObjectDef>()
                                                         .Single( x => x.Type == "Polyline" );
                            _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );

                            geoObjectDef = _dbSession.DbFacade
                                                     .ListEntitiesOfIType<IGeoObjectDef>()
                                                     .Single( x => x.Type == "Polygon" );
                            _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                            break;
                        }
                        default:
                        {
                            enableGeometryType = false;
                            break;
                        }
                    }
                }

                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.GeoObjectType, geoObject.Meta.Type, geoObject.Meta.Code, _geoObjectTypes, geoObject.Meta, enableGeometryType ) );

                if ( _classDef != null )
                {
                    foreach ( ISymbolDef symbol in rasterImportFile.Class.SymbolDefs
                                                                   .Where( sd => sd.GeoDef.MetaId == geoObject.MetaId ) )
                    {
                        symbols.Add( symbol, symbol.Definition.Name );
                    }
                }
            }
            else if ( _rasterImportFile.GeoObjectDef != null )
            {
                if ( _classDef != null )
                {
                    foreach ( IGeoObjectDef geoObjectDef in _classDef.ObjectDef.GeoObjectDefs )
                    {
                        _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                    }
                }
                Properties.Add(
                    new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.GeoObjectType,
                        rasterImportFile.GeoObjectDef.Type,
                        rasterImportFile.GeoObjectDef.Code,
                        _geoObjectTypes,
                        rasterImportFile.GeoObjectDef,
                        _isGeoObject ) );
            }

            enableClass = !_isGeoObject;

            // The current class comes from the file, or from its coded object when the file has
            // none; the filter below keeps that class even if it has no raster geometry.
            var currentClass = rasterImportFile.Class ?? (rasterImportFile.CodedObject != null ? rasterImportFile.CodedObject.Class : null);

            if ( rasterImportFile.Class == null )
            {
                classes.Add( _dbSession.MakeEmptyClassDef(), Strings.SelectAClass );
            }

            // Keeps a creatable class when it is the current class by MetaId or when any of its
            // geometry definitions is of raster type.
            foreach ( IClassDef classDef in _dbSession.DbFacade
                                                      .ListCreatableClasses( _dbSession.DbUser, true ).Where(
                                                          cd =>
                                                          ( currentClass != null && currentClass.MetaId == cd.MetaId ) ||

                                                          cd.ObjectDef.GeoObjectDefs.Any( god => god.GeoObjectType == GeoObjectType.Raster ) ) )
            {
                classes.Add( classDef, classDef.Name );
            }
            // A placeholder is added only when the file has no class, so the check applies only if
            // the single entry has MetaId 0. If no class allows rasters, that placeholder is the
            // only entry; for example, with no file class and no creatable raster class, it is
            // replaced by one labelled with the could-not-find-class message.
            if ( classes.Count == 1 && ( (IClassDef) classes.Keys.First() ).MetaId == 0 )
            {
                classes.Clear();
                classes.Add( _dbSession.MakeEmptyClassDef(), Strings.CouldNotFindClassAllowingGeoObjectsOfTypeRaster );
            }

            if ( rasterImportFile.Class != null )
            {
                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.Class, rasterImportFile.Class.Name, rasterImportFile.Class.ObjectDef.Code, classes, rasterImportFile.Class, enableClass ) );
            }
            else
            {
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Class, classes, enableClass ) );
            }

            subClasses = GetSubClasses( _classDef );
            if ( rasterImportFile.SubClass != null )
            {
                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.SubClass,
                    rasterImportFile.SubClass.Name,
                    rasterImportFile.SubClass.ObjectDef.Code,
                    subClasses,
                    rasterImportFile.SubClass,
                    enableClass ) );
            }
            else
            {
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.SubClass, subClasses, enableClass ) );
            }

            // The id row shows the file's public id and is locked while a geometry is edited.
            Properties.Add( new EditObjectPropertiesItemViewModel(
                EditObjectProperty.ObjectId,
                rasterImportFile.PublicId.ToString( CultureInfo.InvariantCulture ),
                rasterImportFile.PublicId.ToString( CultureInfo.InvariantCulture ),
                null,
                null,
                !_isGeoObject ) );

            // Relation and related-object rows start without a selection for raster files.
            rels = GetRelations( _classDef );
            Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Relation, rels, enableClass ) );
            Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.RelatedObjectId, null, enableClass ) );
            Init();
        }

        /// <summary>
        /// Builds rows for an object on the map, or for a new object when currentObject is null, in
        /// which case geoObject must be set. For a new object, classes are the creatable ones that
        /// support the geometry's type, the first becomes the class, and the auto-id choice comes
        /// from the last OK. For an existing object the class, sub-class, id, relation and
        /// related-object rows are locked, and the type and symbol rows are editable depending on
        /// isNewObject and openedOnObject. It stops early with the dialog cancelled when there are
        /// no symbols.
        /// </summary>
        public EditObjectPropertiesDialogViewModel( SessionBase dbSession,
                                                    WpfMapControl mapControl,
                                                    IObject currentObject,
                                                    IGeoObject geoObject,
                                                    bool openedOnObject,
                                                    bool isNewObject )
            : this( dbSession )
        {
            GeoObject = geoObject;
            CurrentObject = currentObject;

            if ( currentObject == null )
            {
                _newObject = true;
                AutoIdVisible = true;
            }
            else
            {
                _newObject = false;
                _classDef = currentObject.Class;
            }

            OpenInObjectBrowserVisible = true;

            // isNewObject and openedOnObject lock the type row; isNewObject is separate from
            // _newObject, which depends only on currentObject being null.
            bool enableGeometryType = !isNewObject && !openedOnObject;

            _geoObjectTypes = new Dictionary<object, string>();

            IDictionary<object, string> symbols = new Dictionary<object, string>();
            IDictionary<object, string> classes = new Dictionary<object, string>();
            IDictionary<object, string> subClasses = new Dictionary<object, string>();
            Properties = new ObservableCollection<EditObjectPropertiesItemViewModel>();
            _validGeometries = new Dictionary<string, Geometry>();

            if ( _newObject )
            {
                // A new object's type row shows the geometry's own type, starts with the still
                // empty _geoObjectTypes and is locked; UpdateSubClassesAndGeoTypes fills the
                // choices later when a class is found.
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.GeoObjectType, GeoObject.Meta.Type, GeoObject.Meta.Code, _geoObjectTypes, GeoObject.Meta, false ) );
            }
            else
            {
                if ( GeoObject != null )
                {
                    IGeoObjectDef geoObjectDef;

                    if ( GeoObject.Meta.Type == "Multipoint" )
                    {
                        geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single( x => x.Type == "Multipoint" );
                        // A type is offered only when IsValidGeometry accepts it against the map
                        // feature; with no map control every candidate is offered. IsValidGeometry
                        // also fills _validGeometries.
                        if ( mapControl == null || IsValidGeometry( geoObjectDef, mapControl ) )
                        {
                            _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                        }

                        geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single( x => x.Type == "Point" );
                        if ( mapControl == null || IsValidGeometry( geoObjectDef, mapControl ) )
                        {
                            _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                        }
                    }
                    else
                    {
                        if ( GeoObject.Meta.Type == "Point" )
                        {
                            // A point can only stay a point, so its row is locked.
                            geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single( x => x.Type == "Point" );
                            _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                            enableGeometryType = false;
                        }
                        else if ( GeoObject.Meta.Type == "Polyline" || GeoObject.Meta.Type == "Polygon" )
                        {
                            geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single( x => x.Type == "Polyline" );

                            if ( mapControl == null || IsValidGeometry( geoObjectDef, mapControl ) )
                            {
                                _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                            }
                            geoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().Single( x => x.Type == "Polygon" );

                            if ( mapControl == null || IsValidGeometry( geoObjectDef, mapControl ) )
                            {
                                _geoObjectTypes.Add( geoObjectDef, geoObjectDef.Type );
                            }
                        }
                        else
                        {
                            enableGeometryType = false;
                        }
                    }

                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.GeoObjectType, GeoObject.Meta.Type, GeoObject.Meta.Code, _geoObjectTypes, GeoObject.Meta, enableGeometryType ) );
                }
            }

            if ( GeoObject != null )
            {
                IList<ISymbolDef> symbolsList;
                if ( _newObject )
                {
                    // A class qualifies when any geometry definition of its object definition has
                    // the same GeoObjectType as the geometry's definition.
                    foreach ( IClassDef classDef in dbSession.DbFacade.ListCreatableClasses( dbSession.DbUser, false ) )
                    {
                        bool classSuportGeoObjectType = false;

                        foreach ( IGeoObjectDef classdef in classDef.ObjectDef.GeoObjectDefs )
                        {
                            if ( classdef.GeoObjectType == GeoObject.Meta.GeoObjectType )
                            {
                                classSuportGeoObjectType = true;
                            }
                        }

                        if ( classSuportGeoObjectType )
                        {
                            classes.Add( classDef, classDef.Name );
                        }
                    }

                    // The first qualifying class becomes the default. If none qualifies, an error
                    // box is shown and DialogResult is set to false, but building continues with
                    // _classDef still null.
                    if ( classes.Count > 0 )
                    {
                        _classDef = classes.Keys.First() as IClassDef;
                    }
                    else
                    {
                        string message = string.Format( Strings.ThereIsNoClassThatSupportsGeoObjectsOfType_0, GeoObject.Meta.Definition.Name );
                        DialogService.Instance.ShowMessageBox( this, message, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error );

                        DialogResult = false;
                    }
                }

                // Symbols come from the class of the first object the geometry is related to, else
                // from the current class, else from all symbols of the geometry definition; the
                // first two are narrowed to the geometry's definition by MetaId.
                if ( GeoObject.GeoRels.Count > 0 )
                {
                    symbolsList = GeoObject.GeoRels[0].Object.Class.SymbolDefs
                                           .Where( sd => sd.GeoDef.MetaId == GeoObject.MetaId ).ToList();
                }
                else if ( _classDef != null )
                {
                    symbolsList = _classDef.SymbolDefs.Where( sd => sd.GeoDef.MetaId == GeoObject.MetaId ).ToList();
                }
                else
                {
                    symbolsList = GeoObject.Meta.SymbolDefs;
                }

                foreach ( ISymbolDef symbol in symbolsList )
                {
                    symbols.Add( symbol, symbol.Definition.Name );
                }

                // A current symbol that is among the choices is shown selected with its code, or
                // with an empty code when it has none.
                if ( GeoObject.Symbol != null )
                {
                    if ( symbols.ContainsKey( GeoObject.Symbol ) )
                    {
                        if ( GeoObject.Symbol.Code != null )
                        {
                            Properties.Add( new EditObjectPropertiesItemViewModel(
                                EditObjectProperty.Symbol,
                                GeoObject.Symbol.Definition.Name,
                                GeoObject.Symbol.Code.Value.ToString( CultureInfo.InvariantCulture ),
                                symbols,
                                GeoObject.Symbol,
                                !openedOnObject ) );
                        }
                        else
                        {
                            Properties.Add( new EditObjectPropertiesItemViewModel(
                                EditObjectProperty.Symbol,
                                GeoObject.Symbol.Definition.Name,
                                "",
                                symbols,
                                GeoObject.Symbol,
                                !openedOnObject ) );
                        }
                    }
                    else if ( symbols.Count == 0 )
                    {
                        // With no symbols to choose from, an information box is shown, OnCancel
                        // sets DialogResult to false, and the constructor returns before the
                        // remaining rows and Init.
                        DialogService.Instance.ShowMessageBox( this, Strings.SymbolsForClassScopeDoesNotExist, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information );
                        OnCancel( this );
                        return;
                    }
                    else
                    {
                        // The current symbol is not among the choices, so the first choice is
                        // preselected; the row is marked modified when no choice has the
                        // geometry's SymbolId.
                        ISymbolDef symbolDef = (ISymbolDef) symbols.Keys.First();
                        var viewModel = new EditObjectPropertiesItemViewModel(
                            EditObjectProperty.Symbol,
                            symbolDef.Definition.Name,
                            symbolDef.Code?.ToString( CultureInfo.InvariantCulture ) ?? "",
                            symbols,
                            symbolDef,
                            !openedOnObject )
                        { IsModified = symbols.All( sym => ( (ISymbolDef) sym.Key ).SymbolId != GeoObject.SymbolId ) };

                        Properties.Add( viewModel );
                    }
                }
                else
                {
                    if ( symbols.Count > 0 )
                    {
                        // No symbol is preselected, and since the geometry has no symbol in this
                        // branch the row is always marked modified.
                        var viewModel = new EditObjectPropertiesItemViewModel( EditObjectProperty.Symbol, symbols, !openedOnObject )
                        { IsModified = GeoObject.Symbol == null };
                        Properties.Add( viewModel );
                    }
                    else
                    {
                        DialogService.Instance.ShowMessageBox( this, Strings.SymbolsForClassScopeDoesNotExist, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information );
                        OnCancel( this );
                        return;
                    }
                }
            }

            if ( !_newObject )
            {
                // Set before any ObjectId row exists, so the setter changes no row; the id row
                // below is added locked directly.
                AutoIdChecked = false;
                // classes stays empty for an existing object, so the class row holds only the
                // object's current class and is locked.
                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.Class, _classDef.Name, _classDef.ObjectDef.Code, classes, _classDef, false ) );

                subClasses = GetSubClasses( _classDef );

                if ( currentObject.SubClass != null )
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel(
                        EditObjectProperty.SubClass,
                        currentObject.SubClass.Name,
                        currentObject.SubClass.ObjectDef.Code,
                        subClasses,
                        currentObject.SubClass,
                        false ) );
                }
                else
                {
                    Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.SubClass, subClasses, false ) );
                }

                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.ObjectId, currentObject.PublicId.ToString( CultureInfo.InvariantCulture ), "", null, null, false ) );
            }
            else
            {
                // A new object reuses the auto-id choice stored by the last OK, true by default.
                // The setter again runs before the id row exists, so that row gets its enabled
                // state as !AutoIdChecked.
                AutoIdChecked = _autoIdSavedValue;

                string name = string.Empty;
                string code = string.Empty;
                if ( _classDef != null )
                {
                    name = _classDef.Name;
                    code = _classDef.ObjectDef.Code;
                }

                subClasses = GetSubClasses( _classDef );

                // name and code stay empty when no class supports the geometry.
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Class, name, code, classes, _classDef, true ) );
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.SubClass, subClasses, true ) );

                Properties.Add( new EditObjectPropertiesItemViewModel(
                    EditObjectProperty.ObjectId,
                    null,
                    !AutoIdChecked ) );
            }

            // GetRelations returns only [None] when _classDef is null.
            var rels = GetRelations( _classDef );
            if ( _newObject )
            {
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Relation, rels, true ) );
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.RelatedObjectId, null, true ) );
            }
            else
            {
                var relName = string.Empty;
                var relId = string.Empty;

                if ( CurrentObject != null )
                {
                    // Relation text and related id are filled only when the object has exactly one
                    // relation across children and parents. The text comes from the object's side
                    // of the relation and the id from the other end.
                    var rels2 = CurrentObject.Children.Union( CurrentObject.Parent ).ToList();
                    if ( rels2.Count == 1 )
                    {
                        var rel = rels2[0];
                        if ( CurrentObject == rel.Child )
                        {
                            relName = rel.Meta.ChildText;
                            relId = rel.Parent.PublicId.ToString( CultureInfo.InvariantCulture );
                        }
                        else
                        {
                            relName = rel.Meta.ParentText;
                            relId = rel.Child.PublicId.ToString( CultureInfo.InvariantCulture );
                        }
                    }
                }

                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.Relation, relName, "", rels, null, false ) );
                Properties.Add( new EditObjectPropertiesItemViewModel( EditObjectProperty.RelatedObjectId, relId, "", null, null, false ) );
            }

            // The first geometry IsValidGeometry stored becomes NewGeometry; with no map control
            // nothing is stored and NewGeometry stays null.
            if ( _validGeometries.Count > 0 )
            {
                NewGeometry = _validGeometries.Values.First();
            }

            // Runs before Init subscribes to the rows, so its changes do not reach the selection
            // handler. For a new object it fills the type choices, resets the relations and
            // refreshes the symbols for the chosen class.
            if ( _classDef != null )
            {
                UpdateSubClassesAndGeoTypes( _classDef );
            }
            Init();
        }

        // Constructor taking only the _dbSession
        EditObjectPropertiesDialogViewModel( SessionBase dbSession )
        {
            // Auto-id is hidden by default; only the map constructor shows it, for new objects.
            _dbSession = dbSession;
            AutoIdVisible = false;
        }

        /// <summary>
        /// Subscribes to every row in Properties and creates the commands, so rows added after this
        /// call are not subscribed. OK is enabled when auto-id is on or some ObjectId row has
        /// non-blank text; with auto-id off and a blank id, OK stays disabled.
        /// </summary>
        private void Init()
        {
            foreach ( EditObjectPropertiesItemViewModel property in Properties )
            {
                property.PropertyChanged += EditObjectPropertiesItemViewModel_PropertyChanged;
            }
            CancelCommand = new RelayCommand( OnCancel );
            OkCommand = new RelayCommand(
                OnOk,
                p => AutoIdChecked || Properties.Any( pi => pi.PropertyType == EditObjectProperty.ObjectId && !string.IsNullOrWhiteSpace( pi.Text ) ) );
        }
        #endregion

        #region Properties

        // Import
        public string ImportCode { get; }

        /// <summary>
        /// Rows are kept in the order each constructor adds them. Most updates act on every row of
        /// a kind, but UpdateSubClassesAndGeoTypes takes the first Relation row and the last
        /// GeoObjectType row's definition.
        /// </summary>
        public ObservableCollection<EditObjectPropertiesItemViewModel> Properties { get; set; }

        /// <summary>
        /// Turning auto-id on disables every ObjectId row and clears its text, so OK then depends
        /// only on this flag. Turning it off re-enables those rows without restoring their text.
        /// </summary>
        public bool AutoIdChecked
        {
            get => _autoIdChecked;
            set
            {
                _autoIdChecked = value;

                foreach ( EditObjectPropertiesItemViewModel item in Properties.Where( p => p.PropertyType == EditObjectProperty.ObjectId ) )
                {
                    item.IsEnabled = !value;


                    if ( value )
                    {
                        item.Text = string.Empty;
                    }
                }

                if ( value )
                {
                    foreach ( EditObjectPropertiesItemViewModel x in Properties.Where( p => p.PropertyType == EditObjectProperty.ObjectId ) )
                    {
                        x.IsEnabled = false;
                        x.Text = string.Empty;
                    }
                }
                else
                {
                    foreach ( EditObjectPropertiesItemViewModel item in Properties.Where( p => p.PropertyType == EditObjectProperty.ObjectId ) )
                    {
                        item.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes the static field, so every dialog instance sees the same value.
        /// </summary>
        public bool OpenInObjectBrowser
        {
            get => _openInObjectBrowser;

            set => _openInObjectBrowser = value;
        }

        public bool IsCodeVisible { get; set; }

        public bool AutoIdVisible { get; set; }

        public bool OpenInObjectBrowserVisible { get; set; }

        /// <summary>
        /// Both commands are created in Init and stay null when the map constructor returns early.
        /// </summary>
        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Set by the raster and map constructors; IsValidGeometry reads its geometry, definition
        /// and symbol data through it.
        /// </summary>
        public IGeoObject GeoObject { get; set; }

        public IObject CurrentObject { get; set; }

        /// <summary>
        /// Set only by the map constructor from _validGeometries; stays null otherwise.
        /// </summary>
        public Geometry NewGeometry { get; set; }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Reacts only to selection changes. A new class rebuilds sub-classes, geometry types,
        /// relations and symbols, and a new geometry type rebuilds symbols; selections on other row
        /// kinds are ignored.
        /// </summary>
        private void EditObjectPropertiesItemViewModel_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
            if ( e.PropertyName != EditObjectPropertiesItemViewModel.SelectedAlternativeProperty )
            {
                return;
            }

            var item = (EditObjectPropertiesItemViewModel) sender;
            switch ( item.PropertyType )
            {
                case EditObjectProperty.Class:
                {
                    // Choosing a placeholder class entry passes the empty class definition the
                    // session made.
                    UpdateSubClassesAndGeoTypes( (IClassDef) item.SelectedAlternative.Key );
                    break;
                }

                case EditObjectProperty.GeoObjectType:
                {
                    UpdateSymbols( (IGeoObjectDef) item.SelectedAlternative.Key );
                    break;
                }
            }
        }

        #endregion

        #region CallBacks

        /// <summary>
        /// Returns the empty sub-class labelled [None] first, then the visible sub-classes of the
        /// class in name order; a null class yields only the [None] entry. Each call makes a new
        /// placeholder object.
        /// </summary>
        private IDictionary<object, string> GetSubClasses( IClassDef classDef )
        {
            IDictionary<object, string> subClasses = new Dictionary<object, string>();
            subClasses.Add( _dbSession.MakeEmptySubClassDef(), Strings.None_Bracketed );

            if ( classDef is not null )
            {
                foreach ( ISubClassDef scd in classDef.SubClassDefs.Where( subClassDef => subClassDef.ObjectDef.IsVisible )
                                                      .OrderBy( scd => scd.Name ) ) //list visible subclasses of visible classes and sort by name
                {
                    subClasses.Add( scd, scd.Name );
                }
            }

            return subClasses;
        }
        /// <summary>
        /// Makes classDef the current class and refreshes the rows that depend on it. Sub-class
        /// choices are refreshed in every case. Geometry types and relations are rebuilt for new
        /// objects, and relations for coded objects, which also reselect their own relation.
        /// Symbols are then refreshed for the definition of the last GeoObjectType row.
        /// </summary>
        private void UpdateSubClassesAndGeoTypes( IClassDef classDef )
        {
            _classDef = classDef;

            IDictionary<object, string> subClasses = GetSubClasses( classDef );

            foreach ( EditObjectPropertiesItemViewModel item in Properties.Where( prop => prop.PropertyType == EditObjectProperty.SubClass ) )
            {
                // Saved and written back around the replacement so the row keeps its current pick;
                // the pick is not checked against the new choices.
                var selAlt = item.SelectedAlternative;
                item.Alternatives = subClasses;
                item.SelectedAlternative = selAlt;
            }
            IGeoObjectDef geoObjectDef = null;
            if ( _newObject )
            {
                _geoObjectTypes = new Dictionary<object, string>();

                foreach ( IGeoObjectDef geoObjectDef2 in classDef.ObjectDef.GeoObjectDefs )
                {
                    _geoObjectTypes.Add( geoObjectDef2, geoObjectDef2.Type );
                }

                //The relations also need to be recalculated if they are not specified
                UpdateRelations( classDef );
            }

            if ( _codedObject != null )
            {
                //The relations also need to be recalculated if they are not specified
                UpdateRelations( classDef );

                // Matching is by display name, ignoring case, rather than by key. If no name
                // matches, the [None] choice set by UpdateRelations stays.
                if ( _codedObject.GetRelationSelection() != null )
                {
                    EditObjectPropertiesItemViewModel itemRels =
                        Properties.First( prop => prop.PropertyType == EditObjectProperty.Relation );

                    var relName = _codedObject.GetRelationSelection().Name;
                    if ( itemRels.Alternatives.Any( kvp => kvp.Value.Equals( relName, StringComparison.CurrentCultureIgnoreCase ) ) )
                    {
                        // The lookup ignores case, like the check above.
                        itemRels.SelectedAlternative = itemRels.Alternatives.First( kvp => kvp.Value.Equals( relName, StringComparison.CurrentCultureIgnoreCase ) );
                    }
                }
            }

            // Each GeoObjectType row gets the current type list; with several rows, the last row's
            // definition drives the symbol refresh.
            foreach ( EditObjectPropertiesItemViewModel item in Properties.Where( prop => prop.PropertyType == EditObjectProperty.GeoObjectType ) )
            {
                item.Alternatives = _geoObjectTypes;
                geoObjectDef = (IGeoObjectDef) item.Definition;
            }

            if ( geoObjectDef is not null )
            {
                UpdateSymbols( geoObjectDef );
            }
        }

        /// <summary>
        /// Returns [None], with no rule and no direction, first. Then, for each relation definition
        /// in ChildText order, it adds the class's first visible child rule with the same MetaId,
        /// labelled ChildText, and the first visible parent rule, labelled ParentText. For example,
        /// a definition with texts part of and contains, used by the class in both roles, adds
        /// both; used only as child, it adds only part of.
        /// </summary>
        private IDictionary<object, string> GetRelations( IClassDef classDef )
        {
            IDictionary<object, string> rels = new Dictionary<object, string>();
            rels.Add( new RelationSelection( null, Strings.None_Bracketed, RelationDirection.NoDirection ), Strings.None_Bracketed );

            if ( classDef == null )
            {
                return rels;
            }

            foreach ( IRelationDef relDef in _dbSession.DbFacade.ListEntitiesOfIType<IRelationDef>().OrderBy( rd => rd.ChildText ) )
            {
                foreach ( IRelationRule classRelDef in classDef.RelationRulesByChild.Where( cr => cr.IsVisible ) )
                {
                    // A label already present is skipped, so two definitions with the same text
                    // add one entry; break stops at the first matching rule.
                    if ( classRelDef.MetaId == relDef.MetaId && !rels.Values.Contains( relDef.ChildText ) )
                    {
                        rels.Add( new RelationSelection( classRelDef, relDef.ChildText, RelationDirection.ChildToParent ), relDef.ChildText );
                        break;
                    }
                }
                foreach ( IRelationRule classRelDef in classDef.RelationRulesByParent.Where( pr => pr.IsVisible ) )
                {
                    if ( classRelDef.MetaId == relDef.MetaId && !rels.Values.Contains( relDef.ParentText ) )
                    {
                        rels.Add( new RelationSelection( classRelDef, relDef.ParentText, RelationDirection.ParentToChild ), relDef.ParentText );
                        break;
                    }
                }
            }

            return rels;
        }

        //If user saves between editing multiple objects
        private static readonly bool AutoIdSavedDefaultValue = true;
        /// <summary>
        /// Initialized after AutoIdSavedDefaultValue because static initializers run in textual
        /// order, so it starts true. OnOk overwrites it and the map constructor reads it for new
        /// objects.
        /// </summary>
        private static          bool _autoIdSavedValue       = AutoIdSavedDefaultValue;

        /// <summary>
        /// Restores the stored auto-id choice to its default of true.
        /// </summary>
        public static void ResetAutoIdCheckedSavedValue()
        {
            _autoIdSavedValue = AutoIdSavedDefaultValue;
        }

        /// <summary>
        /// Replaces every Relation row's choices with those of classDef and selects the first pair
        /// the dictionary enumerates; GetRelations adds [None] first, so an earlier relation pick
        /// is dropped.
        /// </summary>
        public void UpdateRelations( IClassDef classDef )
        {
            IDictionary<object, string> rels = GetRelations( classDef );
            foreach ( EditObjectPropertiesItemViewModel item in Properties.Where( prop => prop.PropertyType == EditObjectProperty.Relation ) )
            {
                item.Alternatives = rels;
                item.SelectedAlternative = rels.First();
            }
        }

        /// <summary>
        /// Symbols are the class's symbols for this geometry definition, matched by MetaId, or the
        /// definition's own symbols when there is no class. When some exist, each Symbol row gets
        /// them, a pick not among them moves to the first, and the code follows the pick; a row
        /// with no pick stays empty. When none exist, the rows are left alone and _newObject is
        /// set.
        /// </summary>
        public void UpdateSymbols( IGeoObjectDef geoObjectDef )
        {
            IList<ISymbolDef> symbols;

            if ( _classDef == null )
            {
                symbols = geoObjectDef.SymbolDefs;
            }
            else
            {
                symbols = _classDef.SymbolDefs.Where( sd => sd.GeoDef.MetaId == geoObjectDef.MetaId ).ToList();
            }

            var d = symbols.ToDictionary( def => (object) def, def => def.Definition.Name );

            if ( symbols.Count > 0 )
            {
                foreach ( EditObjectPropertiesItemViewModel item in Properties.Where( prop => prop.PropertyType == EditObjectProperty.Symbol ) )
                {
                    item.Alternatives = d;
                    // Contains on the dictionary checks the key and the value of the pair
                    // together.
                    if ( item.SelectedAlternative.Key != null && !d.Contains( item.SelectedAlternative ) )
                    {
                        item.SelectedAlternative = d.First();
                    }

                    ISymbolDef symDef = (ISymbolDef) item.SelectedAlternative.Key;
                    if ( symDef != null )
                    {
                        // Code is nullable, and a null code gives an empty string here.
                        item.Code = symDef.Code.ToString();
                    }
                }
            }
            else
            {
                _newObject = true;
            }
        }

        /// <summary>
        /// Closes with a negative result; the map constructor also calls it when there are no
        /// symbols.
        /// </summary>
        private void OnCancel( object p )
        {
            DialogResult = false;
        }

        /// <summary>
        /// Keeps the auto-id choice for the next new object of this run (see _autoIdSavedValue).
        /// </summary>
        private void OnOk( object p )
        {
            _autoIdSavedValue = AutoIdChecked;
            DialogResult = true;
        }

        /// <summary>
        /// Decides whether the geometry can be offered as geoObjectDef's type and, in some cases,
        /// stores a converted geometry in _validGeometries under that type's text. An object
        /// without geometry is always accepted. Otherwise the result starts from the geometry's own
        /// validity and can only turn false below. When the object has no feature on the map, only
        /// a matching geometry type is accepted, whatever the validity.
        /// </summary>
        private bool IsValidGeometry( IGeoObjectDef geoObjectDef, WpfMapControl mapControl )
        {
            var isValid = true;

            if ( GeoObject.Geometry == null )
            {
                return isValid;
            }

            isValid = GeoObject.Geometry.IsValid;

            var feature = EditUtils.GetFeatureWithGeoObject( GeoObject, mapControl );

            if ( feature == null ) //this handle the new objects
            {
                return geoObjectDef.GeoObjectType == GeoObject.Meta.GeoObjectType;
            }

            Geometry geometry = feature.Geometry;

            switch ( geoObjectDef.GeoObjectType )
            {
                case GeoObjectType.Point:
                {
                    // A multipoint can be offered as points. Only the first coordinate is kept
                    // under the type's key.
                    if ( geometry.OgcGeometryType == OgcGeometryType.MultiPoint )
                    {
                        // The coordinates come from GeoObject.Geometry, while the type test uses
                        // the map feature's geometry.
                        foreach ( var coordinate in GeoObject.Geometry.Coordinates )
                        {
                            if ( !_validGeometries.ContainsKey( geoObjectDef.Type ) )
                            {
                                _validGeometries.Add( geoObjectDef.Type, coordinate.ToPointZM() );
                            }
                        }
                    }
                    else
                    {
                        // The check compares the ends of the two type names, with case: a feature
                        // geometry LineString fails for a definition type Point.
                        if ( !geometry.GeometryType.ToString().EndsWith( geoObjectDef.Type ) )
                        {
                            isValid = false;
                        }
                    }
                    break;
                }
                case GeoObjectType.Polygon:
                {
                    // A polygon feature stores a copy of its exterior ring, so holes are not
                    // carried over and the feature's own geometry is left unchanged. A
                    // multipolygon is rejected; other shapes keep the result computed so far.
                    if ( geometry is Polygon polygon1 )
                    {
                        _validGeometries.Add( geoObjectDef.Type, polygon1.ExteriorRing.Copy() );
                    }
                    else
                    {
                        if ( geometry.OgcGeometryType == OgcGeometryType.MultiPolygon )
                        {
                            isValid = false;
                        }
                    }
                    break;
                }
                case GeoObjectType.Polyline:
                {
                    // MapUtils builds a polygon from the line, and that polygon is stored only if
                    // it is non-empty and valid; otherwise the type is rejected. A multiline is
                    // rejected outright.
                    if ( geometry is LineString lineString )
                    {
                        Polygon polygon = MapUtils.BuildPolygonWithSingleLine( lineString );

                        if ( !polygon.IsEmpty && polygon.IsValid )
                        {
                            _validGeometries.Add( geoObjectDef.Type, polygon );
                        }
                        else
                        {
                            isValid = false;
                        }
                    }
                    else if ( geometry.OgcGeometryType == OgcGeometryType.MultiLineString )
                    {
                        isValid = false;
                    }

                    break;
                }
            }

            return isValid;
        }
        #endregion
    }
}
