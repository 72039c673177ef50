/*
 * Creates, clones and deletes metadata definitions through an NHibernate session, and records
 * metadata events about them. Most definition kinds hang off a shared Definition row that carries
 * the name and version reference. Create methods set both sides of the parent/child collections
 * they touch before saving. Delete methods cascade by hand: they snapshot child collections,
 * delete children first, unhook the entity from its parents, and most end in DeleteDefinition,
 * which also removes event links and any events left with no definitions. Clone methods build a
 * fresh definition under the metadata version reference and then copy values from the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using NHibernate;

namespace Zentafen.DbModel.DAO
{
	/// <summary>
	/// No method here flushes or commits the session it works on; that stays with the caller.
	/// </summary>
	public class MetaDAO : DAO, IMetaDAO
	{
		/// <summary>
		/// Used only to look up system definition ids: the default symbol definition and the
		/// metadata version reference.
		/// </summary>
		private readonly IDbFacade _dbFacade;

		public MetaDAO(ISession session, IDbFacade dbFacade)
			: base(session)
		{
			_dbFacade = dbFacade;
		}

		#region Event

		/// <summary>
		/// The event is saved before the null check, so a null definition still leaves a saved
		/// event with no definition linked.
		/// </summary>
		public void CreateMetadataEvent(String description, IDefinition eventDef, EventType eventType)
		{
			var newEvent = CreateMetadataEvent(description, eventType);

			if (eventDef == null)
				return;

			ConnectDefinitionToEvent(newEvent, eventDef as Definition);
		}

		/// <summary>
		/// Each list entry gets its own link row to the one event; a null or empty list leaves the
		/// event saved but unlinked.
		/// </summary>
		public void CreateMetadataEvent(String description, IList<IDefinition> eventDefs, EventType eventType)
		{
			var newEvent = CreateMetadataEvent(description, eventType);

			if (eventDefs == null)
				return;

			foreach (var ifaceEventDef in eventDefs)
			{
				ConnectDefinitionToEvent(newEvent, ifaceEventDef as Definition);
			}
		}

		public void CreateNewMetadataEvent(IDefinition eventDef)
		{
			// The description is built from a localized format string filled with the definition's
			// type name and name.
			string description = String.Format(Strings._0_1_wasCreated, eventDef.GetTypeName(), eventDef.Name);
			CreateMetadataEvent(description, eventDef, EventType.MetadataCreated);
		}

		public void CreateEditedMetadataEvent(IDefinition eventDef)
		{
			string description = String.Format(Strings._0_1_wasEdited, eventDef.GetTypeName(), eventDef.Name);
			CreateMetadataEvent(description, eventDef, EventType.MetadataEdited);
		}

		public void CreateDeleteMetadataEvent(IDefinition deletedDefinition)
		{
			string type = deletedDefinition.GetTypeName();
			string name;

			// Subclass names are qualified with their class name, so a subclass named Oak under
			// class Tree is recorded as Tree.Oak.
			if (String.CompareOrdinal(type, Strings.Subclass) == 0)
			{
				name = deletedDefinition.ObjectDef.SubClassDef.Class.Name + "." + deletedDefinition.Name;
			}
			else
			{
				name = deletedDefinition.Name;
			}

			string description = String.Format(
				Strings._0_1_wasDeleted,
				type,
				name);

			// No DefinitionEventRel is made here, because DeleteDefinition would remove it along
			// with the definition. A DeletedMetaObject instead keeps the id, type and name with
			// the event.
			Event newEvent = CreateMetadataEvent(description, EventType.MetadataDeleted);

			DeletedMetaObject deletedMetaObject = new DeletedMetaObject();
			deletedMetaObject.Event = newEvent;
			deletedMetaObject.MetaId = deletedDefinition.MetaId;
			deletedMetaObject.MetaObjectType = type;
			deletedMetaObject.Name = name;
			newEvent.DeletedMetaObjects.Add(deletedMetaObject);

			// The DeletedMetaObject is saved on its own after it has been added to the event's
			// collection.
			_NHSession.Save(deletedMetaObject);
		}

		private Event CreateMetadataEvent(String description, EventType eventType)
		{
			// Shared core of the event creators. It stamps the current user held by the base DAO
			// and the local time, then saves the event before any link is made to it.
			var newEvent = new Event(true, eventType);
			newEvent.Object = _currentUser;
			newEvent.Time = DateTime.Now;
			newEvent.Description = description;
			_NHSession.Save(newEvent);
			return newEvent;
		}

		/// <summary>
		/// The link is added to both the event's and the definition's collections, so either side
		/// sees it without a reload. EventId is read after the event was saved, so it holds the id
		/// assigned by Save.
		/// </summary>
		private void ConnectDefinitionToEvent(Event newEvent, Definition eventDef)
		{
			var definitionEventRel = new DefinitionEventRel();
			definitionEventRel.Event = newEvent;
			definitionEventRel.EventId = newEvent.EventId;
			definitionEventRel.Definition = eventDef;
			definitionEventRel.DefinitionId = eventDef.MetaId;
			newEvent.DefinitionEventRels.Add(definitionEventRel);
			eventDef.DefinitionEventRels.Add(definitionEventRel);
			_NHSession.Save(definitionEventRel);
		}

		#endregion

		#region AlternativeDef

		public IAlternativeDef CreateAlternativeDef(IAttributeDef ifaceAttributeDef, String name, String value, IVersionReference versionReference)
		{
			// The alternative is attached to its new Definition and to the attribute on both
			// sides. Only the Definition is passed to Save; the alternative itself is not.
			var definition = new Definition(name, versionReference as VersionReference);
			var attributeDef = (AttributeDef)ifaceAttributeDef;
			var alternativeDef = new AlternativeDef(value);
			alternativeDef.Definition = definition;
			definition.AlternativeDefs.Add(alternativeDef);
			alternativeDef.AttributeDef = attributeDef;
			attributeDef.AlternativeDefs.Add(alternativeDef);
			_NHSession.Save(definition);

			return alternativeDef;
		}

		public void DeleteAlternativeDef(IAlternativeDef ifaceAlternativeDef)
		{
			var alternativeDef = ifaceAlternativeDef as AlternativeDef;
			if (alternativeDef == null) return;
			// The alternative leaves the attribute's collection first, so the attribute stops
			// listing it. Deleting its definition then removes the definition's events as well.
			alternativeDef.AttributeDef.AlternativeDefs.Remove(alternativeDef);
			DeleteDefinition(alternativeDef.Definition);
		}

		#endregion

		#region AttributeDef

		public IAttributeDef CreateAttributeDef(String name, String label, IVersionReference versionReference)
		{
			// An attribute is a Definition holding the name and version, plus an AttributeDef
			// holding the label. Only the Definition is passed to Save.
			var definition = new Definition(name, versionReference as VersionReference);
			var attributeDef = new AttributeDef(label);
			attributeDef.Definition = definition;
			definition.AttributeDefs.Add(attributeDef);
			_NHSession.Save(definition);

			return attributeDef;
		}

		public IAttributeDef CloneAttributeDef(IAttributeDef source)
		{
			// The clone takes the metadata version reference, not the source's, and its name and
			// label go through the CloneOf_0 format.
			VersionReference newDefVersion = GetMetadataVersionReference() as VersionReference;

			string newDefName = String.Format(Strings.CloneOf_0, source.Definition.Name);
			string newDefLabel = String.Format(Strings.CloneOf_0, source.Label);
			var attributeDef = (AttributeDef)CreateAttributeDef(newDefName, newDefLabel, newDefVersion);
			attributeDef.Definition.CopyFrom(source.Definition as Definition);

			// These scalar settings are copied one by one after CopyFrom has copied the
			// definition-level values.
			attributeDef.DataType = source.DataType;
			attributeDef.FreeValueAllowed = source.FreeValueAllowed;
			attributeDef.Length = source.Length;
			attributeDef.MultipleAllowed = source.MultipleAllowed;
			attributeDef.NotNull = source.NotNull;
			attributeDef.Unit = source.Unit;

			// Each source alternative is re-created under the clone with its own new Definition,
			// so the clone and the source share no alternative rows.
			var alternativeDefs = source.AlternativeDefs.Select(aDef => aDef as AlternativeDef);

			foreach (var alternativeDef in alternativeDefs)
			{
				string altDefName = String.Format(Strings.CloneOf_0, alternativeDef.Definition.Name);
				var altDef = (AlternativeDef)CreateAlternativeDef(attributeDef, altDefName, alternativeDef.Value, newDefVersion);
				altDef.Definition.CopyFrom(alternativeDef.Definition);
				altDef.Value = alternativeDef.Value;
				altDef.AttributeDef = attributeDef;
			}

			return attributeDef;
		}


		public void DeleteAttributeDef(IAttributeDef ifaceAttributeDef)
		{
			var attributeDef = ifaceAttributeDef as AttributeDef;
			if (attributeDef == null) return;
			// An attribute that members still use is refused with an exception before anything is
			// removed.
			if (attributeDef.AttributeMembers.Count > 0) throw new InvalidOperationException("Cannot delete AttributeDef because it's still in use");
			DeleteDefinition(attributeDef.Definition);
			foreach (var altDef in attributeDef.AlternativeDefs)
			{
				DeleteDefinition(altDef.Definition);
			}
		}

		#endregion

		#region IInfoGroupDef

		public IInfoGroupDef CreateInfoGroupDef(string name, IVersionReference versionReference)
		{
			try
			{
				var definition = new Definition(name, versionReference as VersionReference);
				var infoGroup = new InfoGroupDef();
				infoGroup.Definition = definition;
				definition.InfoGroupDefs.Add(infoGroup);

				// The new group is ordered one past the current highest, so existing orders up to
				// 4 give 5. The int result is then narrowed to short.
				int maxOrder = _NHSession.CreateQuery("SELECT MAX(InfoGroupOrder)+1 FROM InfoGroupDef").UniqueResult<int>();
				infoGroup.InfoGroupOrder = (short)maxOrder;

				return infoGroup;
			}
			catch (Exception e)
			{
				// The error is written to the debug log and rethrown unchanged, so callers still
				// see the original exception.
				Kernel32.DebugLog(e.ToString());
				throw;
			}
		}

		public void DeleteInfoGroupDef(IInfoGroupDef infoGroupDef)
		{
			if (infoGroupDef == null) return;
			// A group is refused while any class still belongs to it.
			if (infoGroupDef.ClassDefs.Count > 0) throw new InvalidOperationException("Cannot delete InfoGroupDef because it's still in use");
			DeleteDefinition(infoGroupDef.Definition as Definition);
		}
		#endregion

		#region ClassDef

		public IClassDef CreateClassDef(String name, String code, IInfoGroupDef ifaceInfoGroupDef, IVersionReference ifaceVersionReference)
		{
			// A class is three linked rows: a Definition (name and version) owns an ObjectDef
			// (code), which owns the ClassDef. The class is also added to its info group.
			var infoGroup = (InfoGroupDef)ifaceInfoGroupDef;
			var versionReference = (VersionReference)ifaceVersionReference;
			var definition = new Definition(name, versionReference);
			var objectDef = new ObjectDef(code);
			objectDef.Definition = definition;
			definition.ObjectDefs.Add(objectDef);
			var classDef = new ClassDef();
			classDef.ObjectDef = objectDef;
			objectDef.ClassDefs.Add(classDef);

			// The class order is one past the highest existing ClassOrder, the same scheme that
			// info groups use.
			int maxOrder = _NHSession.CreateQuery("SELECT MAX(ClassOrder)+1 FROM ClassDef").UniqueResult<int>();
			classDef.ClassOrder = (short)maxOrder;

			classDef.InfoGroupDef = infoGroup;
			infoGroup.ClassDefs.Add(classDef);
			// The Definition and the ObjectDef are saved; the ClassDef itself is not passed to
			// Save.
			_NHSession.Save(definition);
			_NHSession.Save(objectDef);

			return classDef;
		}

		public IClassDef CloneClassDef(IClassDef source)
		{
			VersionReference newDefVersion = GetMetadataVersionReference() as VersionReference;

			string newDefName = String.Format(Strings.CloneOf_0, source.Name);
			// The clone keeps the source's code and info group and takes the metadata version
			// reference. CreateClassDef gives it the next class order.
			var classDef = (ClassDef)CreateClassDef(newDefName, source.ObjectDef.Code, source.InfoGroupDef, newDefVersion);
			// ObjectDef values are copied onto the new ObjectDef. The source's subclasses,
			// relation rules and symbols are not cloned here.
			classDef.ObjectDef.CopyFrom(source.ObjectDef as ObjectDef);
			classDef.CanAddSubclass = source.CanAddSubclass;

			classDef.IsUserEditable = source.IsUserEditable;
			classDef.SpecialRegIsActive = source.SpecialRegIsActive;
			// A designator is re-created as its own Definition rather than shared, copying its
			// description, tooltip and help.
			if (source.SubClassDesignator != null)
			{
				string designatorName = String.Format(Strings.CloneOf_0, source.SubClassDesignator.Name);
				var designator = (Definition)CreateSubclassDesignator(classDef, designatorName, newDefVersion);
				designator.Description = source.SubClassDesignator.Description;
				designator.ToolTip = source.SubClassDesignator.ToolTip;
				designator.Help = source.SubClassDesignator.Help;
			}

			return classDef;
		}

		public void DeleteClassDef(IClassDef ifaceClassDef)
		{
			var classDef = ifaceClassDef as ClassDef;
			if (classDef == null) return;

			// Every child collection is copied with ToArray before the loop, because the delete
			// helpers remove items from the same collection being walked.
			var subClassDefs = classDef.SubClassDefs.ToArray();
			foreach (var subClassDef in subClassDefs)
			{
				DeleteSubClassDef(subClassDef);
			}

			// Rules where this class is parent and rules where it is child are both removed, so no
			// rule is left pointing at the deleted class.
			var relationRulesByParent = classDef.RelationRulesByParent.ToArray();
			foreach (var relationRule in relationRulesByParent)
			{
				DeleteRelationRule(relationRule);
			}

			var relationRulesByChild = classDef.RelationRulesByChild.ToArray();
			foreach (var relationRule in relationRulesByChild)
			{
				DeleteRelationRule(relationRule);
			}

			var symbolDefs = classDef.SymbolDefs.ToArray();
			foreach (var symbolDef in symbolDefs)
			{
				DeleteSymbolDef(symbolDef);
			}

			// The class leaves its info group before its designator and ObjectDef are deleted.
			classDef.InfoGroupDef.ClassDefs.Remove(classDef);

			// The designator is deleted only when set, because DeleteSubclassDesignator passes it
			// straight to DeleteDefinition, which casts it and reads it.
			if (classDef.SubClassDesignator != null)
				DeleteSubclassDesignator(classDef);
			// The ObjectDef delete ends in DeleteDefinition, which removes the class's events
			// along with its Definition.
			DeleteObjectDef(classDef.ObjectDef);
		}
		#endregion

		#region SubClassDef

		public ISubClassDef CreateSubClassDef(String name, String code, IClassDef ifaceClassDef, IVersionReference versionReference)
		{
			var classDef = (ClassDef)ifaceClassDef;
			// A subclass has the same Definition/ObjectDef shape as a class, but it attaches to
			// its parent class instead of to an info group and gets no order.
			var definition = new Definition(name, versionReference as VersionReference);
			var objectDef = new ObjectDef(code);
			objectDef.Definition = definition;
			definition.ObjectDefs.Add(objectDef);

			var subClassDef = new SubClassDef();
			subClassDef.ObjectDef = objectDef;
			objectDef.SubClassDefs.Add(subClassDef);
			subClassDef.Class = classDef;
			classDef.SubClassDefs.Add(subClassDef);

			_NHSession.Save(definition);
			_NHSession.Save(objectDef);

			return subClassDef;
		}

		public ISubClassDef CloneSubClassDef(ISubClassDef source)
		{
			string newDefName = String.Format(Strings.CloneOf_0, source.Name);
			// The clone goes under the same parent class with the same code and the metadata
			// version reference.
			var subClassDef = CreateSubClassDef(newDefName, source.ObjectDef.Code, source.Class, GetMetadataVersionReference()) as SubClassDef;

			//Copy ObjectDef values
			if (subClassDef != null)
				subClassDef.CopyFrom(source as SubClassDef);

			return subClassDef;
		}

		public void DeleteSubClassDef(ISubClassDef ifaceSubClassDef)
		{
			var subClass = (SubClassDef)ifaceSubClassDef;
			if (subClass == null) return;
			// The subclass is unhooked from its parent class before its ObjectDef and Definition
			// are deleted.
			subClass.Class.SubClassDefs.Remove(subClass);
			DeleteObjectDef(subClass.ObjectDef);
		}
		#endregion

		#region Generic delete terminals

		private void DeleteDefinition(IDefinition ifaceDefinition)
		{
			// Terminal step of the delete methods. It drains the definition's event links, deletes
			// each link row, then deletes the definition itself.
			var definition = (Definition)ifaceDefinition;
			var definitionEventIdsToDelete = new HashSet<int>();
			// Index 0 is taken and removed on each pass until the list is empty, so the list is
			// never changed while being enumerated.
			while (definition.DefinitionEventRels.Count > 0)
			{
				// The variable versionReference holds the DefinitionEventRel taken from the front
				// of the list.
				var versionReference = definition.DefinitionEventRels[0];
				definition.DefinitionEventRels.RemoveAt(0);

				// The id set keeps an event already deleted in this call from being handled again
				// when it appears in a later link of the same definition.
				if (!definitionEventIdsToDelete.Contains(versionReference.EventId))
				{
					// An event shared with other definitions only loses this link. For example,
					// event 7 linked here and to one other definition survives with one link,
					// while event 8 linked only here is deleted.
					if (versionReference.Event.DefinitionEventRels.Count > 1)
						versionReference.Event.DefinitionEventRels.Remove(versionReference);
					else
					{
						_NHSession.Delete(versionReference.Event);
						definitionEventIdsToDelete.Add(versionReference.EventId);
					}
				}

				_NHSession.Delete(versionReference);
			}
			_NHSession.Delete(definition);
		}

		#endregion

		#region SubclassDesignator

		public IDefinition CreateSubclassDesignator(IClassDef classDef, string name, IVersionReference versionReference)
		{
			// A designator is a bare Definition. It is saved first, then set on the class, with
			// the class added back to its ClassDefs.
			var subclassDesignator = new Definition(name, versionReference as VersionReference);
			_NHSession.Save(subclassDesignator);

			classDef.SubClassDesignator = subclassDesignator;
			subclassDesignator.ClassDefs.Add(classDef as ClassDef);
			return subclassDesignator;
		}

		public void DeleteSubclassDesignator(IClassDef classDef)
		{
			if (classDef == null) return;
			// The designator's Definition and events are deleted before the class's reference to
			// it is cleared.
			DeleteDefinition(classDef.SubClassDesignator as Definition);
			classDef.SubClassDesignator = null;
		}

		#endregion

		#region ObjectDef

		private void DeleteObjectDef(ObjectDef objectDef)
		{
			if (objectDef == null) return;

			// Attribute links are disconnected over a ToArray snapshot. The AttributeDefs
			// themselves are not deleted, only their connection to this object.
			foreach (AttributeDef attributeDef in objectDef.GetConnectedAttributeDefs().ToArray())
			{
				objectDef.DisconnectAttributeDef(attributeDef);
			}

			DeleteDefinition(objectDef.Definition);
		}

		#endregion

		#region IRelationTypeDef

		public IRelationTypeDef CreateRelationTypeDef(string name, string label, IVersionReference versionReference)
		{
			var definition = new Definition(name, versionReference as VersionReference);
			var relationType = new RelationTypeDef(label);
			relationType.Definition = definition;
			definition.RelationTypeDefs.Add(relationType);
			_NHSession.Save(definition);

			return relationType;
		}

		public void DeleteRelationTypeDef(IRelationTypeDef ifaceRelationTypeDef)
		{
			var relationTypeDef = (RelationTypeDef)ifaceRelationTypeDef;
			if (relationTypeDef == null) return;

			// Relation defs are deleted before the type's definition. One still used by rules
			// throws, and relation defs already deleted earlier in the loop stay deleted in the
			// session.
			var relationDefs = relationTypeDef.RelationDefs.ToArray();
			foreach (var relationDef in relationDefs)
			{
				DeleteRelationDef(relationDef);
			}

			DeleteDefinition(relationTypeDef.Definition);
		}
		#endregion

		#region IRelationDef

		public IRelationDef CreateRelationDef(
				IRelationTypeDef ifaceRelationTypeDef,
				string name,
				string parentText,
				string childText,
				IVersionReference versionReference)
		{
			var relationTypeDef = (RelationTypeDef)ifaceRelationTypeDef;
			// The relation def is added to its type's collection, and the type is set on it, so
			// both sides agree.
			var definition = new Definition(name, versionReference as VersionReference);
			var relationDef = new RelationDef(parentText, childText);
			relationDef.Definition = definition;
			definition.RelationDefs.Add(relationDef);
			relationDef.RelationTypeDef = relationTypeDef;
			relationTypeDef.RelationDefs.Add(relationDef);
			_NHSession.Save(definition);

			return relationDef;
		}

		public void DeleteRelationDef(IRelationDef ifaceRelationDef)
		{
			var relationDef = (RelationDef)ifaceRelationDef;
			if (relationDef == null) return;
			// A relation def is refused while any relation rule still uses it.
			if (relationDef.RelationRules.Count > 0) throw new InvalidOperationException("Cannot delete RelationDef because it's still in use");
			relationDef.RelationTypeDef.RelationDefs.Remove(relationDef);
			DeleteDefinition(relationDef.Definition);
		}
		#endregion

		#region RelationRule

		public IRelationRule CreateRelationRule(IRelationDef ifaceRelationDef, IClassDef parent, IClassDef child)
		{
			// A rule has no Definition of its own. Its MetaId is the relation def's MetaId, and
			// ParentId and ChildId are copied from the two classes. The rule is not passed to Save
			// here.
			var relationRule = new RelationRule(parent as ClassDef, child as ClassDef);
			var relationDef = (RelationDef)ifaceRelationDef;
			relationRule.MetaId = relationDef.MetaId;
			relationRule.ParentId = parent.MetaId;
			relationRule.ChildId = child.MetaId;

			relationRule.RelationDef = relationDef;
			relationDef.RelationRules.Add(relationRule);

			// The rule is added to the child's by-child list and the parent's by-parent list,
			// which DeleteClassDef walks when a class is deleted.
			relationRule.Child.RelationRulesByChild.Add(relationRule);
			relationRule.Parent.RelationRulesByParent.Add(relationRule);

			return relationRule;
		}

		public void DeleteRelationRule(IRelationRule ifaceRelationRule)
		{
			RelationRule relationRule = ifaceRelationRule as RelationRule;
			if (relationRule == null) return;

			// The rule is unhooked from child, parent and relation def before the session delete.
			// No Definition or event link is involved.
			relationRule.Child.RelationRulesByChild.Remove(relationRule);
			relationRule.Parent.RelationRulesByParent.Remove(relationRule);
			relationRule.RelationDef.RelationRules.Remove(relationRule);
			_NHSession.Delete(relationRule);
		}

		#endregion

		#region GeoObjectDef

		public IGeoObjectDef CreateGeoObjectDef(string name, string code, GeoObjectType geoType, IVersionReference versionReference)
		{
			var definition = new Definition(name, versionReference as VersionReference);
			// The geo type is stored as its enum member name through ToString.
			var geoObjectDef = new GeoObjectDef(code, geoType.ToString());
			geoObjectDef.Definition = definition;
			definition.GeoObjectDefs.Add(geoObjectDef);
			_NHSession.Save(definition);

			return geoObjectDef;
		}

		public void DeleteGeoObjectDef(IGeoObjectDef geoObjectDef)
		{
			if (geoObjectDef == null) return;
			// Only the Definition and its events are deleted. Symbols or object connections that
			// use this geo def are not touched here.
			DeleteDefinition(geoObjectDef.Definition);
		}

		#endregion

		#region GeoObjectDef and ObjectDef connection

		public void ConnectGeoObjectDef(IObjectDef ifaceObjectDef, IGeoObjectDef ifaceGeoObjectDef)
		{
			var objectDef = (ObjectDef)ifaceObjectDef;
			var geoObjectDef = (GeoObjectDef)ifaceGeoObjectDef;
			// A geo def that is already connected is refused. The object def must have exactly one
			// ClassDef, because the default symbol is created for that class.
			if (objectDef.GeoObjectDefs.Contains(geoObjectDef)) throw new InvalidOperationException("Cannot connect GeoObjectDef which is already connected");
			if (objectDef.ClassDefs.Count != 1) throw new InvalidOperationException("Cannot connect GeoObjectDef to an ObjectDef without ClassDef");
			objectDef.GeoObjectDefs.Add(geoObjectDef);
			// Each connection adds one default symbol for the class and geo def pair.
			CreateDefaultSymbolDef(objectDef.ClassDefs.First(), geoObjectDef);
		}

		public void DisconnectGeoObjectDef(IObjectDef ifaceObjectDef, IGeoObjectDef ifaceGeoObjectDef)
		{
			var objectDef = (ObjectDef)ifaceObjectDef;
			var geoObjectDef = (GeoObjectDef)ifaceGeoObjectDef;
			if (!objectDef.GeoObjectDefs.Contains(geoObjectDef)) throw new InvalidOperationException("Cannot disconnect GeoObjectDef which is not connected");
			if (objectDef.ClassDefs.Count != 1) throw new InvalidOperationException("Cannot disconnect GeoObjectDef to an ObjectDef without ClassDef");
			objectDef.GeoObjectDefs.Remove(geoObjectDef);

			// Every symbol of the single class that points at this geo def is removed. The list is
			// built first because DeleteSymbolDef removes items from that class's SymbolDefs.
			var symbols = objectDef.ClassDefs.First().SymbolDefs.Where(s => s.GeoDef == geoObjectDef).ToList();
			foreach (var symbol in symbols)
			{
				DeleteSymbolDef(symbol);
			}
		}
		#endregion

		#region SymbolDef
		public static ISymbolDef CreateSymbolDefInternal(int color, double symbolSize, short symbolIndex)
		{
			// These static factories build a SymbolDef without touching the session.
			return new SymbolDef(color, symbolSize, symbolIndex);
		}

		public static ISymbolDef CreateSymbolDefInternal(int color, double symbolSize, short symbolIndex, string symbolType)
		{
			return new SymbolDef(color, symbolSize, symbolIndex) { Type = symbolType };
		}

		public static ISymbolDef CreateSymbolDefInternal(int color, double symbolSize, string font, short symbolIndex)
		{
			// The font overload is told apart from the symbolType overload by parameter order. It
			// also fixes Type to the character-marker type name.
			return new SymbolDef(color, symbolSize, symbolIndex) { Font = font, Type = SymbolDef.TypeName_CharacterMarkerSymbol };
		}

		public ISymbolDef CreateSymbolDef(IClassDef ifaceClassDef, IGeoObjectDef ifaceGeoObjectDef, String name, IVersionReference versionReference)
		{
			var classDef = (ClassDef)ifaceClassDef;
			var geoObjectDef = (GeoObjectDef)ifaceGeoObjectDef;
			// Each named symbol gets its own new Definition. It is added to the geo def's and the
			// class's SymbolDefs after that Definition is saved.
			var definition = new Definition(name, versionReference as VersionReference);
			var symbolDef = new SymbolDef(geoObjectDef);
			symbolDef.Definition = definition;
			definition.SymbolDefs.Add(symbolDef);
			symbolDef.Class = classDef;
			symbolDef.GeoDef = geoObjectDef;
			_NHSession.Save(definition);

			geoObjectDef.SymbolDefs.Add(symbolDef);
			classDef.SymbolDefs.Add(symbolDef);

			return symbolDef;
		}

		public ISymbolDef CreateDefaultSymbolDef(IClassDef ifaceClassDef, IGeoObjectDef ifaceGeoObjectDef)
		{
			var classDef = (ClassDef)ifaceClassDef;
			var geoObjectDef = (GeoObjectDef)ifaceGeoObjectDef;

			// Instead of a new Definition, the shared system default Definition is loaded by its
			// system id. The symbol takes its color from the class's ObjectDef.
			var definition = _NHSession.Get<Definition>(_dbFacade.SysDefs.GetMetaId(SystemDefinitions.DefaultSymbolMetaId));
			var symbolDef = new SymbolDef(geoObjectDef);
			symbolDef.Definition = definition;
			definition.SymbolDefs.Add(symbolDef);
			symbolDef.Class = classDef;
			symbolDef.GeoDef = geoObjectDef;
			symbolDef.Color = classDef.ObjectDef.Color;
			_NHSession.Save(definition);

			geoObjectDef.SymbolDefs.Add(symbolDef);
			classDef.SymbolDefs.Add(symbolDef);

			return symbolDef;
		}

		/// <summary>
		/// Symbols made by CreateDefaultSymbolDef all share the one system default definition. That
		/// definition is never deleted here, even after its last symbol is gone. Other definitions
		/// are deleted once their last symbol is gone.
		/// </summary>
		public void DeleteSymbolDef(ISymbolDef ifaceSymbolDef)
		{
			var symbolDef = (SymbolDef)ifaceSymbolDef;
			if (symbolDef == null) return;
			// The symbol is detached from its geo def, class and Definition before the emptiness
			// check, so the check sees the collection without it.
			symbolDef.GeoDef.SymbolDefs.Remove(symbolDef);
			symbolDef.Class.SymbolDefs.Remove(symbolDef);
			symbolDef.GeoDef = null;
			symbolDef.Class = null;
			symbolDef.Definition.SymbolDefs.Remove(symbolDef);
			// The comparison is by reference. Within one session, Get returns the instance that
			// session already tracks.
			if (!symbolDef.Definition.SymbolDefs.Any()
				&& symbolDef.Definition != _NHSession.Get<Definition>(_dbFacade.SysDefs.GetMetaId(SystemDefinitions.DefaultSymbolMetaId)))
				DeleteDefinition(symbolDef.Definition);
		}
		#endregion

		#region VersionReference
		public IVersionReference GetMetadataVersionReference()
		{
			// The metadata version reference is read by its configured system id.
			var vref = _NHSession.Get<VersionReference>(_dbFacade.SysDefs.GetMetaId(SystemDefinitions.MetadataVersionReferenceId)) as IVersionReference;
			if (vref == null)
			{
				// If no metadata VersionReference is set then we will return the latest VersionReference to show something at least.
				var lastId = _NHSession.CreateQuery("SELECT MAX(VersionReferenceId) FROM VersionReference").UniqueResult<int>();
				// With ids 1, 2 and 5 present, lastId is 5, and that row is returned.
				vref = _NHSession.Get<VersionReference>(lastId);
			}
			return vref;
		}

		public IVersionReference CreateVersionReference(string name)
		{
			var versionReference = new VersionReference(name);
			// The new version reference is saved at once and returned for use in later create
			// calls.
			_NHSession.Save(versionReference);
			return versionReference;
		}

		public void DeleteVersionReference(IVersionReference versionReference)
		{
			if (versionReference == null) return;
			// Only the version reference row is deleted; definitions that point at it are not
			// touched here.
			_NHSession.Delete(versionReference);
		}
		#endregion
	}
}
