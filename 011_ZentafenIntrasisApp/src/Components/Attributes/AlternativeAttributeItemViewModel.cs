/*
 * Abstract base for string attribute view models whose value is picked from a list of
 * alternatives. The base constructor fills the list by calling the abstract UpdateAlternatives, so
 * the override runs before any derived constructor body. GetAlternatives supplies the sorted list,
 * and derived classes raise SelectionAlternativeChangedEvent through
 * TriggerAlternativeSelectionChanged after a committed selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIComponents;
using Zentafen.Translations;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.Components.Attributes
{
  /// <summary>
  /// ViewModel for a string Attribute (if it has alternatives)
  /// </summary>
  public abstract class AlternativeAttributeItemViewModel : StringAttributeItemViewModel
  {
    protected AlternativeAttributeItemViewModel(SessionBase session, IObject obj,
        IAttributeMember attributeMember, IAttribute attribute)
        : base(session, obj, attributeMember, attribute)
    {
      // This is a virtual call from a constructor, so the derived override sees only state set by
      // the base constructors, not state set in its own constructor body.
      this.UpdateAlternatives();

    }

    #region Public events
    public event EventHandler SelectionAlternativeChangedEvent;
    #endregion

    #region Public properties
    public static string AlternativeValuesProperty
    {
      get { return nameof(AlternativeValues); }
    }

    public IList<AlternativeViewModel> AlternativeValues { get; protected set; }

    public bool AllowUserValues { get; protected set; }

    public abstract void UpdateAlternatives();

    protected IList<AlternativeViewModel> GetAlternatives()
    {
      // Each available alternative member for the current object is wrapped in its own view model,
      // and the list is ordered by Value with a current-culture comparison whatever the mask type.
      var alternatives = AttributeMember.GetAvailableAlternatives(_object)
        .Select((altMember) => new AlternativeViewModel(altMember))
        .ToList();

      if (this.TextBoxMaskType == TextBoxMaskType.Text)
      {
        alternatives.Sort((vmA, vmB) => String.Compare(vmA.Value, vmB.Value, StringComparison.CurrentCulture));
      }
      else
      {
        alternatives.Sort((vmA, vmB) => string.Compare(vmA.Value, vmB.Value, StringComparison.CurrentCulture));
      }
      return alternatives;
    }
    #endregion

    #region Private member
    /// <summary>
    /// Informs all subseribers about the current alternative change.
    /// </summary>
    protected void TriggerAlternativeSelectionChanged()
    {
      SelectionAlternativeChangedEvent?.Invoke(this, EventArgs.Empty);
    }

    protected abstract void HandleAlternativeSelectionId();
    #endregion
  }
}
