/*
 * Holds one object definition from the "ObjectDef" table, keyed by MetaId, along with the graph of
 * related entities around it. Scalar setters mark the entity Changed. Definition, ClassDef,
 * SubClassDef, GeoObjectRules and AttributeMembers are loaded lazily from the shared DbCache on
 * first read and then kept. ConnectAttributeDef, DisconnectAttributeDef and CopyFrom edit both
 * sides of the AttributeMember and AlternativeMember links in memory and report each touched
 * entity to the DbaFacade through EntityObjectUpdated. The Base overrides supply the key, the save
 * and delete order numbers and the Npgsql insert, update and delete commands.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;



namespace Zentafen.DataAccess.Entities
{
  // ObjectDef instances are not immutable. They are cached and the objects in the cache can be reassigned to another
  // Class, SubClass, Definintion and be altered in other ways. The only limitation is that a collection, i.e. 
  // AttributeMembers and GeoObjectRules can't be overridden or the AttributeDef.
  public class ObjectDef : Base, IObjectDef
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _metaId;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _code;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _publicId;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _color;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _canAddAttribute;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _isVisible;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Definition _definition;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ClassDef _classDef;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SubClassDef _subClassDef;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<GeoObjectRule> _geoObjectRules;
    /// <summary>
    /// Null until AttributeMembers is first read; after that the same list instance is kept and
    /// edited in place by ConnectAttributeDef, DisconnectAttributeDef and CopyFrom.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<AttributeMember> _attributeMembers;

    // Normally, properties is not allowed to be null but in the constructor is OK, as we don't want the developer 
    // to have to remember to release the database context int the constructor. DataAccess should release it in 
    // the property.
    public ObjectDef(DbaFacade dbFacade)
    {
      DbCache = dbFacade.GetDbCache();
    }

    // Normally, properties is not allowed to be null but in the constructor is OK, as we don't want the developer 
    // to have to remember to release the database context int the constructor. DataAccess should release it in 
    // the property.
    public ObjectDef(DbaFacade dbFacade, string code)
    {
      DbCache = dbFacade.GetDbCache();
      Code = code;
    }

    /// <summary>
    /// Taken from the facade in each constructor; every lazy getter and every new member entity
    /// below goes through it.
    /// </summary>
    private DbCache DbCache { get; }

    public int MetaId
    {
      get => _metaId;
      set
      {
        // A change marks the entity Changed only while _dirtyState is still the enum's zero value;
        // any other state is kept, and assigning an equal value changes nothing. The other scalar
        // setters below follow the same rule.
        if (_metaId != value && _dirtyState == 0)
        {
          _dirtyState = DirtyState.Changed;
        }

        _metaId = value;
      }
    }

    public string Code
    {
      get => _code;
      set
      {
        if (_code != value && _dirtyState == 0)
        {
          _dirtyState = DirtyState.Changed;
        }

        _code = value;
      }
    }

    public int PublicId
    {
      get => _publicId;

      set
      {
        if (_publicId != value && _dirtyState == 0)
        {
          _dirtyState = DirtyState.Changed;
        }

        _publicId = value;
      }
    }

    public int Color
    {
      get => _color;

      set
      {
        if (_color != value && _dirtyState == 0)
        {
          _dirtyState = DirtyState.Changed;
        }

        _color = value;
      }
    }

    public bool CanAddAttribute
    {
      get => _canAddAttribute;

      set
      {
        if (_canAddAttribute != value && _dirtyState == 0)
        {
          _dirtyState = DirtyState.Changed;
        }

        _canAddAttribute = value;
      }
    }

    public bool IsVisible
    {
      get => _isVisible;

      set
      {
        if (_isVisible != value && _dirtyState == 0)
        {
          _dirtyState = DirtyState.Changed;
        }

        _isVisible = value;
      }
    }

    public Definition Definition
    {
      // Loaded once by MetaId and then kept; if the cache returns null, the lookup is repeated on
      // every read. Changing MetaId later does not reload it.
      get => _definition ?? (_definition = DbCache.GetDefinition(MetaId));

      set
      {
        // Once the entity has a key and is not New, its Definition can't be swapped, since that
        // would change MetaId.
        if (MetaId > 0 && DirtyState != DirtyState.New)
        {
          throw new ApplicationException("Can't change MetaId on a saved ObjectDef");
        }

        _definition = value;
        // MetaId follows the new Definition or falls back to 0 for null; a Definition without a
        // key gives 0 here until it is inserted.
        MetaId = _definition?.MetaId ?? 0;
      }
    }


    public ClassDef ClassDef
    {
      // Unlike the Definition setter, this setter has no guard and touches neither MetaId nor the
      // dirty state.
      get => _classDef ?? (_classDef = DbCache.GetClassDef(MetaId));

      set => _classDef = value;
    }

    public SubClassDef SubClassDef
    {
      get => _subClassDef ?? (_subClassDef = DbCache.GetSubClassDef(MetaId));

      set => _subClassDef = value;
    }

    public List<GeoObjectRule> GeoObjectRules
    {
      // ToList copies the cache's rule values for this MetaId into a new list, so later additions
      // to the cache don't show up in it.
      get => _geoObjectRules ?? (_geoObjectRules = DbCache.ListGeoObjectRulesFromObjectDef(MetaId).Values.ToList());

      set => _geoObjectRules = value;
    }

    public List<AttributeMember> AttributeMembers
    {
      // Scans every AttributeMember in the cache and keeps those whose ObjectDefId equals MetaId,
      // so the result depends on MetaId at first read; reading it while MetaId is still 0 caches
      // the members with ObjectDefId 0.
      get => _attributeMembers ??
             (_attributeMembers = DbCache.ListAttributeMembers().Values.Where(a => a.ObjectDefId == MetaId).ToList());

      set => _attributeMembers = value;
    }

    internal virtual AttributeMember ConnectAttributeDef(AttributeDef attributeDef, bool addAlternatives = true)
    {
      AttributeMember attributeMember = new AttributeMember(DbCache.GetDbaFacade());
      // The next order is one past the highest existing AttributeOrder: orders 0, 1 and 4 give 5;
      // with no members it stays 0.
      short attributeOrderMax = 0;

      foreach (IAttributeMember am in AttributeMembers)
      {
        attributeOrderMax = Math.Max((short) (am.AttributeOrder + 1), attributeOrderMax);
      }

      attributeMember.AttributeOrder = attributeOrderMax;
      attributeMember.AttributeDef = attributeDef;
      // Both sides of the link are kept in step: the AttributeDef's list and this ObjectDef's list
      // each get the new member.
      attributeDef.AttributeMembers.Add(attributeMember);
      attributeMember.ObjectDef = this;
      AttributeMembers.Add(attributeMember);
      DbCache.GetDbaFacade().EntityObjectUpdated(attributeMember);

      // With addAlternatives false, the member is returned without any AlternativeMember;
      // otherwise it gets one per AlternativeDef.
      if (!addAlternatives)
      {
        return attributeMember;
      }

      foreach (AlternativeDef alternativeDef in attributeDef.AlternativeDefs)
      {
        // Each AlternativeDef of the attribute gets one new AlternativeMember, linked from both
        // the AlternativeDef and the new AttributeMember.
        AlternativeMember alternativeMember = new AlternativeMember(DbCache.GetDbaFacade());
        alternativeMember.AlternativeDef = alternativeDef;
        alternativeDef.AlternativeMembersByAlternativeDef.Add(alternativeMember);
        alternativeMember.AttributeMember = attributeMember;
        attributeMember.AlternativeMembers.Add(alternativeMember);
        DbCache.GetDbaFacade().EntityObjectUpdated(alternativeMember);
      }

      return attributeMember;
    }

    public virtual void DisconnectAttributeDef(AttributeDef attributeDef)
    {
      // If attributeDef isn't connected here, this is null and the loop below throws
      // NullReferenceException.
      AttributeMember attributeMember = GetAttributeMember(attributeDef);
      foreach (AlternativeMember alternativeMember in attributeMember.AlternativeMembers)
      {
        alternativeMember.AlternativeDef.AlternativeMembersByAlternativeDef.Remove(alternativeMember);
        // Children are marked Deleted and reported before the parent member, and each one is
        // unhooked from its AlternativeDef and from any Selection.
        alternativeMember._dirtyState = DirtyState.Deleted;
        DbCache.GetDbaFacade().EntityObjectUpdated(alternativeMember);
        if (alternativeMember.Selection != null)
        {
          alternativeMember.Selection.AlternativeMembersBySelection.Remove(alternativeMember);
          alternativeMember.Selection = null;
        }
      }

      // Cleared only after the loop, since removing from the list while enumerating it would
      // throw.
      attributeMember.AlternativeMembers.Clear();

      AttributeMembers.Remove(attributeMember);
      attributeDef.AttributeMembers.Remove(attributeMember);
      if (attributeMember.ControlAttributeDef != null)
      {
        attributeMember.ControlAttributeDef.ControlAttributeMembers.Remove(attributeMember);
        attributeMember.ControlAttributeDef = null;
      }

      // Set directly on the field rather than through a setter, so Deleted replaces whatever state
      // the member had.
      attributeMember._dirtyState = DirtyState.Deleted;
      DbCache.GetDbaFacade().EntityObjectUpdated(attributeMember);
    }

    public virtual AttributeMember GetAttributeMember(AttributeDef attributeDef)
    {
      // SingleOrDefault returns null when nothing matches and throws when two members share the
      // same AttributeDef.
      return AttributeMembers.SingleOrDefault(a => a.AttributeDef == attributeDef);
    }

    public virtual AlternativeMember GetAlternativeMember(AlternativeDef alternativeDef)
    {
      // Throws when the attribute isn't connected or when no single AlternativeMember matches.
      return GetAttributeMember(alternativeDef.AttributeDef).AlternativeMembers
        .Single(a => a.AlternativeDef == alternativeDef);
    }

    public virtual void CopyFrom(ObjectDef source)
    {
      // The content is copied into this ObjectDef's own Definition through its CopyFrom; the
      // source Definition object is not assigned here.
      Definition.CopyFrom(source.Definition);
      // Scalar copies go through the setters, so a differing value can mark this entity Changed;
      // MetaId is not copied.
      CanAddAttribute = source.CanAddAttribute;
      Code = source.Code;
      Color = source.Color;
      IsVisible = source.IsVisible;
      PublicId = source.PublicId;

      // Don't create the GeoObjectRules because it is used for replacing the AreaDef reference. This as
      // duplicating an Area to another newly created Area would cause the GeoObjectRules to change.

      foreach (AttributeMember sa in source.AttributeMembers)
      {
        AttributeMember attributeMember = new AttributeMember(DbCache.GetDbaFacade());
        // The order is recomputed on each pass over a list that grows, so copied members follow
        // the existing ones in source order: with existing orders 0 and 1, three copies get 2, 3
        // and 4.
        short attributeOrderMax = 0;

        foreach (IAttributeMember am in AttributeMembers)
        {
          attributeOrderMax = Math.Max((short) (am.AttributeOrder + 1), attributeOrderMax);
        }

        attributeMember.AttributeOrder = attributeOrderMax;
        // The AttributeDef, ControlAttributeDef and Selection objects are shared with the source;
        // only the member entities are new.
        attributeMember.AttributeDef = sa.AttributeDef;
        attributeMember.AttributeDef.AttributeMembers.Add(attributeMember);
        attributeMember.ObjectDef = this;
        AttributeMembers.Add(attributeMember);
        DbCache.GetDbaFacade().EntityObjectUpdated(attributeMember);
        if (sa.ControlAttributeDef != null)
        {
          attributeMember.ControlAttributeDef = sa.ControlAttributeDef;
          attributeMember.ControlAttributeDef.ControlAttributeMembers.Add(attributeMember);
        }

        foreach (AlternativeMember sam in sa.AlternativeMembers)
        {
          AlternativeMember alternativeMember = new AlternativeMember(DbCache.GetDbaFacade());
          alternativeMember.AlternativeDef = sam.AlternativeDef;
          alternativeMember.AlternativeDef.AlternativeMembersByAlternativeDef.Add(alternativeMember);
          alternativeMember.AttributeMember = attributeMember;
          attributeMember.AlternativeMembers.Add(alternativeMember);
          DbCache.GetDbaFacade().EntityObjectUpdated(alternativeMember);
          if (sam.Selection != null)
          {
            alternativeMember.Selection = sam.Selection;
            alternativeMember.Selection.AlternativeMembersBySelection.Add(alternativeMember);
          }
        }
      }
    }


    #region IObjectDef Members

    IDefinition IObjectDef.Definition => Definition;

    IClassDef IObjectDef.ClassDef => ClassDef;

    ISubClassDef IObjectDef.SubClassDef => SubClassDef;

    /// <summary>
    /// Each rule points at a GeoObjectDef; Distinct drops repeats when several rules point at the
    /// same one. A new list is built on every read.
    /// </summary>
    IList<IGeoObjectDef> IObjectDef.GeoObjectDefs => GeoObjectRules.Select(gor => (IGeoObjectDef)gor.GeoObjectDef).Distinct()
      .ToList();

    /// <summary>
    /// A fresh copy on each read; adding to it doesn't change AttributeMembers.
    /// </summary>
    IList<IAttributeMember> IObjectDef.AttributeMembers => AttributeMembers.Cast<IAttributeMember>().ToList();

    /// <summary>
    /// The as-cast turns an IAttributeDef of any other type into null before it reaches the class
    /// method.
    /// </summary>
    IAttributeMember IObjectDef.ConnectAttributeDef(IAttributeDef attributeDef, bool addAlternatives) =>
      ConnectAttributeDef(attributeDef as AttributeDef, addAlternatives);

    void IObjectDef.DisconnectAttributeDef(IAttributeDef attributeDef) =>
      DisconnectAttributeDef(attributeDef as AttributeDef);

    public virtual bool IsEqual(IObjectDef objectDef)
    {
      // To make sure we don't mess with persisting anything use the properties from this class.

      if (objectDef == null)
      {
        return false;
      }

      // Only the six scalar values are compared; Definition, ClassDef and the member lists are
      // ignored.
      if (MetaId != objectDef.MetaId)
      {
        return false;
      }

      if (CanAddAttribute != objectDef.CanAddAttribute)
      {
        return false;
      }

      if (Code != objectDef.Code)
      {
        return false;
      }

      if (Color != objectDef.Color)
      {
        return false;
      }

      if (IsVisible != objectDef.IsVisible)
      {
        return false;
      }

      if (PublicId != objectDef.PublicId)
      {
        return false;
      }

      return true;
    }

    public IEnumerable<IAttributeDef> GetConnectedAttributeDefs()
    {
      // Select is deferred over the list read now, so enumerating later reflects members connected
      // to or removed from that same list in the meantime.
      return AttributeMembers.Select(a => a.AttributeDef);
    }

    #endregion

    #region Common Member Functions

    internal override object PrimaryKey
    {
      get => MetaId;

      // The (int) cast below throws InvalidCastException when the key is not a boxed int.
      set
      {
        // This property has been overridden because DirtyState is changed to 'Updated' when MetaId is set.
        // This wouldn't be a problem, but if the object is already 'New', it would override that.

        MetaId = (int) value;
        SignalReceivedKey(MetaId, this);
      }
    }

    /// <summary>
    /// Fixed order numbers used in Base's save and delete sequence; ObjectEventRel uses 3 and 1.
    /// </summary>
    internal override int SaveOrderNo => 2;
    internal override int DeleteOrderNo => 2;

    internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
    {
      // The Definition gets its key when it is inserted, after it was linked here.
      if (MetaId == 0 && _definition != null) MetaId = _definition.MetaId;
      // VALUES has no column list, so the parameter order must match the column order of the
      // "ObjectDef" table.
      ReliableNpgsqlCommand dbCommand = connection.CreateDbCommand("INSERT INTO \"ObjectDef\" " +
                                                                   "VALUES(@p1, @p2, @p3, @p4, @p5, @p6);");
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, Code));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, PublicId));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, Color));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Boolean, CanAddAttribute));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Boolean, IsVisible));
      return dbCommand;
    }

    internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
    {
      // The parameter names must match those in the UpdateObjectDef resource text; MetaId is bound
      // last as @p6.
      ReliableNpgsqlCommand dbCommand = connection.CreateDbCommand(Properties.Resources.UpdateObjectDef);
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.String, Code));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, PublicId));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, Color));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Boolean, CanAddAttribute));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Boolean, IsVisible));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Int32, MetaId));
      return dbCommand;
    }

    internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
    {
      ReliableNpgsqlCommand dbCommand = connection.CreateDbCommand("DELETE FROM \"ObjectDef\" WHERE \"MetaId\" = @p1;");
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
      return dbCommand;
    }

    internal override void Hydrate()
    {
      // Eagerly loads only Definition and ClassDef; SubClassDef and the lists stay lazy, and
      // nothing loads while MetaId is 0.
      if (_definition == null && MetaId > 0)
      {
        _definition = DbCache.GetDefinition(MetaId);
      }

      if (_classDef == null && MetaId > 0)
      {
        _classDef = DbCache.GetClassDef(MetaId);
      }
    }

    public override void UpdateBaseObject(Base baseObj)
    {
      /* Not required */
    }

    /// <summary>
    /// A MetaId of 0 or below counts as having no key.
    /// </summary>
    public override bool HavePrimaryKey => MetaId > 0;
    #endregion // Common Member Functions
  }
}
