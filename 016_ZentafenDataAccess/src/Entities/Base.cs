/*
 * Abstract base for persisted entities: it holds the dirty state that decides whether and how an
 * entity is written, and declares the key, ordering, hydration and command-building members that
 * subclasses supply. New entities start as New. SetDirtyDeleted and
 * SetDirtyStateDontSaveNewObjects turn never-saved entities into DontSave, so they are not
 * written. ExtractBaseObjects walks public properties by reflection to gather a graph of related
 * entities, and NeedSaving can use that walk to ask whether anything reachable needs writing.
 * ReceivedKey lets subscribers learn a key generated on insert.
 */
#nullable disable
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    public abstract class Base
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DirtyState _dirtyState;

        /// <summary>
        /// Subclasses store the generated key in the setter and raise ReceivedKey from it.
        /// </summary>
        internal abstract object PrimaryKey { get; set; }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract int SaveOrderNo { get; }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract int DeleteOrderNo { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection);
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection);

        internal abstract void Hydrate();

        public abstract bool HavePrimaryKey { get; }

        public abstract void UpdateBaseObject(Base baseObj);

        protected Base()
        {
            // Every entity starts as New, so an object built in code is treated as an insert until
            // its state is changed.
            _dirtyState = DirtyState.New;
        }

        public DirtyState DirtyState { get => _dirtyState; protected set => _dirtyState = value; }

        public virtual void SetDirtyChanged(DirtyState dirtyState = DirtyState.Changed)
        {
            if (dirtyState == DirtyState.Changed)
            {
                // Dirty state changed will never set state back from deleted or dontSave to changed,
                // and a New entity stays New so it is still inserted
                if (_dirtyState is DirtyState.Unchanged) _dirtyState = dirtyState;
            }
            else
            {
                // Only Deleted is honoured in this branch, and it is refused when the state is
                // DontSave. Other requested values, such as Unchanged or New, are ignored.
                if (dirtyState == DirtyState.Deleted && _dirtyState != DirtyState.DontSave) _dirtyState = dirtyState;
            }
        }

        public virtual void SetDirtyDeleted()
        {
            // A New entity never reached the database, so deleting it only stops the insert. Any
            // other state is marked for a DELETE.
            _dirtyState = _dirtyState == DirtyState.New ? DirtyState.DontSave : DirtyState.Deleted;
        }

        public void SetDirtyStateDontSaveNewObjects()
        {
            // Use this function when object is shared with several users and should not be saved to the database
            if (_dirtyState == DirtyState.New) _dirtyState = DirtyState.DontSave;
        }
        
        public bool NeedSaving(bool includeBaseObjects = false)
        {
            if (includeBaseObjects)
            {
                // The root is collected whatever its state. Reachable entities are collected
                // unless they are Unchanged or TemplateObject. The result is true if any collected
                // entity, including the root, reports New, Changed or Deleted.
                var baseEntities = ExtractBaseObjects(true);
                if (baseEntities.Any(bObj => bObj.NeedSaving(false))) return true;
            }

            // Any other state, such as Unchanged, DontSave or TemplateObject, returns false.
            return  _dirtyState is DirtyState.New or DirtyState.Changed or DirtyState.Deleted;
        }

        public void SignalReceivedKey(int key, Base baseEntity)
        {
            // With no subscribers the call does nothing. This public overload takes an int key,
            // while the internal one below accepts a key of any type.
            ReceivedKey?.Invoke(new(key, baseEntity));
        }

        internal void SignalReceivedKey(object key, Base baseEntity)
        {
            ReceivedKey?.Invoke(new(key, baseEntity));
        }

        internal event ReceivedKeyEventHandler ReceivedKey;

        public List<Base> ExtractBaseObjects(bool ignoreThisBaseObjectState = false)
        {
            // With ignoreThisBaseObjectState set, an Unchanged root is still collected, so its
            // changed children are still reached.
            List<Base> baseObjects = [];
            ExtractBaseObjects(ref baseObjects, this, ignoreThisBaseObjectState);
            return baseObjects;
        }

        public void ExtractBaseObjects(ref List<Base> baseObjects)
        {
            ExtractBaseObjects(ref baseObjects, this);
        }

        public static void ExtractBaseObjects(ref List<Base> baseObjects, Base inObject, bool ignoreInObjectState = false)
        {
            if (ignoreInObjectState == false)
            {
                // A null, Unchanged or TemplateObject object ends this branch, so children
                // reachable only through it are not visited.
                if (inObject == null || inObject.DirtyState == DirtyState.Unchanged || inObject.DirtyState == DirtyState.TemplateObject) return;
            }

            // The reference check ends recursion on cyclic references and keeps each object in the
            // list only once.
            if (baseObjects.Any(baseObj => ReferenceEquals(inObject, baseObj))) return;
            baseObjects.Add(inObject);

            // Reading every public property runs the getters, including the lazy Attribute getters
            // of attribute values, which may trigger cache lookups.
            var baseObjprops = inObject.GetType().GetProperties();
            var isEvent = inObject is IEvent;
            foreach (var prop in baseObjprops)
            {
                // Only properties whose declared type derives directly from Base match this test.
                // A type two levels below Base is not followed.
                if (prop.PropertyType.BaseType == typeof(Base))
                {
                    if(prop.GetValue(inObject) is Base obj)
                    {
                        ExtractBaseObjects(ref baseObjects, obj);
                    }
                }
                else if (typeof(IEnumerable<Base>).IsAssignableFrom(prop.PropertyType))
                {
                    // ObjectEventRels collections are followed only on IEvent objects. On any
                    // other type, a property with that name is skipped.
                    if (isEvent || prop.Name != nameof(IEvent.ObjectEventRels))
                    {
                        if(prop.GetValue(inObject) is IEnumerable<Base> subBaseEntities)
                        {
                            foreach (var subBaseEntity in subBaseEntities)
                            {
                                // Attributes in collections are collected regardless of state.
                                // Other items inherit the caller's flag, while the single-object
                                // branch above always passes false.
                                if (subBaseEntity is Attribute)
                                {
                                    ExtractBaseObjects(ref baseObjects, subBaseEntity, true);
                                }
                                else
                                {
                                    ExtractBaseObjects(ref baseObjects, subBaseEntity, ignoreInObjectState);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
}
