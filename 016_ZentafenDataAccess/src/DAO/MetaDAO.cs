/*
 * Creates, clones and deletes metadata definitions and records metadata change events for them.
 * Each definition kind pairs a shared Definition row with a kind-specific entity. The two are
 * wired to each other and attached to their parent collections, then stored through the session's
 * DbaFacade. Deletes work from the outside in: child entities and relation rules first, then the
 * ObjectDef, and finally DeleteDefinition. DeleteDefinition removes event links and any event left
 * without links, then the Definition itself. Clone methods call the matching Create method under
 * the metadata version reference and then copy fields from the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.DataAccess.DAO
{
   /// <summary>
   /// Metadata data access object; most calls reach the database by casting _dbSession.DbFacade to
   /// DbaFacade, and the class reads _currentUser and DbaSession from its DAO base.
   /// </summary>
   public class MetaDAO : DAO, IMetaDAO
   {
      public MetaDAO(IDbSession dbSession)
         : base(dbSession)
      {
      }

      #region Events CreateEvent
      /// <summary>
      /// Stores one event and, when eventDef is non-null, links it to that definition; a null
      /// definition still leaves a stored event with no links. The definition is expected to be a
      /// concrete Definition, since only that type carries the link collection.
      /// </summary>
      public void CreateMetadataEvent(string description, IDefinition eventDef, EventType eventType)
      {
         Event newEvent = CreateMetadataEvent(description, eventType);
         if (eventDef != null)
         {
            ConnectDefinitionToEvent(newEvent, eventDef as Definition);
         }
      }
      /// <summary>
      /// One event is shared by every definition in the list, so each gets its own link row to the
      /// same event. A null or empty list still stores the event, just without links.
      /// </summary>
      public void CreateMetadataEvent(string description, IList<IDefinition> eventDefs, EventType eventType)
      {
         Event newEvent = CreateMetadataEvent(description, eventType);
         if (eventDefs != null)
         {
            foreach(IDefinition eventDef in eventDefs)
            {
               ConnectDefinitionToEvent(newEvent, eventDef as Definition);
            }
         }
      }

      /// <summary>
      /// eventDef must be non-null because its type name and name are read to build the localized
      /// description before any event is created.
      /// </summary>
      public void CreateNewMetadataEvent(IDefinition eventDef)
      {
         string description = string.Format(Strings._0_1_wasCreated, eventDef.GetTypeName(), eventDef.Name);
         CreateMetadataEvent(description, eventDef, EventType.MetadataCreated);
      }
      /// <summary>
      /// Same as CreateNewMetadataEvent but with the edited description and the MetadataEdited
      /// event type.
      /// </summary>
      public void CreateEditedMetadataEvent(IDefinition eventDef)
      {
         string description = string.Format(Strings._0_1_wasEdited, eventDef.GetTypeName(), eventDef.Name);
         CreateMetadataEvent(description, eventDef, EventType.MetadataEdited);
      }

      /// <summary>
      /// The deleted definition is recorded by value rather than linked, because its Definition row
      /// is about to go away. It is kept in a DeletedMetaObject that is attached to the event both
      /// ways and saved.
      /// </summary>
      public void CreateDeleteMetadataEvent(IDefinition deletedDefinition)
      {
         string defType = deletedDefinition.GetTypeName();
         string subclassName;
         // The ordinal comparison is against the localized Strings.Subclass, so GetTypeName must
         // return exactly that text for the qualified form to be used. For example, a subclass
         // "Oak" under class "Tree" is recorded as "Tree.Oak".
         if (string.CompareOrdinal(defType, Strings.Subclass) == 0)
         {
            subclassName = deletedDefinition.ObjectDef.SubClassDef.Class.Name + "." + deletedDefinition.Name;
         }
         else
         {
            subclassName = deletedDefinition.Name;
         }
         Event newEvent = CreateMetadataEvent(string.Format(Strings._0_1_wasDeleted, defType, subclassName),
                                              EventType.MetadataDeleted);

         // Only the metadata id, type name and display name survive; the definition object itself
         // is not referenced.
         DeletedMetaObject deletedMetaObject = new DeletedMetaObject(_dbSession.DbFacade as DbaFacade);
         deletedMetaObject.Event = newEvent;
         deletedMetaObject.MetaId = deletedDefinition.MetaId;
         deletedMetaObject.MetaObjectType = defType;
         deletedMetaObject.Name = subclassName;
         newEvent.DeletedMetaObject = deletedMetaObject;
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(deletedMetaObject);
      }

      /// <summary>
      /// Stamps the event with the current user and the local time, and stores the description. The
      /// event is saved before any link is built; ConnectDefinitionToEvent then copies
      /// newEvent.EventId into each link.
      /// </summary>
      private Event CreateMetadataEvent(string description, EventType eventType)
      {
         Event newEvent = new Event(_dbSession.DbFacade as DbaFacade, true, eventType);
         newEvent.Object = _currentUser;
         newEvent.Time = DateTime.Now;
         newEvent.Description = description;
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(newEvent);
         return newEvent;
      }
      
      /// <summary>
      /// Sets both the object references and the raw id fields on the link row. It adds the link to
      /// the event's collection and to the definition's collection, so DeleteDefinition can later
      /// walk from either side and count how many definitions an event still has.
      /// </summary>
      private void ConnectDefinitionToEvent(Event newEvent, Definition eventDef)
      {
         DefinitionEventRel relation = new DefinitionEventRel(_dbSession.DbFacade as DbaFacade);
         relation.Event = newEvent;
         relation.EventId = newEvent.EventId;
         relation.Definition = eventDef;
         relation.DefinitionId = eventDef.MetaId;
         newEvent.DefinitionEventRels.Add(relation);
         eventDef.DefinitionEventRels.Add(relation);
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(relation);
      }
      #endregion

      #region AlternativeDefs
      /// <summary>
      /// The alternative gets its own Definition carrying the name and version reference, while the
      /// value lives on the AlternativeDef. It is attached to the attribute def both ways, and only
      /// the Definition is passed to SaveOrUpdate.
      /// </summary>
      public IAlternativeDef CreateAlternativeDef(IAttributeDef attributeDef, string name, string value,
                                                 IVersionReference versionReference)
      {
         Definition definition = new Definition(_dbSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
         AlternativeDef alternativeDef = new AlternativeDef(_dbSession.DbFacade as DbaFacade, value);
         alternativeDef.Definition = definition;
         definition.AlternativeDef = alternativeDef;
         alternativeDef.AttributeDef = attributeDef as AttributeDef;
         attributeDef.AlternativeDefs.Add(alternativeDef);
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(definition);
         return alternativeDef;
      }

      /// <summary>
      /// The alternative is detached from its attribute def before its Definition and event links
      /// are deleted; a null argument is ignored.
      /// </summary>
      public void DeleteAlternativeDef(IAlternativeDef alternativeDef)
      {
         if (alternativeDef == null) return;
         alternativeDef.AttributeDef.AlternativeDefs.Remove(alternativeDef);
         DeleteDefinition(alternativeDef.Definition as Definition);
      }
      #endregion

      #region AttributeDefs
      /// <summary>
      /// Pairs a new Definition, which holds the name and version reference, with an AttributeDef
      /// holding the label, and saves through the Definition.
      /// </summary>
      public IAttributeDef CreateAttributeDef(string name, string label, IVersionReference versionReference)
      {
         Definition definition = new Definition(_dbSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
         AttributeDef attributeDef = new AttributeDef(_dbSession.DbFacade as DbaFacade, label);
         attributeDef.Definition = definition;
         definition.AttributeDef = attributeDef;
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(definition);
         return attributeDef;
      }

      /// <summary>
      /// The clone is created under the metadata version reference rather than the source's, and
      /// the CloneOf format is applied to its name and label. Definition fields are then copied,
      /// followed by the data type, length, flags and unit.
      /// </summary>
      public IAttributeDef CloneAttributeDef(IAttributeDef source)
      {
         VersionReference versionReference = GetMetadataVersionReference() as VersionReference;
         string name = string.Format(Strings.CloneOf_0, source.Definition.Name);
         string label = string.Format(Strings.CloneOf_0, source.Label);
         AttributeDef clone = (AttributeDef)CreateAttributeDef(name, label, versionReference);
         clone.Definition.CopyFrom(source.Definition as Definition);
         clone.DataType = source.DataType;
         clone.FreeValueAllowed = source.FreeValueAllowed;
         clone.Length = source.Length;
         clone.MultipleAllowed = source.MultipleAllowed;
         clone.NotNull = source.NotNull;
         clone.Unit = source.Unit;
         // Each source alternative is recreated under the clone. CreateAlternativeDef adds to the
         // clone's list, not to the source list being iterated, so the loop is not disturbed.
         foreach(AlternativeDef alternativeDef in source.AlternativeDefs)
         {
            name = string.Format(Strings.CloneOf_0, alternativeDef.Definition.Name);
            AlternativeDef altClone = (AlternativeDef)CreateAlternativeDef(clone, name, alternativeDef.Value,
                                                                           versionReference);
            altClone.Definition.CopyFrom(alternativeDef.Definition);
            altClone.Value = alternativeDef.Value;
            altClone.AttributeDef = clone;
         }
         return clone;
      }
      
      /// <summary>
      /// Null or non-AttributeDef input is ignored. The delete is refused while any attribute
      /// member still uses it, and nothing is deleted in that case.
      /// </summary>
      public void DeleteAttributeDef(IAttributeDef prmAttributeDef)
      {
         AttributeDef attributeDef = prmAttributeDef as AttributeDef;
         if (attributeDef == null) return;

         if (attributeDef.AttributeMembers.Count > 0)
         {
            throw new InvalidOperationException("Cannot delete AttributeDef because it's still in use");
         }

         // The attribute's own Definition goes first, then each alternative's Definition, so the
         // alternatives' event links are cleaned up too.
         DeleteDefinition(attributeDef.Definition);
         foreach (AlternativeDef def in attributeDef.AlternativeDefs)
         {
            DeleteDefinition(def.Definition);
         }
      }
      #endregion

      #region InfoGroupDef
      /// <summary>
      /// Pairs a Definition with a new InfoGroupDef and gives it an order one past the current
      /// highest. Any failure is written to the debug log and rethrown with its original stack
      /// trace by the bare throw.
      /// </summary>
      public IInfoGroupDef CreateInfoGroupDef(string name, IVersionReference versionReference)
      {
         try
         {
            Definition definition = new Definition(
               _dbSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
            InfoGroupDef infoGroupDef = new InfoGroupDef(_dbSession.DbFacade as DbaFacade);

            infoGroupDef.Definition = definition;
            definition.InfoGroupDef = infoGroupDef;

            //Make sure this one gets to the end of the list
            int newOrder = Convert.ToInt32(((DbaFacade)_dbSession.DbFacade).ExecuteScalar("SELECT MAX(InfoGroupOrder)+1 FROM InfoGroupDef"));
            // For example, existing orders 0 to 4 give 5; the column is a short, so the value must
            // stay within 32767.
            infoGroupDef.InfoGroupOrder = (short)newOrder;
            return infoGroupDef;
         }
         catch (Exception e)
         {
            Kernel32.DebugLog(e.ToString());
            throw;
         }
      }

      /// <summary>
      /// A null group is ignored, and the delete is refused while any class still belongs to the
      /// group; otherwise only its Definition and event links are deleted.
      /// </summary>
      public void DeleteInfoGroupDef(IInfoGroupDef infoGroupDef)
      {
         if (infoGroupDef == null) return;

         if (infoGroupDef.ClassDefs.Count > 0)
         {
            throw new InvalidOperationException("Cannot delete InfoGroupDef because it's still in use");
         }

         DeleteDefinition(infoGroupDef.Definition as Definition);
      }
      #endregion

      #region ClassDef
      /// <summary>
      /// A class is a three-level chain: Definition holds the name, ObjectDef holds the code, and
      /// ClassDef holds the class settings, each wired both ways. prmInfoGroupDef is cast directly,
      /// so a non-InfoGroupDef argument throws InvalidCastException.
      /// </summary>
      public IClassDef CreateClassDef(string name, string code, IInfoGroupDef prmInfoGroupDef,
                                      IVersionReference prmVersionReference)
      {
         InfoGroupDef infoGroupDef = (InfoGroupDef)prmInfoGroupDef;
         VersionReference versionReference = prmVersionReference as VersionReference;

         Definition definition = new Definition(_dbSession.DbFacade as DbaFacade, name, versionReference);
         ObjectDef objectDef = new ObjectDef(_dbSession.DbFacade as DbaFacade, code);
         objectDef.Definition = definition;
         definition.ObjectDef = objectDef;
         ClassDef classDef = new ClassDef(_dbSession.DbFacade as DbaFacade);
         classDef.ObjectDef = objectDef;
         objectDef.ClassDef = classDef;

         // Puts the class after every existing one, e.g. highest ClassOrder 9 gives 10; like the
         // group order it must fit in a short.
         int newOrder = Convert.ToInt32(((DbaFacade)_dbSession.DbFacade).ExecuteScalar("SELECT MAX(ClassOrder)+1 FROM ClassDef"));
         classDef.ClassOrder = (short)newOrder;
         
         classDef.InfoGroupDef = infoGroupDef;
         infoGroupDef.ClassDefs.Add(classDef);
         ((DbaFacade)_dbSession.DbFacade).SaveNewEntity(definition, false);
         ((DbaFacade)_dbSession.DbFacade).SaveNewEntity(objectDef, false);
         return classDef;
      }

      /// <summary>
      /// The clone keeps the source's code and info group, gets a CloneOf name and the metadata
      /// version reference, and copies the ObjectDef fields plus three flags. Subclasses, relation
      /// rules and symbol defs of the source are not copied.
      /// </summary>
      public IClassDef CloneClassDef(IClassDef source)
      {
         VersionReference versionReference = GetMetadataVersionReference() as VersionReference;

         string name = string.Format(Strings.CloneOf_0, source.Name);
         ClassDef clone = (ClassDef)CreateClassDef(name, source.ObjectDef.Code, source.InfoGroupDef, versionReference);
         clone.ObjectDef.CopyFrom(source.ObjectDef as ObjectDef);
         clone.CanAddSubclass = source.CanAddSubclass;
         clone.IsUserEditable = source.IsUserEditable;
         clone.SpecialRegIsActive = source.SpecialRegIsActive;

         // A subclass designator is recreated only when the source has one, with a CloneOf name;
         // its description, tooltip and help text are copied.
         if (source.SubClassDesignator != null)
         {
            string name2 = string.Format(Strings.CloneOf_0, source.SubClassDesignator.Name);
            Definition subclassDesignatorClone = (Definition)CreateSubclassDesignator(clone, name2, versionReference);
            subclassDesignatorClone.Description = source.SubClassDesignator.Description;
            subclassDesignatorClone.ToolTip = source.SubClassDesignator.ToolTip;
            subclassDesignatorClone.Help = source.SubClassDesignator.Help;
         }

         return clone;
      }

      /// <summary>
      /// Deletes in dependency order: subclasses, relation rules on both sides, and symbols first.
      /// The class is then detached from its info group, its designator is deleted, and last its
      /// ObjectDef and Definition go. A null class is ignored.
      /// </summary>
      public void DeleteClassDef(IClassDef classDef)
      {
         if (classDef == null) return;
         foreach (ISubClassDef subClassDef in classDef.SubClassDefs.ToArray()) // ToArray() to get a copy of list contents as it changes during execution.
         {
            DeleteSubClassDef(subClassDef);
         }

         foreach (IRelationRule parentRelationRule in classDef.RelationRulesByParent.ToArray()) // ToArray() to get a copy of list contents as it changes during execution.
         {
            DeleteRelationRule(parentRelationRule);
         }
         // This snapshot is taken after the parent loop. A rule whose parent and child are both
         // this class has already been removed from RelationRulesByChild by then, so it is not
         // deleted twice.
         foreach (IRelationRule childRelationRule in classDef.RelationRulesByChild.ToArray()) // ToArray() to get a copy of list contents as it changes during execution.
         {
            DeleteRelationRule(childRelationRule);
         }

         foreach (ISymbolDef symboldef in classDef.SymbolDefs.ToArray()) // ToArray() to get a copy of the list contents as it changes during execution.
         {
            DeleteSymbolDef(symboldef);
         }

         classDef.InfoGroupDef.ClassDefs.Remove(classDef);
         // DeleteSubclassDesignator passes the designator straight to DeleteDefinition, which
         // would dereference a null, so it is called only when one exists.
         if (classDef.SubClassDesignator != null)
         {
            DeleteSubclassDesignator(classDef as ClassDef);
         }
         // Disconnects attribute defs and deletes the Definition with its event links.
         DeleteObjectDef(classDef.ObjectDef as ObjectDef);
      }
      #endregion

      #region SubClassDef
      /// <summary>
      /// Builds the same Definition, ObjectDef and subclass chain as a class, but attaches it to
      /// its parent class and assigns no order.
      /// </summary>
      public ISubClassDef CreateSubClassDef(string name, string code, IClassDef classDef,
                                            IVersionReference versionReference)
      {
         Definition definition = new Definition(_dbSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
         ObjectDef objectDef = new ObjectDef(_dbSession.DbFacade as DbaFacade, code);
         objectDef.Definition = definition;
         definition.ObjectDef = objectDef;
         SubClassDef subClassDef = new SubClassDef(_dbSession.DbFacade as DbaFacade);
         subClassDef.ObjectDef = objectDef;
         objectDef.SubClassDef = subClassDef;
         subClassDef.Class = classDef as ClassDef;
         classDef.SubClassDefs.Add(subClassDef);
         ((DbaFacade)_dbSession.DbFacade).SaveNewEntity(definition, false);
         ((DbaFacade)_dbSession.DbFacade).SaveNewEntity(objectDef, false);
         return subClassDef;
      }

      /// <summary>
      /// The clone keeps the source's code and parent class, gets a CloneOf name and the metadata
      /// version reference, and then copies the subclass fields.
      /// </summary>
      public ISubClassDef CloneSubClassDef(ISubClassDef source)
      {
         string name = string.Format(Strings.CloneOf_0, source.Name);

         SubClassDef clone = CreateSubClassDef(name, source.ObjectDef.Code, source.Class, GetMetadataVersionReference()) as SubClassDef;
         if (clone != null)
         {
            clone.CopyFrom(source as SubClassDef);
         }

         return clone;
      }


      /// <summary>
      /// A null subclass is ignored; it is detached from its parent class and then its ObjectDef is
      /// deleted.
      /// </summary>
      public void DeleteSubClassDef(ISubClassDef subClassDef)
      {
         if (subClassDef == null) return;
         subClassDef.Class.SubClassDefs.Remove(subClassDef);
         DeleteObjectDef(subClassDef.ObjectDef as ObjectDef);
      }
      #endregion

      #region Common for all definitions
      /// <summary>
      /// Drains the definition's event links from the front until none remain. Each pass removes
      /// one link, so the loop ends. An event that still has other links only loses this link,
      /// while an event whose last link this is gets deleted. Example: event E linked to
      /// definitions A and B survives the deletion of A, and is deleted when B goes. The link row
      /// is deleted in every case, and the Definition last.
      /// </summary>
      private void DeleteDefinition(IDefinition definition)
      {
         HashSet<int> deletedEvents = new HashSet<int>();
         while (definition.DefinitionEventRels.Count > 0)
         {
            IDefinitionEventRel relation = definition.DefinitionEventRels[0];
            definition.DefinitionEventRels.RemoveAt(0);
            // deletedEvents covers a definition linked twice to the same event. After the event is
            // deleted on the first link, the second link skips the event and only its own row is
            // deleted.
            if (deletedEvents.Contains(relation.EventId) == false)
            {
               if (relation.Event.DefinitionEventRels.Count > 1)
               {
                  relation.Event.DefinitionEventRels.Remove(relation);
               }
               else
               {
                  ((DbaFacade)_dbSession.DbFacade).Delete(relation.Event as Event);
                  deletedEvents.Add(relation.EventId);
               }
            }
            ((DbaFacade)_dbSession.DbFacade).Delete(relation as DefinitionEventRel);
         }
         ((DbaFacade)_dbSession.DbFacade).Delete(definition as Definition);
      }
      #endregion

      #region Subclass designators
      /// <summary>
      /// A subclass designator is a plain Definition saved immediately and then set on the class,
      /// with the class added to the designator's own ClassDefs list.
      /// </summary>
      public IDefinition CreateSubclassDesignator(IClassDef classDef, string name, IVersionReference versionReference)
      {
         Definition subDesignator = new Definition(DbaSession.DbFacade as DbaFacade, name,
                                                   versionReference as VersionReference);
         _dbSession.DbFacade.SaveNewEntity(subDesignator, false);
         classDef.SubClassDesignator = subDesignator;
         subDesignator.ClassDefs.Add(classDef as ClassDef);
         return subDesignator;
      }

      /// <summary>
      /// A null class is ignored. The class must already have a designator, as DeleteClassDef
      /// checks, because a null one would reach DeleteDefinition. The reference is cleared after
      /// the delete.
      /// </summary>
      public void DeleteSubclassDesignator(IClassDef classDef)
      {
         if (classDef == null) return;
         DeleteDefinition(classDef.SubClassDesignator as Definition);
         classDef.SubClassDesignator = null;
      }
      #endregion

      #region Common for ObjectDef
      /// <summary>
      /// Each connected attribute def is disconnected from a snapshot taken before disconnecting,
      /// and the attribute defs themselves are not deleted. Then the ObjectDef's Definition and
      /// event links are deleted.
      /// </summary>
      private void DeleteObjectDef(IObjectDef objectDef)
      {
         if (objectDef == null) return;
         foreach (IAttributeDef attributeDef in objectDef.GetConnectedAttributeDefs().ToArray())
         {
            objectDef.DisconnectAttributeDef(attributeDef);
         }
         DeleteDefinition(objectDef.Definition);
      }
      #endregion

      #region RelationTypeDefs
      /// <summary>
      /// Pairs a Definition holding the name and version reference with a RelationTypeDef holding
      /// the label, and saves the Definition as a new entity.
      /// </summary>
      public IRelationTypeDef CreateRelationTypeDef(string name, string label, IVersionReference versionReference)
      {
         Definition definition = new Definition(DbaSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
         RelationTypeDef relationTypeDef = new RelationTypeDef(DbaSession.DbFacade as DbaFacade, label);
         relationTypeDef.Definition = definition;
         definition.RelationTypeDef = relationTypeDef;
         ((DbaFacade)_dbSession.DbFacade).SaveNewEntity(definition, false);
         return relationTypeDef;
      }

      /// <summary>
      /// Each relation def of the type is deleted first. If one still has rules, DeleteRelationDef
      /// throws and stops the loop, leaving the ones before it already deleted in the session.
      /// </summary>
      public void DeleteRelationTypeDef(IRelationTypeDef relationTypeDef)
      {
         if (relationTypeDef == null) return;
         foreach (IRelationDef relationDef in relationTypeDef.RelationDefs.ToArray())
         {
            DeleteRelationDef(relationDef);
         }
         DeleteDefinition(relationTypeDef.Definition as Definition);
      }
      #endregion

      #region RelationDefs
      /// <summary>
      /// The relation def holds the parent-side and child-side texts and is attached to its
      /// relation type both ways before the Definition is saved.
      /// </summary>
      public IRelationDef CreateRelationDef(IRelationTypeDef relationTypeDef, string name, string parentText,
                                            string childText, IVersionReference versionReference)
      {
         Definition definition = new Definition(DbaSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
         RelationDef relationDef = new RelationDef(DbaSession.DbFacade as DbaFacade, parentText, childText);
         relationDef.Definition = definition;
         definition.RelationDef = relationDef;
         relationDef.RelationTypeDef = relationTypeDef as RelationTypeDef;
         relationTypeDef.RelationDefs.Add(relationDef);
         ((DbaFacade)_dbSession.DbFacade).SaveNewEntity(definition, false);
         return relationDef;
      }

      /// <summary>
      /// A null relation def is ignored, and the delete is refused while any relation rule still
      /// uses it.
      /// </summary>
      public void DeleteRelationDef(IRelationDef relationDef)
      {
         if (relationDef == null) return;
         if (relationDef.RelationRules.Count > 0)
         {
            throw new InvalidOperationException("Cannot delete RelationDef because it's still in use");
         }
         relationDef.RelationTypeDef.RelationDefs.Remove(relationDef);
         DeleteDefinition(relationDef.Definition as Definition);
      }
      #endregion

      #region RelationRules
      /// <summary>
      /// A rule links a relation def to a parent class and a child class. It reuses the relation
      /// def's MetaId and stores both class MetaIds, and it is added to the relation def's rule
      /// list and to the child's and parent's rule lists.
      /// </summary>
      public IRelationRule CreateRelationRule(IRelationDef relationDef, IClassDef parent, IClassDef child)
      {
         RelationRule rule = new RelationRule(_dbSession.DbFacade as DbaFacade, parent as ClassDef, child as ClassDef);
         rule.MetaId = relationDef.MetaId;
         rule.ParentId = parent.MetaId;
         rule.ChildId = child.MetaId;
         rule.RelationDef = relationDef as RelationDef;
         relationDef.RelationRules.Add(rule);
         rule.Child.RelationRulesByChild.Add(rule);
         rule.Parent.RelationRulesByParent.Add(rule);
         return rule;
      }

      /// <summary>
      /// Removes the rule from all three lists it was added to, so no in-memory list still holds
      /// it, then deletes the row.
      /// </summary>
      public void DeleteRelationRule(IRelationRule relationRule)
      {
         if (relationRule == null) return;
         relationRule.Child.RelationRulesByChild.Remove(relationRule);
         relationRule.Parent.RelationRulesByParent.Remove(relationRule);
         relationRule.RelationDef.RelationRules.Remove(relationRule);
         ((DbaFacade)_dbSession.DbFacade).Delete(relationRule as Base);
      }
      #endregion

      #region GeoObjectDefs
      /// <summary>
      /// The geometry type is stored as the enum's name text from ToString. The new def is linked
      /// to no object def until ConnectGeoObjectDef is called.
      /// </summary>
      public IGeoObjectDef CreateGeoObjectDef(string name, string code, GeoObjectType geoType, 
                                              IVersionReference versionReference)
      {
         Definition definition = new Definition(DbaSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
         GeoObjectDef geoObjectDef = new GeoObjectDef(DbaSession.DbFacade as DbaFacade, code, geoType.ToString());
         geoObjectDef.Definition = definition;
         definition.GeoObjectDef = geoObjectDef;
         _dbSession.DbFacade.SaveNewEntity(definition, false);
         return geoObjectDef;
      }

      /// <summary>
      /// A null def is ignored; otherwise only its Definition and event links are deleted.
      /// </summary>
      public void DeleteGeoObjectDef(IGeoObjectDef geoObjectDef)
      {
         if (geoObjectDef == null) return;
         DeleteDefinition(geoObjectDef.Definition as Definition);
      }

      /// <summary>
      /// Connecting requires the geometry def not to be connected yet and the ObjectDef to have a
      /// ClassDef, because every connection also creates one default symbol for that class and
      /// geometry pair.
      /// </summary>
      public void ConnectGeoObjectDef(IObjectDef objectDef, IGeoObjectDef geoObjectDef)
      {
         if (objectDef.GeoObjectDefs.Contains(geoObjectDef))
         {
            throw new InvalidOperationException("Cannot connect GeoObjectDef which is already connected");
         }
         if (objectDef.ClassDef == null)
         {
            throw new InvalidOperationException("Cannot connect GeoObjectDef to an ObjectDef without ClassDef");
         }
         objectDef.GeoObjectDefs.Add(geoObjectDef);
         CreateDefaultSymbolDef(objectDef.ClassDef, geoObjectDef);
      }

      /// <summary>
      /// The reverse of ConnectGeoObjectDef, with mirrored preconditions. Every symbol of the class
      /// bound to this geometry def is deleted, not only the default one.
      /// </summary>
      public void DisconnectGeoObjectDef(IObjectDef objectDef, IGeoObjectDef geoObjectDef)
      {
         if (objectDef.GeoObjectDefs.Contains(geoObjectDef) == false)
         {
            throw new InvalidOperationException("Cannot disconnect GeoObjectDef which is not connected");
         }
         if (objectDef.ClassDef == null)
         {
            throw new InvalidOperationException("Cannot disconnect GeoObjectDef to an ObjectDef without ClassDef");
         }
         objectDef.GeoObjectDefs.Remove(geoObjectDef);
         // Sletter symboler
         foreach (ISymbolDef symbolDef in objectDef.ClassDef.SymbolDefs.Where(s => s.GeoDef == geoObjectDef).ToList())
         {
            DeleteSymbolDef(symbolDef);
         }
      }

      #endregion

      #region SymbolDefs
      /// <summary>
      /// Static factories build detached SymbolDef values with a null facade, no Definition and no
      /// class or geometry links; the overloads differ only in which of Type and Font they set.
      /// </summary>
      public static ISymbolDef CreateSymbolDefInternal(int color, double symbolSize, short symbolIndex)
      {
         return new SymbolDef(null, color, symbolSize, symbolIndex);
      }

      public static ISymbolDef CreateSymbolDefInternal(int color, double symbolSize, short symbolIndex, string symbolType)
      {
         var symbolDef = new SymbolDef(null, color, symbolSize, symbolIndex);
         symbolDef.Type = symbolType;
         return symbolDef;
      }

      /// <summary>
      /// Passing a font always makes this a character marker symbol.
      /// </summary>
      public static ISymbolDef CreateSymbolDefInternal(int color, double symbolSize, string font, short symbolIndex)
      {
         var symbolDef = new SymbolDef(null, color, symbolSize, symbolIndex);
         symbolDef.Font = font;
         symbolDef.Type = SymbolDef.TypeName_CharacterMarkerSymbol;
         return symbolDef;
      }

      /// <summary>
      /// A named symbol gets its own new Definition, wired to the class and geometry def. The
      /// Definition is saved before the symbol is added to the geometry def's and the class's
      /// symbol lists.
      /// </summary>
      public ISymbolDef CreateSymbolDef(IClassDef classDef, IGeoObjectDef geoObjectDef, string name, 
                                        IVersionReference versionReference)
      {
         Definition definition = new Definition(DbaSession.DbFacade as DbaFacade, name, versionReference as VersionReference);
         SymbolDef symbolDef = new SymbolDef(DbaSession.DbFacade as DbaFacade, geoObjectDef as GeoObjectDef);
         symbolDef.Definition = definition;
         definition.SymbolDefs.Add(symbolDef);
         symbolDef.Class = classDef as ClassDef;
         symbolDef.GeoDef = geoObjectDef as GeoObjectDef;
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(definition);
         ((GeoObjectDef)geoObjectDef).SymbolDefs.Add(symbolDef);
         classDef.SymbolDefs.Add(symbolDef);
         return symbolDef;
      }

      public ISymbolDef CreateDefaultSymbolDef(IClassDef classDef, IGeoObjectDef geoObjectDef)
      {
         // All default symbols share the one system default-symbol Definition. It is fetched, not
         // created, so DeleteSymbolDef never deletes it.
         Definition definition = _dbSession.DbFacade.Get<Definition>(
            _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.DefaultSymbolMetaId));
         // The default symbol takes its colour from the class's ObjectDef at creation time; later
         // colour changes on the class are not carried over here.
         SymbolDef symbolDef = new SymbolDef(DbaSession.DbFacade as DbaFacade, geoObjectDef as GeoObjectDef);
         symbolDef.Definition = definition;
         definition.SymbolDefs.Add(symbolDef);
         symbolDef.Class = classDef as ClassDef;
         symbolDef.GeoDef = geoObjectDef as GeoObjectDef;
         symbolDef.Color = classDef.ObjectDef.Color;
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(definition);
         ((GeoObjectDef)geoObjectDef).SymbolDefs.Add(symbolDef);
         classDef.SymbolDefs.Add(symbolDef);
         return symbolDef;
      }

      /// <summary>
      /// Input that is null or not a SymbolDef is ignored. A non-null symbol must have both GeoDef
      /// and Class set. Example: two symbols sharing one Definition; deleting the first keeps the
      /// Definition, and deleting the second removes it.
      /// </summary>
      public void DeleteSymbolDef(ISymbolDef prmSymbolDef)
      {
         SymbolDef symbolDef = prmSymbolDef as SymbolDef;
         if (symbolDef == null) return;
         // Both links are cleared so the symbol drops out of the geometry and class lists. The
         // shared Definition is deleted only when this was its last symbol, and the system
         // default-symbol Definition is always kept.
         symbolDef.GeoDef.SymbolDefs.Remove(symbolDef);
         symbolDef.Class.SymbolDefs.Remove(symbolDef);
         symbolDef.GeoDef = null;
         symbolDef.Class = null;
         symbolDef.Definition.SymbolDefs.Remove(symbolDef);
         if (symbolDef.Definition.SymbolDefs.Any() == false &&
             symbolDef.Definition.MetaId != _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.DefaultSymbolMetaId))
         {
            DeleteDefinition(symbolDef.Definition);
         }
      }
      #endregion

      #region VersionReferences
      /// <summary>
      /// Prefers the version reference configured as the metadata one. When that lookup returns
      /// null, it falls back to the highest VersionReferenceId; e.g. with ids 1, 2 and 7 it returns
      /// 7.
      /// </summary>
      public IVersionReference GetMetadataVersionReference()
      {
         VersionReference vRef = _dbSession.DbFacade.Get<VersionReference>(
            _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.MetadataVersionReferenceId));
         if (vRef == null)
         {
            int maxId = Convert.ToInt32(((DbaFacade) _dbSession.DbFacade).ExecuteScalar(
               "SELECT MAX(VersionReferenceId) FROM VersionReference"));
            vRef = _dbSession.DbFacade.Get<VersionReference>(maxId);
         }
         return vRef;
      }
      /// <summary>
      /// The new version reference is saved immediately and returned with the given name.
      /// </summary>
      public IVersionReference CreateVersionReference(string name)
      {
         VersionReference versionReference = new VersionReference(DbaSession.DbFacade as DbaFacade, name);
         ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(versionReference);
         return versionReference;
      }

      /// <summary>
      /// A null argument is ignored. Only the version reference row is deleted here; definitions
      /// that point at it are not touched by this method.
      /// </summary>
      public void DeleteVersionReference(IVersionReference versionReference)
      {
         if (versionReference == null) return;
         ((DbaFacade)_dbSession.DbFacade).Delete((VersionReference)versionReference);
      }

      #endregion
   }
}
