/*
 * Runs the wizard's final summation step on a BackgroundWorker and exposes its progress and result
 * counts as bindable properties. The constructor subscribes to the shared SummationData's progress
 * and step events and then starts the worker, so creating this view model begins the work at once.
 * The worker sets the step total and runs the object filter if no filtered objects exist yet. It
 * then performs the summation and stores the created-object count, while SummationData events
 * update the step label, progress bar and object counts as it runs. When the worker ends, both
 * event handlers are removed and IsComplete is set from failure, cancellation and fatal summation
 * errors.
 */
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIBase.Components;
using System;
using System.ComponentModel;
using System.Linq;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels;

public class Step9ViewModel : WizardStepBaseViewModel
{
    readonly Zentafen.Project.Tables.SummationData _summationData;
    readonly IDbSession _dbSession;
    /// <summary>
    /// Created and started in the constructor; progress percentages from SummationData are passed
    /// back through its ReportProgress.
    /// </summary>
    readonly BackgroundWorker _backgroundWorker;

    public Step9ViewModel(IDbSession dbSession, Zentafen.Project.Tables.SummationData summationData)
          : base(Zentafen.Translations.Strings.ResultInformation, null)
    {
        _dbSession = dbSession;

        _summationData = summationData;

        CanResize = true;

        // IsComplete stays false while the summation runs; only RunWorkerCompleted sets it from
        // the outcome.
        IsComplete = false;

        ProgressBarValue = 0;

        // These start as empty strings, not null. SummationData_CurrentStepChanged compares
        // NumberOfRelatedObjects with an empty string so the counts are computed once, and at the
        // end it replaces counts that are still blank with "0".
        NumberOfObjects = String.Empty;
        NumberOfRelatedObjects = String.Empty;
        NumberOfCreatedObjects = String.Empty;
        ObjectRepresentedByMoreThanOneGeoObject = String.Empty;

        // Both handlers are attached before the worker starts, so no event raised during the work
        // is missed; RunWorkerCompleted detaches them.
        _summationData.ProgressChanged += new Zentafen.Project.Tables.SummationData.ProgressChangedEventHandler(SummationData_ProgressChanged);
        _summationData.CurrentStepChanged += new Zentafen.Project.Tables.SummationData.CurrentStepChangedEventHandler(SummationData_CurrentStepChanged);

        _backgroundWorker = new BackgroundWorker();
        _backgroundWorker.WorkerSupportsCancellation = true;
        _backgroundWorker.WorkerReportsProgress = true;

        _backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
        _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
        _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);

