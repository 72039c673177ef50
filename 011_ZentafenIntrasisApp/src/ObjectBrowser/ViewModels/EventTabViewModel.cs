/*
 * Lists the events linked to one object and rebuilds the list when the database reports that
 * object as edited. Items come from the object's ObjectEventRels, each EventItemViwModel copying
 * the time, the linked object's name and the description as strings. A DbEventListener delivers
 * updates between Activate and Deactivate. Its handler compares queued edited-object ids with
 * _currentObject, so Reload must run before later events concern a new object. Text-size changes
 * in the shared options are forwarded as FontSize changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
 public class EventTabViewModel : ObjectBrowserTabItemViewModel
 {
  private IList<EventItemViwModel> _objectEventItems;
  private IObject _currentObject;
  private readonly DbEventListener _dbEventListener;

  public static string FontSizeProperty
  {
   get { return "FontSize"; }
  }

  public static string ObjectEventItemsProperty
  {
   get
   {
    return "ObjectEventItems";
   }
  }
  
  public EventTabViewModel(IObject currentObject) : base(Strings.Events)
  {
   _currentObject = currentObject;
   PopulateEvents();
   
   // Set up to lissen to settings changes.
   ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_PropertyChanged;

   // Set up to lissen to Event changes.
   _dbEventListener =  new DbEventListener(DbEventUpdateHandler);
  }
  
  public int FontSize
  {
   get { return ZentafenOptions.Instance.WindowTextSize; }
  }

  public IList<EventItemViwModel> ObjectEventItems
  {
   get { return _objectEventItems; }
   private set
   {
    _objectEventItems = value;
    // Every assignment updates HasContent and notifies; an object without event relations leaves
    // HasContent false.
    HasContent = _objectEventItems.Count != 0;
    OnPropertyChanged(ObjectEventItemsProperty);
   }
  }

  /// <summary>
  /// Reload updates _currentObject, so later database events are matched against the object given
  /// here.
  /// </summary>
  public void Reload(IObject currentObject)
  {
   _currentObject = currentObject;
   ObjectEventItems = currentObject.ObjectEventRels.Select(eventRel => new EventItemViwModel(eventRel.Event)).ToList();
   HasContent = _objectEventItems.Count != 0;
   OnPropertyChanged(ObjectEventItemsProperty);
  }
  
  private void PopulateEvents()
  {
   ObjectEventItems = _currentObject.ObjectEventRels.Select(eventRel => new EventItemViwModel(eventRel.Event)).ToList();
  }

  private void IntrasisOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
  {
   if (e.PropertyName == ZentafenOptions.WindowTextSizeProperty)
   {
    OnPropertyChanged(FontSizeProperty);
   }
  }

  public override void Activate()
  {
   _dbEventListener.Activate();
  }

  public override void Deactivate()
  {
   _dbEventListener.Deactivate();
  }

  private void DbEventUpdateHandler(IList<DispatchedEvent> dispatchedEvents)
  {
   // Edited ids come from the listener's queue rather than from dispatchedEvents; the first id
   // that matches the current object triggers one rebuild, and the loop ends there.
   var list = _dbEventListener.GetEditedObjectsFromQueue();
   foreach (int id in list)
   {
    if (id == _currentObject.ObjectId)
    {
     // Repopulate the events of the owning object.
     PopulateEvents();
     return;
    }
   }
  }

  protected override void DisposeAndCleanUp()
  {
   base.DisposeAndCleanUp();
   _currentObject = null;
   _objectEventItems.Clear();
   // Unregistering stops further callbacks to DbEventUpdateHandler after _currentObject has been
   // cleared.
   _dbEventListener.Unregister();
   ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_PropertyChanged;
  }
 }

 public class EventItemViwModel : UIBase.BaseViewModel
 {
  public EventItemViwModel(IEvent ev)
  {
   // Formatted with the current culture, so the shown text follows the user's locale settings.
   Time = ev.Time.ToString(CultureInfo.CurrentCulture);
   Name = ev.Object.Name;
   Description = ev.Description;
  }

  public string Time { get; set; }
  public string Name { get; set; }
  public string Description { get; set; }
  
 }
}
