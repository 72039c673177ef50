/*
 * Builds the attribute item view models that a form shows for one object, then keeps related items
 * in step. The main AddAttributes walks the ordered attribute members and skips hidden members, Id
 * members and, by default, Text members. It picks a view model class from each member's data type,
 * applies the read-only, transaction and clone settings, appends the item to the caller's list and
 * subscribes the caller's handlers. UpdateControlAttributes and
 * SelectionAlternativeChangedEventHandler later act on that same list, so they reach only items
 * the builder created.
 */
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.UIBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zentafen.Map;
using Zentafen.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    public static class AttributeUtils
    {
        /// <summary>
        /// Items are appended in the order of orderedAttrMembers, so the caller sets display order.
        /// attributeItems is only added to, never cleared, so a second call on the same list
        /// appends another full set. Handlers are attached with += and nothing here removes them.
        /// </summary>
        public static void AddAttributes(SessionBase dbSession, IObject obj, IEnumerable<IAttributeMember> orderedAttrMembers, IList<AttributeBaseItemViewModel> attributeItems, EventHandler selectionAlternativeChangedEventHandler, EventHandler<ControlAttributeEventArgs> controlAttributeChangedEventHandler, PropertyChangedEventHandler propertyChangedEventHandler, bool disableCloning, bool isReadOnly, bool useTransaction = true, bool includeTextAttribute = false)
        {
            // Looked up once before the loop. Each Enumeration, Decimal or Integer member whose
            // MetaId equals it gets the coordinate-system item instead of the usual alternatives
            // list.
            int cooordinateSystemAttributeDefMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId);

            foreach (var attributeMember in orderedAttrMembers)
            {
                var dataType = attributeMember.AttributeDef.ZentafenDataType;

                // Id members never get an item, Text members get one only when
                // includeTextAttribute is true, and members with IsVisible false get none.
                if (dataType == ZentafenDataType.Id)
                {
                    continue;
                }
                if (dataType == ZentafenDataType.Text && !includeTextAttribute)
                {
                    continue;
                }
                if (attributeMember.IsVisible == false)
                {
                    continue;
                }

            // Fetched with AttributeHandling.IncludeIfNull and passed unchanged to whichever
            // constructor the switch picks.
            IAttribute attribute = obj.GetAttribute(attributeMember.AttributeDef.MetaId, AttributeHandling.IncludeIfNull);
                AttributeBaseItemViewModel itemVm = null;

                switch (dataType)
                {
                    case ZentafenDataType.Boolean:

                        itemVm = new BooleanAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                        break;
              
                    case ZentafenDataType.Counter:
                        itemVm = new CounterItemViewModel(dbSession, obj, attributeMember, attribute);
                        break;
                    case ZentafenDataType.Date:
                        itemVm = new DateAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                        break;

                    case ZentafenDataType.String:
                        itemVm = new StringAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                        break;

                    // These three types share one chain, checked in order: the coordinate-system
                    // attribute first, then a plain string item when no alternative member is
                    // visible, otherwise a single-select or multi-select alternatives item.
                    case ZentafenDataType.Enumeration:
                    case ZentafenDataType.Decimal:
                    case ZentafenDataType.Integer:

                        //If coordinate system attribute, special case handling. i.e. we do not want to show all coordinate system alternatives (default setting),
                        // only those that are relevant for current coordinate system in attribute FixedPointCoordinateSystem.
                        if (attributeMember.AttributeDef.MetaId == cooordinateSystemAttributeDefMetaId)
                        {
                            itemVm = new CoordinateAlternativeAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                        }
                        //no visible alternatives, fall back on normal string
                        else if (!attributeMember.AlternativeMembers.Where((am) => am.IsVisible).Any())
                        {
                            itemVm = new StringAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                        }
                        else
                        {
                            AlternativeAttributeItemViewModel alternativeItemVm; 
                                
                            // MultipleAllowed on the definition picks the multi-select variant.
                            // Both are held as AlternativeAttributeItemViewModel, so the handler
                            // wiring below serves either.
                            if (attributeMember.AttributeDef.MultipleAllowed)
                            {
                                alternativeItemVm = new MultiAlternativeStringAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                            }
                            else
                            {
                                alternativeItemVm = new AlternativeStringAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                            }
                            
                            if (selectionAlternativeChangedEventHandler != null)
                            {
                                alternativeItemVm.SelectionAlternativeChangedEvent += selectionAlternativeChangedEventHandler;
                            }
                            itemVm = alternativeItemVm;
                            
                        }



                        break;

                    // Text members reach this case only when includeTextAttribute is true, because
                    // the earlier check skipped them otherwise.
                    case ZentafenDataType.Text:
                        if (includeTextAttribute)
                        {
                            itemVm = new TextItemViewModel(dbSession, obj, attributeMember, attribute);
                        }
                        break;

                    case ZentafenDataType.Path:

                        
                        itemVm = new PathAttributeItemViewModel(dbSession, obj, attributeMember, attribute);
                        break;
                }

                // itemVm stays null for data types the switch does not name, and such members are
                // left out of attributeItems.
                if (itemVm != null)
                {
                    itemVm.UseTransaction = useTransaction;
                    // isReadOnly only ever turns IsEnabled off; when it is false, the
                    // constructor's value is kept.
                    if (isReadOnly)
                    {
                        itemVm.IsEnabled = false;
                    }

                    

                    // The item joins the list before IsCloneable and the event handlers are set,
                    // so code observing the add sees it without them.
                    attributeItems.Add(itemVm);

                    if (disableCloning)
                    {
                        itemVm.IsCloneable = false;
                    }

                    if (propertyChangedEventHandler != null)
                    {
                        itemVm.PropertyChanged += propertyChangedEventHandler;
                    }

                    if (controlAttributeChangedEventHandler != null)
                    {
                        itemVm.ControlAttributeChangedEvent += controlAttributeChangedEventHandler;
                    }

                   
                }
            }
        }

        /// <summary>
        /// The object browser's form: read-only attributes and tooltips are shown as the full form
        /// shows them; with isNoTabStop (a read-only browser) the items are disabled, so focus
        /// skips them.
        /// </summary>
        public static void AddAttributes(SessionBase dbSession, IObject obj, IEnumerable<IAttributeMember> orderedAttrMembers, IList<AttributeBaseItemViewModel> attributeItems, EventHandler selectionAlternativeChangedEventHandler, EventHandler<ControlAttributeEventArgs> controlAttributeChangedEventHandler, bool showReadOnly, bool isNoTabStop, bool showTooltip)
        {
            // Forwards with no property-changed handler and with cloning left on. isNoTabStop is
            // passed as isReadOnly, so the items get IsEnabled false. The defaults apply:
            // useTransaction is true and Text members are excluded.
            AddAttributes(dbSession, obj, orderedAttrMembers, attributeItems, selectionAlternativeChangedEventHandler, controlAttributeChangedEventHandler, null, false, isNoTabStop);
        }

        /// <summary>
        /// For each member in the changed item's ControlAttributeMembers, the first list item with
        /// the same AttributeDef (compared with ==) gets IsDisabledByControl set to the opposite of
        /// controlAttributeHasValue. Example: passing false disables each such dependent item
        /// found, while members with no item in the list are ignored.
        /// </summary>
        public static void UpdateControlAttributes(AttributeBaseItemViewModel itemVm, bool controlAttributeHasValue, IList<AttributeBaseItemViewModel> attributeItems)
        {
            foreach (IAttributeMember attributeMember in itemVm.AttributeDef.ControlAttributeMembers)
            {
                
                AttributeBaseItemViewModel attr = attributeItems.FirstOrDefault((avm) => avm.AttributeDef == attributeMember.AttributeDef);

                if (attr != null)
                {
                    attr.IsDisabledByControl = !controlAttributeHasValue;
                }
               
            }
        }

        //create one eventhadnler for all alternatives that after an alternative has been changed by the user then alla other ones update their possible
        //alternatives.
        public static void SelectionAlternativeChangedEventHandler(AlternativeAttributeItemViewModel itemVm, IEnumerable<AttributeBaseItemViewModel> attributeItems)
        {
            // Each alternative item in the list except the sender, matched by reference, refreshes
            // its alternatives. Other item types are passed over.
            foreach (AttributeBaseItemViewModel attr in attributeItems)
            {
                if (attr is AlternativeAttributeItemViewModel alternativeAttr && alternativeAttr != itemVm)
                {
                    alternativeAttr.UpdateAlternatives();
                }
            }
        }
    }
}
