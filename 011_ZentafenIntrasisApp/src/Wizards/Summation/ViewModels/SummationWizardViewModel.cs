/*
 * Drives the nine-step summation wizard and gathers its settings into one SummationData that every
 * step shares. On a forward move, GetNextStep copies the current step's choices into that object
 * and then builds the next step view model from it. A backward move only returns instances that
 * already exist. Leaving step 4 runs the object filter, and leaving step 8 creates Step9ViewModel,
 * which starts the summation immediately. Finish logs the configuration and, when summations
 * exist, adds the chosen table and layer outputs to the GIS view through DatabaseViewViewModel.
 */
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIBase.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels;

public class SummationWizardViewModel : WizardBaseViewModel
{
    /// <summary>
    /// This is the session every step uses; see the constructor for when it differs from the one
    /// passed in.
    /// </summary>
    readonly SessionBase _dbSession;
    readonly DatabaseViewViewModel _databaseViewViewModel;
    /// <summary>
    /// Shared by reference with every step view model created below, and each transition writes
    /// into it.
    /// </summary>
    readonly SummationData _summationData;

    Step1ViewModel _step1ViewModel;
    Step2ViewModel _step2ViewModel;
    Step3ViewModel _step3ViewModel;
    Step4ViewModel _step4ViewModel;
    Step5ViewModel _step5ViewModel;
    Step6ViewModel _step6ViewModel;
    Step7ViewModel _step7ViewModel;
    Step8ViewModel _step8ViewModel;
    Step9ViewModel _step9ViewModel;

    public SummationWizardViewModel(SessionBase dbSession,
                                    DatabaseViewViewModel databaseViewViewModel,
                                    GISViewViewModel gvViewModel)
        : base(Zentafen.Translations.Strings.SummationWizard,
               Zentafen.Imaging.ImageCacheMgr.GetImage("SummationWelcome"))
    {
        // A Zentafen.Common.DbSession is replaced by a DbaSession opened from the same connection
        // string and IDF file name. Any other session is used as given.
        _dbSession = dbSession is Zentafen.Common.DbSession ?
                    DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName) :
                    dbSession;

        _databaseViewViewModel = databaseViewViewModel;
        ActiveGisView = gvViewModel;
        _step1ViewModel = new Step1ViewModel();
        // Only step 1 exists at the start; each later step is created when the user advances to
        // it.
        CurrentStep = _step1ViewModel;

