/*
 * Drives a table over the GeoReferenceViewModel's own GeoReferenceLinks collection, so links added
 * or removed here or there are the same instances. It subscribes to the collection and to each
 * link's property changes. Adding or removing links, or toggling IsActive or IsSelected, calls
 * UpdateTransformationTypes. That method ensures the Transformations collection exists and
 * re-queries commands, so RemoveCommand's enabled state follows the selection.
 */
using System.Collections.Specialized;
using System.Windows.Input;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Zentafen.IntrasisApp.Components.Map.ViewModels;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

public class GeoRefLinkTableViewModel : BaseDialogViewModel
{
    private readonly GeoReferenceViewModel _geoReferenceViewModel;
    private TransformationViewModel _selectedTransformation;

    public GeoRefLinkTableViewModel(GeoReferenceViewModel geoReferenceViewModel)
    {
        _geoReferenceViewModel = geoReferenceViewModel;
        // Subscribes to the collection first and then to the links already present, so every
        // current and later link is watched.
        Links.CollectionChanged += Links_CollectionChanged;
        foreach (LinkViewModel link in Links)
        {
            link.PropertyChanged += LinkOnPropertyChanged;
        }

        // Also creates Transformations before any binding reads it.
        UpdateTransformationTypes();

        // Enabled while at least one link is selected.
        RemoveCommand = new RelayCommand(RemoveAction, _ => Links.Count(l => l.IsSelected) != 0);
    }

    private void Links_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (LinkViewModel link in e.NewItems)
            {
                link.PropertyChanged += LinkOnPropertyChanged;
            }
        }

        if (e.OldItems != null)
        {
            foreach (LinkViewModel link in e.OldItems)
            {
                // Removed links are unsubscribed so they no longer trigger updates.
                link.PropertyChanged -= LinkOnPropertyChanged;
            }
        }

        UpdateTransformationTypes();
    }
    #region Bindings

    public static string SelectedLinkProperty
    {
        get { return "SelectedLink"; }
    }

    public static string SelectedTransformationProperty
    {
        get { return "SelectedTransformation"; }
    }

    #endregion

    #region Collections and fields

    /// <summary>
    ///     This list will contain all the links currently created
    /// </summary>
    public ObservableCollection<LinkViewModel> Links
    {
        get { return this._geoReferenceViewModel.GeoReferenceLinks; }
    }

    public ObservableCollection<TransformationViewModel> Transformations { get; private set; }

    public TransformationViewModel SelectedTransformation
    {
        get { return this._selectedTransformation; }
        set
        {
            this._selectedTransformation = value;
            this.OnPropertyChanged(SelectedTransformationProperty);
        }
    }

    #endregion

    #region Commands

    public ICommand RemoveCommand { get; }

    /// <summary>
    /// Called by GeoRefLinkTableDialog once it is closed.
    /// </summary>
    public EventHandler OnCloseHandler { get; set; }

    private void UpdateTransformationTypes()
    {
        // Transformations is created once and kept afterwards; nothing is added to it here.
        if (Transformations == null)
        {
            Transformations = new ObservableCollection<TransformationViewModel>();
        }
        
        CommandManager.InvalidateRequerySuggested();
    }

    #endregion

    #region Action methods

    
    private void RemoveAction(object param)
    {
        // ToList takes a snapshot of the selected links, since removing from Links while
        // enumerating the Where query over it would throw. Each removal raises CollectionChanged,
        // whose handler unsubscribes the link again; removing a handler that is not attached does
        // nothing.
        foreach (LinkViewModel link in Links.Where(l => l.IsSelected).ToList())
        {
            link.PropertyChanged -= LinkOnPropertyChanged;
            Links.Remove(link);
        }
    }

    #endregion
    
    private void LinkOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only IsActive and IsSelected changes matter; other notifications are ignored.
        if (e.PropertyName != LinkViewModel.IsActiveProperty && e.PropertyName != LinkViewModel.IsSelectedProperty)
        {
            return;
        }

        UpdateTransformationTypes();
    }
}