        // DoWork runs on a thread-pool thread. ProgressChanged and RunWorkerCompleted are raised
        // through the synchronization context captured by this call, which is the UI thread when
        // this is called from the UI.
        _backgroundWorker.RunWorkerAsync();
    }

    /// <summary>
    /// These property names are passed to OnPropertyChanged by the setters below.
    /// </summary>
    public static string ProgressBarValueProperty => nameof(ProgressBarValue);
    public static string CurrentStepProperty => nameof(CurrentStep);
    public static string ProgressMessageProperty => nameof(ProgressMessage);
    public static string NumberOfObjectsProperty => nameof(NumberOfObjects);
    public static string NumberOfRelatedObjectsProperty => nameof(NumberOfRelatedObjects);
    public static string NumberOfCreatedObjectsProperty => nameof(NumberOfCreatedObjects);
    public static string ObjectRepresentedByMoreThanOneGeoObjectProperty => nameof(ObjectRepresentedByMoreThanOneGeoObject);

    double _progressBarValue;
    string _currentStep;
    string _progressMessage;
    string _numberOfObjects;
    string _numberOfRelatedObjects;
    string _numberOfCreatedObjects;
    string _objectRepresentedByMoreThanOneGeoObject;

    /// <summary>
    /// _currStepNo counts the non-null step messages received so far. _totalStepCount is set by
    /// DoWork from the summation type and stays 0 for any type not handled in that switch.
    /// </summary>
    int _currStepNo;
    int _totalStepCount;

    public double ProgressBarValue
    {
        get { return _progressBarValue; }

        set
        {
            _progressBarValue = value;

            OnPropertyChanged(ProgressBarValueProperty);
        }
    }

    public string CurrentStep
    {
        get { return _currentStep; }

        set
        {
            _currentStep = value;

            OnPropertyChanged(CurrentStepProperty);
        }
    }

    public string ProgressMessage
    {
        get { return _progressMessage; }
        set
        {
            _progressMessage = value;

            OnPropertyChanged(ProgressMessageProperty);
        }
    }

    public string NumberOfObjects
    {
        get { return _numberOfObjects; }
        // The setter is private, so these counts are written only by this class's handlers and by
        // DoWork.
        private set
        {
            _numberOfObjects = value;

            OnPropertyChanged(NumberOfObjectsProperty);
        }
    }

    public string NumberOfRelatedObjects
    {
        get { return _numberOfRelatedObjects; }
        private set
        {
            _numberOfRelatedObjects = value;

            OnPropertyChanged(NumberOfRelatedObjectsProperty);
        }
    }

    public string NumberOfCreatedObjects
    {
        get { return _numberOfCreatedObjects; }
        private set
        {
            _numberOfCreatedObjects = value;

            OnPropertyChanged(NumberOfCreatedObjectsProperty);
        }
    }

    public string ObjectRepresentedByMoreThanOneGeoObject
    {
        get { return _objectRepresentedByMoreThanOneGeoObject; }
        private set
        {
            _objectRepresentedByMoreThanOneGeoObject = value;

            OnPropertyChanged(ObjectRepresentedByMoreThanOneGeoObjectProperty);
        }
    }

    /// <summary>
    /// The percentage is routed through the worker, so BackgroundWorker_ProgressChanged updates the
    /// bar. The message is formatted and set directly, on whichever thread raised the event.
    /// </summary>
    void SummationData_ProgressChanged(int progressPercentage, string format, params object[] args)
    {
        // Due to how the SummationData class is implemented, it sometimes
        // reports progress after the background worker is complete. This
        // test allows us to not do that, so that the 100% that the worker
        // reports doesn't become 50% or whatever.

        try
        {
            // If ReportProgress throws, the message update is skipped; if string.Format throws,
            // the old message stays. In neither case does the exception reach SummationData.
            _backgroundWorker.ReportProgress(progressPercentage);

            ProgressMessage = string.Format(format, args);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Each non-null message advances the step counter and label and resets the bar to 0. A null
    /// message finalizes the counts and sets the bar to 100.
    /// </summary>
    void SummationData_CurrentStepChanged(string currentStepMessage)
    {
        if (currentStepMessage is not null)
        {
            // The counter is incremented before formatting, so the first message shows step 1. For
            // example, with SummationHierarchy (_totalStepCount 5) the third message fills the
            // translated pattern with 3 and 5, followed by a space and the message text.
            CurrentStep = string.Format(Zentafen.Translations.Strings._0_of_1,
                                        ++_currStepNo, _totalStepCount) +
                                        " " +
                                        currentStepMessage;
            // Shown upon completion of filtering out Objects to be summed

            if (NumberOfRelatedObjects == "" &&
                _summationData.ObjectSummations is { Count: > 0 })
            {
                // Counts distinct child ids and distinct parent ids. For example, summations
                // (child 1, parent 10), (child 2, parent 10) and (child 2, parent 11) give
                // NumberOfObjects "2" and NumberOfRelatedObjects "2". The list is non-empty here,
                // so the related count is never empty afterwards and this block runs at most once.
                NumberOfObjects =
                    _summationData.ObjectSummations.Select(osd => osd.ChildId)
                                                   .Distinct().Count()
                                                   .ToString(System.Globalization.CultureInfo.InvariantCulture);

                NumberOfRelatedObjects =
                    _summationData.ObjectSummations.Select(osd => osd.ParentId)
                                                   .Distinct().Count()
                                                   .ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        else
        {
            // When currentStepMessage is null, that is a signal that the
            // worker thread is done

            CurrentStep = string.Empty;

            // Counts that were never computed because no summations existed fall back to "0". For
            // SummationHierarchy, a blank related count is left blank.
            if (string.IsNullOrWhiteSpace(NumberOfObjects))
            {
                NumberOfObjects = "0";
            }

            if (_summationData.SummationType != Zentafen.Project.Tables.SummationType.SummationHierarchy &&
                string.IsNullOrWhiteSpace(NumberOfRelatedObjects))
            {
                NumberOfRelatedObjects = "0";
            }

            ObjectRepresentedByMoreThanOneGeoObject =
                _summationData.ObjectRepresentedByMoreThanOneGeoObject
                              .ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        // Each new step restarts the bar at 0, and the end signal fills it to 100.
        ProgressBarValue = currentStepMessage != null ? 0 : 100;
    }

    /// <summary>
    /// Runs on the worker thread. Exceptions thrown here, apart from the filter errors handled
    /// below, reach RunWorkerCompleted as e.Error.
    /// </summary>
    void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        // Names the thread so it can be identified while debugging.
        System.Threading.Thread.CurrentThread.Name =
            $"Summation.BackgroundWorker# {System.Threading.Thread.CurrentThread.ManagedThreadId}";

        // All the steps involved in making a summation:
        // 1) Summation                 GeoObjects to GeoUnits
        // 2) Filtering                 GeoUnits to GeoUnits (optional step)
        // 3) Relational summation      GeoUnits to Objects
        // 4) Hierarchy summation       Objects to Objects (optional step)
        // 5) Generating output         GeoUnits to output
        switch (_summationData.SummationType)
        {
            // Summation types not listed here leave _totalStepCount at 0, and 0 then shows as the
            // total in the step label.
            case Zentafen.Project.Tables.SummationType.SummationObject:
            case Zentafen.Project.Tables.SummationType.SummationUnit:
            case Zentafen.Project.Tables.SummationType.SummationCoordinateSquare:
                _totalStepCount = 3;
                break;

            case Zentafen.Project.Tables.SummationType.SummationHierarchy:
                _totalStepCount = 5;
                break;
        }

        // The object filter is run here only when FilteredObjects is still null at this point.
        if (_summationData.FilteredObjects == null)
        {
            Zentafen.UIComponents.Dialogs.ProgressDialogManager.ShowProgress(
                this,
                Zentafen.Translations.Strings.SearchingForObjects,
                Zentafen.Translations.Strings.SearchingDots,
                Zentafen.UIComponents.Dialogs.ProgressType.Modal);

            try
            {
                _summationData.RunObjectFilter(_dbSession,
                    (message) =>
                    {
                        Zentafen.UIComponents.Dialogs.ProgressDialogManager.SetProgressMessage(message);
                    });
            }
            catch (Exception ex)
            {
                // After a filter error the summation does not run; the work ends as cancelled.
                Zentafen.UIBase.Dialogs.Service.DialogService.Instance.ShowMessageBox(
                    this,
                    ex.Message,
                    Zentafen.Translations.Strings.Intrasis,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);

                Zentafen.UIComponents.Dialogs.ProgressDialogManager.CloseProgress();
                e.Cancel = true;
                return;
            }

            // The progress dialog is closed here on the success path; the error path closes it
            // before returning.
            Zentafen.UIComponents.Dialogs.ProgressDialogManager.CloseProgress();
        }

        _summationData.PerformSummation(_dbSession);

        // This is reached only if PerformSummation returns without throwing. The PropertyChanged
        // for NumberOfCreatedObjects is raised on the worker thread.
        NumberOfCreatedObjects = _summationData.GenerateRowValues()
                                               .ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // Runs on the thread that started the worker, so the bar is updated there.
        ProgressBarValue = e.ProgressPercentage;
    }

    /// <summary>
    /// Runs on the thread that started the worker. The step counts as complete unless the work
    /// failed or was cancelled, or one of the reported errors is fatal.
    /// </summary>
    void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Set first so that a successful run with no summation errors ends with IsComplete true.
        IsComplete = true;

        // Detaching here means events SummationData raises after the work has ended no longer
        // change this view model.
        _summationData.ProgressChanged -= SummationData_ProgressChanged;
        _summationData.CurrentStepChanged -= SummationData_CurrentStepChanged;

        if (e.Error != null || e.Cancelled)
        {
            IsComplete = false;

            if (e.Error != null)
            {
                Zentafen.UIBase.Dialogs.Service.DialogService.Instance.ShowMessageBox(
                    null,
                    e.Error.Message,
                    Zentafen.Translations.Strings.Intrasis,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }

            return;
        }

        if (_summationData.SummationErrors.Count <= 0)
        {
            return;
        }

        // If every reported error is non-fatal, the step is complete and the warnings are still
        // shown. A single fatal error makes it incomplete.
        IsComplete = _summationData.SummationErrors.All(sumError => !Zentafen.Project.Tables.SummationData.IsFatalError(sumError));

        // Only SeveralChildrenWithTheSameLevelNoOnTheSameParentLevel produces a dialog, one for
        // each occurrence in the list. Any other error type affects only IsComplete.
        foreach (Zentafen.Project.Tables.SummationErrorType sumError in _summationData.SummationErrors)
        {
            switch (sumError)
            {
                case Zentafen.Project.Tables.SummationErrorType.SeveralChildrenWithTheSameLevelNoOnTheSameParentLevel:
                    string message = Zentafen.Translations.Strings.SeveralRelatedObjectsWithTheSameRelationalLevelFoundWithinTheSameTargetClass_pleaseCorrectYourData;

                    Zentafen.UIBase.Dialogs.Service.DialogService.Instance.ShowMessageBox(
                        null,
                        message,
                        Zentafen.Translations.Strings.Intrasis,
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Warning);

                    break;
            }
        }
    }
}