        _summationData = new SummationData(null);
    }

    public SummationData SummationData => _summationData;

    public GeoObjectType GeoObjectType
    {
        get; private set;
    }

    public GISViewViewModel ActiveGisView
    {
        get; set;
    }

    public IList<ObjectSummationData> GetSummations()
    {
        return _summationData?.ObjectSummations;
    }

    /// <summary>
    /// Both name helpers and GetObjectTable use _step8ViewModel, which is set only once the wizard
    /// has moved past step 7 and is null before that.
    /// </summary>
    public string GetLayerName(GeoObjectType? geoObjectType, string filterAttributeValue)
    {
        return _step8ViewModel.MakeFinalLayerName(geoObjectType, filterAttributeValue);
    }

    public string GetTableName(bool objectTable, string filterAttributeValue)
    {
        return _step8ViewModel.MakeFinalTableName(filterAttributeValue);
    }

    public SummationObjectTable GetObjectTable(IWspManager wspManager)
    {
        return new SummationObjectTable(
            Zentafen.UIComponents.Components.DynamicDataGrid.DynamicFactory.Instance,
            _dbSession,
            _step8ViewModel.ObjectTableName,
            _summationData);
    }

    protected override bool GetHasMoreSteps()
    {
        // True on every step before step 9, which makes step 9 the last.
        return CurrentStep != null && CurrentStep != _step9ViewModel;
    }

    /// <summary>
    /// Each step maps to its own help section number in step order, and an unknown step gives 0.
    /// </summary>
    protected override int GetCurrentHelpSection()
    {
        if (CurrentStep == _step1ViewModel)
        {
            return 1500;
        }
        else if (CurrentStep == _step2ViewModel)
        {
            return 1501;
        }
        else if (CurrentStep == _step3ViewModel)
        {
            return 1502;
        }
        else if (CurrentStep == _step4ViewModel)
        {
            return 1503;
        }
        else if (CurrentStep == _step5ViewModel)
        {
            return 1504;
        }
        else if (CurrentStep == _step6ViewModel)
        {
            return 1505;
        }
        else if (CurrentStep == _step7ViewModel)
        {
            return 1506;
        }
        else if (CurrentStep == _step8ViewModel)
        {
            return 1507;
        }
        else if (CurrentStep == _step9ViewModel)
        {
            return 1508;
        }

        return 0;
    }

    /// <summary>
    /// Each branch first reads the current step's results into _summationData and then creates the
    /// next step, so every step sees the settings made before it. Steps 2 to 7 and step 9 are
    /// rebuilt on every forward move, so returning to them starts fresh, while step 8 is created
    /// once and reused.
    /// </summary>
    protected override WizardStepBaseViewModel GetNextStep()
    {
        if (CurrentStep == _step1ViewModel)
        {
            _step2ViewModel = new Step2ViewModel(_dbSession);

            return _step2ViewModel;
        }
        else if (CurrentStep == _step2ViewModel)
        {
            _summationData.FileData =
                _step2ViewModel.FileData;
            _summationData.IdxIntrasisId = _step2ViewModel.IdxIntrasisId;

            _summationData.FileDataPath =
                _step2ViewModel.SelectedFile;

            _summationData.Class =
                _step2ViewModel.Class?.Definition.ObjectDef.ClassDef;

            if (_step2ViewModel.SelectedSubclass is not null &&
                _step2ViewModel.SelectedSubclass.Definition is not null)
            {
                _summationData.SubClass =
                    _step2ViewModel.SelectedSubclass.Definition.ObjectDef.SubClassDef;
            }
            else
            {
                // Cleared explicitly so that a subclass chosen on an earlier pass does not remain.
                _summationData.SubClass = null;
            }

            _summationData.RelationType =
                _step2ViewModel.SelectedRelationType.Definition.RelationTypeDef;

            _summationData.Relation =
                _step2ViewModel.SelectedRelation.Definition?.RelationDef;

            _step3ViewModel = new Step3ViewModel(_dbSession, _summationData);

            return _step3ViewModel;
        }
        else if (CurrentStep == _step3ViewModel)
        {
            // Reset on every pass so that attributes from an earlier visit are not kept when none
            // are selected now.
            _summationData.FilterAttribute = null;
            _summationData.AdditionalFilterAttributes = new List<FilterAttribute>();

            // Parameter transfer
            if (_step3ViewModel.PrimaryAttribute != null &&
                _step3ViewModel.PrimaryAttribute.Count > 0)
            {
                // Only the first primary attribute is used, and its values are replaced by the
                // names of its selected values. Additional attributes are transferred only when a
                // primary attribute exists; each is built from its definition when one is present,
                // otherwise from its data column.
                _summationData.FilterAttribute =
                    _step3ViewModel.PrimaryAttribute[0].AsFilterAttribute();

                if (_summationData.FilterAttribute != null)
                {
                    _summationData.FilterAttribute.Values =
                        _step3ViewModel.PrimaryAttribute[0].Values.Select(
                            v => v.Name).ToList();
                }

                _summationData.AdditionalFilterAttributes =
                    _step3ViewModel.AdditionalAttributes.Select(
                        vm => vm.Definition != null ?
                            new FilterAttribute(vm.Definition, vm.Values) :
                            new FilterAttribute(vm.DataColumn, vm.Values)).ToList();
            }

            // At this point, _summationData.FilterAttribute should never be null,
            // but if there are no filter attributes in this target (baseclass,
            // but not used in subclass, then there are no attributes at all
            // that are "eligible" to selection criterias. In such case, retain
            // downstream null-handling design
            _summationData.FilterAttribute ??= new FilterAttribute();
            _summationData.FilterAttribute.Values ??= new List<string>();

            _step4ViewModel = new Step4ViewModel(_dbSession, _summationData);

            return _step4ViewModel;
        }
        else if (CurrentStep == _step4ViewModel)
        {
            _step4ViewModel.PopulateNumericalAttributes();

            Zentafen.UIComponents.Dialogs.ProgressDialogManager.ShowProgress(
                this,
                Zentafen.Translations.Strings.SearchingForObjects,
                Zentafen.Translations.Strings.SearchingDots,
                Zentafen.UIComponents.Dialogs.ProgressType.Modal);

            try
            {
                // A filter error is shown but does not stop the wizard: the progress dialog is
                // closed either way and step 5 is still created. If FilteredObjects is still null
                // when the summation starts, Step9ViewModel runs the filter again.
                _summationData.RunObjectFilter(_dbSession,
                    (message) =>
                    {
                        Zentafen.UIComponents.Dialogs.ProgressDialogManager.SetProgressMessage(message);
                    });
            }
            catch (Exception ex)
            {
                Zentafen.UIBase.Dialogs.Service.DialogService.Instance.ShowMessageBox(
                    this,
                    ex.Message,
                    Zentafen.Translations.Strings.Intrasis,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }

            Zentafen.UIComponents.Dialogs.ProgressDialogManager.CloseProgress();

            _step5ViewModel = new Step5ViewModel(_summationData);

            return _step5ViewModel;
        }
        else if (CurrentStep == _step5ViewModel)
        {
            _summationData.ValueHandling = _step5ViewModel.ValueHandlingType;

            _step6ViewModel = new Step6ViewModel(_dbSession, _summationData);

            return _step6ViewModel;
        }
        else if (CurrentStep == _step6ViewModel)
        {
            _summationData.SummationType = _step6ViewModel.SummationType;

            _summationData.SummationClasses =
                _step6ViewModel.GetSelectedClassDefs();

            _summationData.SummationSubClasses =
                _step6ViewModel.GetSelectedSubClassDefs();

            _summationData.SummationInfoGroupDef =
                _step6ViewModel.SelectedInfoGroupDef;

            _summationData.SummationCoordinateSquareSize =
                _step6ViewModel.CoordinateSquareSize;

            _step7ViewModel = new Step7ViewModel(_summationData);

            return _step7ViewModel;
        }
        else if (CurrentStep == _step7ViewModel)
        {
            _summationData.GeographicSummationType = _step7ViewModel.GeographicSummationType;

            // Any other geographic type leaves GeoObjectType unchanged.
            switch (_summationData.GeographicSummationType)
            {
                case GeographicSummationType.Polygonal:
                    GeoObjectType = GeoObjectType.Polygon;
                    break;

                case GeographicSummationType.Linear:
                    GeoObjectType = GeoObjectType.Polyline;
                    break;

                case GeographicSummationType.Point:
                    GeoObjectType = GeoObjectType.Point;
                    break;
            }

            // Created only the first time, so the output names and options entered on step 8
            // survive going back to earlier steps.
            if (_step8ViewModel == null)
            {
                _step8ViewModel = new Step8ViewModel(_summationData, ActiveGisView);
            }

            return _step8ViewModel;
        }
        else if (CurrentStep == _step8ViewModel)
        {
            // The output flags are copied before Step9ViewModel is constructed, because its
            // constructor starts the summation immediately.
            _summationData.OutputLayer = _step8ViewModel.LayerIsChecked;
            _summationData.OutputTable = _step8ViewModel.TableIsChecked;
            _summationData.OutputObjectTable = _step8ViewModel.ObjectTableIsChecked;

            _step9ViewModel = new Step9ViewModel(_dbSession, _summationData);

            return _step9ViewModel;
        }

        return null;
    }

    /// <summary>
    /// Returns the existing instance of the previous step with its state kept; step 1 has no
    /// previous step.
    /// </summary>
    protected override WizardStepBaseViewModel GetPreviousStep(bool isBacking = false)
    {
        if (CurrentStep == _step1ViewModel)
        {
            return null;
        }
        else if (CurrentStep == _step2ViewModel)
        {
            return _step1ViewModel;
        }
        else if (CurrentStep == _step3ViewModel)
        {
            return _step2ViewModel;
        }
        else if (CurrentStep == _step4ViewModel)
        {
            return _step3ViewModel;
        }
        else if (CurrentStep == _step5ViewModel)
        {
            return _step4ViewModel;
        }
        else if (CurrentStep == _step6ViewModel)
        {
            return _step5ViewModel;
        }
        else if (CurrentStep == _step7ViewModel)
        {
            return _step6ViewModel;
        }
        else if (CurrentStep == _step8ViewModel)
        {
            return _step7ViewModel;
        }
        else if (CurrentStep == _step9ViewModel)
        {
            return _step8ViewModel;
        }

        return null;
    }

    protected override bool Finish()
    {
        // Outputs are added only when ObjectSummations holds at least one entry.
        if (_summationData.ObjectSummations.Any())
        {
            DumpSummationConfig();

            bool outputTables = _summationData.OutputTable || _summationData.OutputObjectTable;

            if (_summationData.OutputLayer || outputTables)
            {
                // For example, OutputTable true with OutputLayer false gives Table,
                // OutputObjectTable true with OutputLayer true gives TableAndLayer, and
                // OutputLayer alone gives Layer.
                var contentType = (outputTables && _summationData.OutputLayer) ?
                                  GisViewContentType.TableAndLayer :
                                  outputTables ?
                                  GisViewContentType.Table :
                                  GisViewContentType.Layer;

                _databaseViewViewModel.AddToGisView(this, contentType, null);
            }
        }

        // base.Finish runs whether or not any outputs were added.
        return base.Finish();
    }

    /// <summary>
    /// Writes the chosen settings to the debug log. Any exception while building the lines is
    /// logged instead of being thrown into Finish.
    /// </summary>
    private void DumpSummationConfig()
    {
        try
        {
            Kernel32.DebugLog("Summation configuration:");

            if (_summationData.Class != null)
            {
                if (_summationData.SubClass == null)
                {
                    Kernel32.DebugLog($"Class: {_summationData.Class.Name} ({_summationData.ClassId})");
                }
                else
                {
                    Kernel32.DebugLog($"Class: {_summationData.Class.Name} ({_summationData.ClassId}), SubClass: {_summationData.SubClass.Name} ({_summationData.SubClassId})");
                }
            }
            else
            {
                // A null Class is logged as a summation from the file path that was set when
                // leaving step 2.
                Kernel32.DebugLog("Summation from File: " + _summationData.FileDataPath);
            }

            Kernel32.DebugLog($"RelationType: {_summationData.RelationType.Label} ({_summationData.RelationType.MetaId})");

            // The filter attribute is logged only when it has at least one value.
            if (_summationData.FilterAttribute != null &&
                _summationData.FilterAttribute.Values.Count > 0)
            {
                Kernel32.DebugLog("FilterAttribute: " + _summationData.FilterAttribute.AttributeDef.Label + " Values: " + string.Join(',', _summationData.FilterAttribute.Values));
            }
            else
            {
                Kernel32.DebugLog("No FilterAttribute!");
            }

            if (_summationData.NumericalAttributes != null)
            {
                _summationData.NumericalAttributes.ForEach(a => Kernel32.DebugLog("NumericalAttribute: " + a.Name));
            }

            Kernel32.DebugLog($"Value Handling: {_summationData.ValueHandling}");

            Kernel32.DebugLog($"SummationType: {_summationData.SummationType}");

            Kernel32.DebugLog($"GeographicSummationType: {_summationData.GeographicSummationType}");

            Kernel32.DebugLog("Output Layer: " + ((_summationData.OutputLayer) ? "Checked" : "Unchecked"));
            Kernel32.DebugLog("Output Table: " + ((_summationData.OutputTable) ? "Checked" : "Unchecked"));
            Kernel32.DebugLog("Output Object table: " + ((_summationData.OutputObjectTable) ? "Checked" : "Unchecked"));
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Recreates the step 1 and step 2 view models directly; an exception while building them is
    /// logged and not rethrown.
    /// </summary>
    internal void StartWithTest(
        int sqrSize,
        SummationType summationType,
        GeographicSummationType geographicSummationType)
    {
        try
        {
            _step1ViewModel = new Step1ViewModel();

            _step2ViewModel = new Step2ViewModel(_dbSession);
        }
        catch (Exception exp)
        {
            Kernel32.DebugLog(exp.ToString());
        }
    }
}
