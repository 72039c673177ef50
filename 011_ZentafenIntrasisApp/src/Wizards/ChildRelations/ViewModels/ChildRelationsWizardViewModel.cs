/*
 * Runs a four-step wizard that finds the child relations of chosen objects and hands the result to
 * the GIS view. Step 1 picks a single object or a table input, step 2 a relation type and
 * relation, and step 3 a class and subclass filter. Leaving step 3 copies every choice into the
 * shared ChildRelationsData, runs the search, builds the result table when anything was found and
 * creates step 4 with the counts. Steps 2 to 4 are built anew on each move forward, so going back
 * and then forward again rebuilds them from the current selections. Finish calls AddToGisView on
 * the database view model with this wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase.Components;
using Zentafen.UIComponents.Components.DynamicDataGrid;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;

public class ChildRelationsWizardViewModel : WizardBaseViewModel
{
    private readonly IDbSession _dbSession;
    /// <summary>
    /// Starts as the caller's objects. GetNextStep may replace it with the single object chosen in
    /// step 1, and later steps use it as the input list.
    /// </summary>
    private IList<IObject> _preselectedObjects;

    private readonly Step1ViewModel _step1ViewModel;
    /// <summary>
    /// Steps 2 to 4 are null until first reached and are replaced each time GetNextStep moves onto
    /// them.
    /// </summary>
    private Step2ViewModel _step2ViewModel;
    private Step3ViewModel _step3ViewModel;
    private Step4ViewModel _step4ViewModel;

    private readonly ChildRelationsData _childRelationsData;
    private readonly DatabaseViewViewModel _databaseViewViewModel;

    private readonly string _inputTableName;

    public ChildRelationsWizardViewModel(IDbSession dbSession, InputDataType inputDataType, bool createRelationsForSelectedObjectsOnly = false,
                                         IList<IObject> objects = null, DatabaseViewViewModel dbViewManager = null,
                                         string tableName = null, GISViewViewModel gisViewViewModel = null)
        : base(Strings.ChildRelationsWizard, Zentafen.Imaging.ImageCacheMgr.GetImage("ChildRelation"))
    {
        // A Common.DbSession is exchanged for a DBA session opened from the same connection string
        // and IDF file; any other session is used as given.
        if (dbSession is Common.DbSession)
        {
            _dbSession = DataAccess.DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
        }
        else
        {
            _dbSession = dbSession;
        }
        _preselectedObjects = objects;
        _inputTableName = tableName;
        _databaseViewViewModel = dbViewManager;
        // Only a single preselected object fills in step 1's public id; with none or several, step
        // 1 starts empty.
        if (_preselectedObjects is { Count: 1 })
        {
            _step1ViewModel = new Step1ViewModel(_dbSession, inputDataType, createRelationsForSelectedObjectsOnly, _preselectedObjects[0], _inputTableName);
        }
        else
        {
            _step1ViewModel = new Step1ViewModel(_dbSession, inputDataType, createRelationsForSelectedObjectsOnly, null, _inputTableName);
        }

        CurrentStep = _step1ViewModel;
        _childRelationsData = new ChildRelationsData(false);

        ActiveGisView = gisViewViewModel;
    }

    public ChildRelationsTable ChildRelationsTable { get; private set; }
    public ChildRelationsData ChildRelationsData => _childRelationsData;
    public string GroupLayerName { get; private set; }
    /// <summary>
    /// Hides the base class's ActiveGisView with the view passed to the constructor.
    /// </summary>
    public new GISViewViewModel ActiveGisView { get; }

    public IList<RelationData> GetChildRelations()
    {
        return _childRelationsData?.GetChildRelations();
    }

    public List<GeoObjectType> GetGeoObjectTypes()
    {
        var geoObjTypes = new List<GeoObjectType>();

        // The query runs lazily while the loop adds to geoObjTypes, so the Contains test sees
        // types added for earlier elements and each type is kept once.
        foreach (var geoRel in
            from rd in _childRelationsData.GetChildRelations()
            where rd.Child.GeoRels != null
            from geoRel in rd.Child.GeoRels
            where geoRel != null && !geoObjTypes.Contains(geoRel.GeoObject.Meta.GeoObjectType)
            select geoRel)
        {
            geoObjTypes.Add(geoRel.GeoObject.Meta.GeoObjectType);
        }
        // CompareReverse sets the order of the returned list; step 3 uses only its count.
        geoObjTypes.Sort(GeoObjectTypeExtensions.CompareReverse);

        return geoObjTypes;
    }

    /// <summary>
    /// A child with several geo relations of the same type is added to that type's list once per
    /// relation, so a list can hold duplicates. Like GetGeoObjectTypes, this loop skips a
    /// null GeoRels.
    /// </summary>
    public SortedList<GeoObjectType, List<RelationData>> GetRelationDataByGeoObjType()
    {
        var childRelationDataByGeoObjType = new SortedList<GeoObjectType, List<RelationData>>();

        foreach (var rd in _childRelationsData.GetChildRelations())
        {
            if (rd.Child.GeoRels == null)
                continue;
            foreach (var geoRel in rd.Child.GeoRels)
            {
                // Each type's list is created on that type's first occurrence, and the SortedList
                // keeps the keys in GeoObjectType order.
                if (!childRelationDataByGeoObjType.ContainsKey(geoRel.GeoObject.Meta.GeoObjectType))
                    childRelationDataByGeoObjType.Add(geoRel.GeoObject.Meta.GeoObjectType, new List<RelationData>());

                childRelationDataByGeoObjType[geoRel.GeoObject.Meta.GeoObjectType].Add(rd);
            }
        }
        return childRelationDataByGeoObjType;
    }

    internal string GetLayerName(GeoObjectType geoObjectType)
    {
        // With one input object the name carries its public id, otherwise the input table name;
        // e.g. one object with id 42 gives "ChildRel 42 <relation type label> <processed time>
        // <type name>".
        if (ChildRelationsData.InputObjects.Count == 1)
        {
            return $"ChildRel {ChildRelationsData.InputObjects[0].PublicId} {ChildRelationsData.RelationTypeFilter.Label} {_childRelationsData.ProcessedDateTimeString} {geoObjectType.ToName()}";
        }
        else
        {
            return $"ChildRel {ChildRelationsData.InputTableName} {ChildRelationsData.RelationTypeFilter.Label} {_childRelationsData.ProcessedDateTimeString} {geoObjectType.ToName()}";
        }
    }

    /// <summary>
    /// Uses the same naming rule as GetLayerName but without the geo object type, so each layer
    /// name is the group name followed by its type.
    /// </summary>
    internal string GetGroupLayerName()
    {
        if (ChildRelationsData.InputObjects.Count == 1)
        {
            return $"ChildRel {ChildRelationsData.InputObjects[0].PublicId} {ChildRelationsData.RelationTypeFilter.Label} {ChildRelationsData.ProcessedDateTimeString}";
        }
        else
        {
            return $"ChildRel {ChildRelationsData.InputTableName} {ChildRelationsData.RelationTypeFilter.Label} {ChildRelationsData.ProcessedDateTimeString}";
        }
    }

    protected override bool GetHasMoreSteps()
    {
        // Step 4 is the last step, and with no current step there is nothing more either.
        return CurrentStep != null && CurrentStep != _step4ViewModel;
    }

    protected override int GetCurrentHelpSection()
    {
        // Each step has its own help section number, and 0 is returned for any other step.
        if (CurrentStep == _step1ViewModel) return 1100;
        if (CurrentStep == _step2ViewModel) return 1101;
        if (CurrentStep == _step3ViewModel) return 1102;
        if (CurrentStep == _step4ViewModel) return 1103;
        return 0;
    }

    protected override WizardStepBaseViewModel GetNextStep()
    {
        if (CurrentStep == _step1ViewModel)
        {
            // The preselection is replaced by the object entered in step 1 when there was none, or
            // when a different object was entered. With table input OutputObject is null and an
            // existing preselection is kept.
            if (_preselectedObjects == null ||
                (_step1ViewModel.OutputObject != null && !_preselectedObjects.Contains(_step1ViewModel.OutputObject)))
            {
                _preselectedObjects = new List<IObject> { _step1ViewModel.OutputObject };
            }
            _step2ViewModel = new Step2ViewModel(_dbSession, _preselectedObjects);
            return _step2ViewModel;
        }

        if (CurrentStep == _step2ViewModel)
        {
            IRelationDef relationDef = null;
            // A placeholder entry (all relations or none) has a null Definition, so relationDef
            // stays null and step 3 filters by relation type alone.
            if (_step2ViewModel.SelectedRelation.Definition != null)
            {
                relationDef = _step2ViewModel.SelectedRelation.Definition.RelationDef;
            }
            _step3ViewModel = new Step3ViewModel(_dbSession, _step2ViewModel.SelectedRelationType.Definition.RelationTypeDef, relationDef);
            return _step3ViewModel;
        }

        if (CurrentStep == _step3ViewModel)
        {
            // Object input uses only the object from step 1; table or layer input uses the
            // preselected list.
            IList<IObject> inputObjects = (_step1ViewModel.InputDataType != InputDataType.Object)
                ? _preselectedObjects
                : new List<IObject> { _step1ViewModel.OutputObject };

            _childRelationsData.InputObjects = inputObjects;
            // Placeholder entries have a null Definition, so the ?. operators turn them into null
            // filters.
            _childRelationsData.RelationTypeFilter = _step2ViewModel.SelectedRelationType.Definition?.RelationTypeDef;
            _childRelationsData.RelationFilter = _step2ViewModel.SelectedRelation.Definition?.RelationDef;
            _childRelationsData.ClassFilter = _step3ViewModel.SelectedClass.Definition?.ObjectDef.ClassDef;
            _childRelationsData.SubClassFilter = _step3ViewModel.SelectedSubclass.Definition?.ObjectDef.SubClassDef;
            _childRelationsData.InputTableName = _inputTableName;

            var geoObjTypes = new HashSet<GeoObjectType>();
            var relationData = _childRelationsData.GetChildRelations();
            foreach (GeoObjectType geoObjTyp in GetGeoObjectTypes())
            {
                geoObjTypes.Add(geoObjTyp);
            }

            var relDataCount = relationData.Count;
            // Holds the deepest level among the results, or 0 when nothing was found; e.g. results
            // at levels 1, 2 and 3 give 3.
            var maxLevel = relDataCount > 0 ? relationData.Max(rd => rd.Level) : 0;

            string tableName = string.Empty;
            // The result table is created only when the search returned relations; otherwise
            // tableName stays empty.
            if (relationData.Count > 0)
            {
                ChildRelationsTable = new ChildRelationsTable(DynamicFactory.Instance, _dbSession, _childRelationsData);
                tableName = ChildRelationsTable.TableName;
            }

            string groupLayerName;
            // Several input objects are named by the result table and one by its public id, each
            // followed by the relation type label and today's short date. An empty list throws.
            if (_preselectedObjects.Count > 1)
            {
                groupLayerName = $"ChildRel {tableName} {_childRelationsData.RelationTypeFilter.Label} {DateTime.Now.ToShortDateString()}";
            }
            else if (_preselectedObjects.Count == 1)
            {
                groupLayerName = $"ChildRel {_preselectedObjects[0].PublicId} {_childRelationsData.RelationTypeFilter.Label} {DateTime.Now.ToShortDateString()}";
            }
            else
            {
                throw new ApplicationException("_preselectedObjects is empty!");
            }

            GroupLayerName = groupLayerName;

            var numLevels = maxLevel;
            // numLayers is the count of distinct geo object types found, which step 4 reports as
            // the layer count.
            var numLayers = geoObjTypes.Count;
            _step4ViewModel = new Step4ViewModel(_dbSession, relDataCount, numLevels, groupLayerName, numLayers, tableName);

            return _step4ViewModel;
        }

        return null;
    }

    /// <summary>
    /// The layers and the result table (made in step 3) are added to the GIS view only when the
    /// search returned results; the wizard still finishes when there are none.
    /// </summary>
    protected override bool Finish()
    {
        if (_childRelationsData.GetChildRelations().Count > 0)
        {
            // Uses TableAndLayer when step 3 built a result table, and Layer otherwise.
            _databaseViewViewModel.AddToGisView(this, ChildRelationsTable != null ? GisViewContentType.TableAndLayer : GisViewContentType.Layer, null);
        }
        return base.Finish();
    }

    protected override WizardStepBaseViewModel GetPreviousStep(bool isBacking = false)
    {
        // Going back returns the kept step instance with its selections. On step 1 it returns null
        // because there is no earlier step.
        if (CurrentStep == _step1ViewModel)
        {
            return null;
        }
        if (CurrentStep == _step2ViewModel)
        {
            return _step1ViewModel;
        }
        if (CurrentStep == _step3ViewModel)
        {
            return _step2ViewModel;
        }
        if (CurrentStep == _step4ViewModel)
        {
            return _step3ViewModel;
        }
        return null;
    }

    /// <summary>
    /// For the listed numbers, sets a fixed public id and advances from step 1 to step 4; any other
    /// number does nothing.
    /// </summary>
    public void StartWithTest(int nr)
    {
        try
        {
            if (nr is 0 or 190)
            {
                _step1ViewModel.PublicId = "5953";
                // Each call reads CurrentStep, so three calls move through steps 2, 3 and 4.
                CurrentStep = GetNextStep();
                CurrentStep = GetNextStep();
                CurrentStep = GetNextStep();

            }
            if (nr is 78)
            {
                _step1ViewModel.PublicId = "1000668";
                CurrentStep = GetNextStep();
                CurrentStep = GetNextStep();
                CurrentStep = GetNextStep();
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and swallowed, leaving the wizard on the last step reached.
            Zentafen.SystemUtils.Kernel32.DebugLog(ex.ToString());
        }
    }
}
