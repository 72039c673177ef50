/*
 * Turns selected properties of the AxMap stub into plain read/write storage, so a test can store a
 * value through the stub and read it back without writing its own delegates. Each method follows
 * the same path: it reads the stub's instance behavior, checks that neither the getter nor the
 * setter delegate for its property is assigned and that base-call mode is off, asks the behavior
 * for a starting value, and then points both delegates at one StubValueHolder. Because the getter
 * and setter share that holder, a value passed to the setter delegate is what the getter delegate
 * returns next. The methods touch separate delegates and can run in any order, but each must run
 * before a test assigns its own delegates for that property, or it changes nothing.
 */
namespace AxMapWinGIS.Fakes
{
    using Microsoft.QualityTools.Testing.Fakes.Stubs;
    using System.Drawing;
    
    
    /// <summary>Stub type of AxMapWinGIS.AxMap</summary>
    public partial class StubAxMap : AxMapWinGIS.AxMap, IStub<AxMapWinGIS.AxMap>, IStub, IStubObservable, IPartialStub
    {
        
        /// <summary>Attaches a backing field to stub property AxMap.ExtentPad</summary>
        public void AttachBackingFieldToExtentPad()
        {
            // The instance behavior is read before the guard, so it is fetched even when the guard
            // then skips the attachment; it is used only as the source of the starting value.
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // All three conditions must hold. If a test already set either delegate, or turned on
            // calling through to the base AxMap code, the existing setup is kept. For example,
            // with only ExtentPadGet assigned the check fails, and ExtentPadSetDouble stays null
            // instead of being paired with a new holder.
            if (this.ExtentPadGet == null && this.ExtentPadSetDouble == null && !this.___callBase)
            {
                // Left unassigned on purpose; TryGetValue assigns it through the out parameter,
                // and it is read only when that call returns true.
                double backingField;
                // When the behavior yields no value for this stub and type, the method returns
                // with both delegates still null, so the property stays unattached and a later
                // call can try again.
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    // A new holder is made on each successful call, seeded with whatever double
                    // the behavior returned.
                    var valueHolder = new StubValueHolder<double>(backingField);
                    // Getter and setter come from the same holder: after ExtentPadSetDouble is
                    // called with 2.5, ExtentPadGet returns 2.5 until the next set.
                    this.ExtentPadGet = valueHolder.GetGetter();
                    this.ExtentPadSetDouble = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.Extents</summary>
        public void AttachBackingFieldToExtents()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // A second call finds both delegates already assigned and leaves them alone, so a
            // value stored since the first call is not reset to the behavior's value.
            if (this.ExtentsGet == null && this.ExtentsSetExtents == null && !this.___callBase)
            {
                // Extents is a reference type, so the holder keeps the reference itself; changes
                // made to that object through one read are visible through the next read.
                global::MapWinGIS.Extents backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.Extents>(backingField);
                    // Both delegates are assigned together so the pair never points at two
                    // different holders.
                    this.ExtentsGet = valueHolder.GetGetter();
                    this.ExtentsSetExtents = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.Font</summary>
        public void AttachBackingFieldToFont()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Same guard as for the other properties; with ___callBase true the Font property is
            // left to the base implementation path and no holder is attached.
            if (this.FontGet == null && this.FontSetFont == null && !this.___callBase)
            {
                // Font is a reference type, so the stored value is the object reference the
                // behavior returns, not a copy of the font.
                global::System.Drawing.Font backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::System.Drawing.Font>(backingField);
                    // From here on, reads of Font through FontGet return the most recent value
                    // passed to FontSetFont.
                    this.FontGet = valueHolder.GetGetter();
                    this.FontSetFont = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ForeColor</summary>
        public void AttachBackingFieldToForeColor()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Each property has its own pair of delegates; attaching ForeColor does not touch the
            // Font delegates above, and the reverse also holds.
            if (this.ForeColorGet == null && this.ForeColorSetColor == null && !this.___callBase)
            {
                // Color is a struct, so the holder stores a copy of the value; a read returns a
                // copy too, and changing that copy does not alter the stored color.
                global::System.Drawing.Color backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::System.Drawing.Color>(backingField);
                    this.ForeColorGet = valueHolder.GetGetter();
                    this.ForeColorSetColor = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.GeoProjection</summary>
        public void AttachBackingFieldToGeoProjection()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The setter delegate's name joins the property name, "Set" and the parameter type
            // name, which is why this one is GeoProjectionSetGeoProjection.
            if (this.GeoProjectionGet == null && this.GeoProjectionSetGeoProjection == null && !this.___callBase)
            {
                // GeoProjection is stored by reference, the same way as Extents.
                global::MapWinGIS.GeoProjection backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.GeoProjection>(backingField);
                    this.GeoProjectionGet = valueHolder.GetGetter();
                    this.GeoProjectionSetGeoProjection = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.GlobalCallback</summary>
        public void AttachBackingFieldToGlobalCallback()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Any object, including null if that is what the setter receives, can be stored; no
            // type check is applied to the value.
            if (this.GlobalCallbackGet == null && this.GlobalCallbackSetObject == null && !this.___callBase)
            {
                // The holder is typed as object, so a value type passed to the setter is boxed
                // when stored.
                object backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<object>(backingField);
                    this.GlobalCallbackGet = valueHolder.GetGetter();
                    this.GlobalCallbackSetObject = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.GrabProjectionFromData</summary>
        public void AttachBackingFieldToGrabProjectionFromData()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Same three-part guard; the bool holder is seeded from the behavior instead of being
            // fixed at false.
            if (this.GrabProjectionFromDataGet == null && this.GrabProjectionFromDataSetBoolean == null && !this.___callBase)
            {
                // A bool starts as whatever TryGetValue writes; if that call returns false the
                // value is never used.
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.GrabProjectionFromDataGet = valueHolder.GetGetter();
                    this.GrabProjectionFromDataSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ImeModeBase</summary>
        public void AttachBackingFieldToImeModeBase()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // ImeModeBase carries a Windows Forms ImeMode rather than a MapWinGIS type, but the
            // attach logic is the same.
            if (this.ImeModeBaseGet == null && this.ImeModeBaseSetImeMode == null && !this.___callBase)
            {
                // Enum values are stored as given, with no check that they match a named member of
                // ImeMode.
                global::System.Windows.Forms.ImeMode backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::System.Windows.Forms.ImeMode>(backingField);
                    this.ImeModeBaseGet = valueHolder.GetGetter();
                    this.ImeModeBaseSetImeMode = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.InertiaOnPanning</summary>
        public void AttachBackingFieldToInertiaOnPanning()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // InertiaOnPanning holds a tkCustomState enum rather than a bool, so its setter
            // delegate ends in "SettkCustomState".
            if (this.InertiaOnPanningGet == null && this.InertiaOnPanningSettkCustomState == null && !this.___callBase)
            {
                global::MapWinGIS.tkCustomState backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkCustomState>(backingField);
                    this.InertiaOnPanningGet = valueHolder.GetGetter();
                    this.InertiaOnPanningSettkCustomState = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.IsLocked</summary>
        public void AttachBackingFieldToIsLocked()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // IsLocked is stored as a tkLockMode value, not a bool; the stored enum value is
            // returned unchanged.
            if (this.IsLockedGet == null && this.IsLockedSettkLockMode == null && !this.___callBase)
            {
                global::MapWinGIS.tkLockMode backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkLockMode>(backingField);
                    this.IsLockedGet = valueHolder.GetGetter();
                    this.IsLockedSettkLockMode = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.Key</summary>
        public void AttachBackingFieldToKey()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Key and Text each get their own string holder, so storing into one has no effect on
            // the other.
            if (this.KeyGet == null && this.KeySetString == null && !this.___callBase)
            {
                // Strings are immutable, so sharing the stored reference between reads cannot let
                // one reader change what another sees.
                string backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<string>(backingField);
                    this.KeyGet = valueHolder.GetGetter();
                    this.KeySetString = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.KnownExtents</summary>
        public void AttachBackingFieldToKnownExtents()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // KnownExtents is held as a plain enum value; storing it does not change what the
            // Extents delegates return, since each property keeps its own holder.
            if (this.KnownExtentsGet == null && this.KnownExtentsSettkKnownExtents == null && !this.___callBase)
            {
                global::MapWinGIS.tkKnownExtents backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkKnownExtents>(backingField);
                    this.KnownExtentsGet = valueHolder.GetGetter();
                    this.KnownExtentsSettkKnownExtents = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.Latitude</summary>
        public void AttachBackingFieldToLatitude()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Latitude and Longitude use float, whose framework name is Single, which is why the
            // setters end in "SetSingle".
            if (this.LatitudeGet == null && this.LatitudeSetSingle == null && !this.___callBase)
            {
                // No range is enforced: a value outside -90 to 90 passed to the setter is stored
                // and returned as is.
                float backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<float>(backingField);
                    this.LatitudeGet = valueHolder.GetGetter();
                    this.LatitudeSetSingle = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.Longitude</summary>
        public void AttachBackingFieldToLongitude()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            if (this.LongitudeGet == null && this.LongitudeSetSingle == null && !this.___callBase)
            {
                // Independent of the Latitude holder; e.g. storing 10.5f here and 45.0f there
                // leaves each getter returning its own value.
                float backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<float>(backingField);
                    this.LongitudeGet = valueHolder.GetGetter();
                    this.LongitudeSetSingle = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.MapCursor</summary>
        public void AttachBackingFieldToMapCursor()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // MapCursor stores a tkCursor enum; the stored value is returned as is, with no cursor
            // change made by this path.
            if (this.MapCursorGet == null && this.MapCursorSettkCursor == null && !this.___callBase)
            {
                global::MapWinGIS.tkCursor backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkCursor>(backingField);
                    this.MapCursorGet = valueHolder.GetGetter();
                    this.MapCursorSettkCursor = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.MapResizeBehavior</summary>
        public void AttachBackingFieldToMapResizeBehavior()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The resize behavior is kept as a tkResizeBehavior value in its own holder.
            if (this.MapResizeBehaviorGet == null && this.MapResizeBehaviorSettkResizeBehavior == null && !this.___callBase)
            {
                global::MapWinGIS.tkResizeBehavior backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkResizeBehavior>(backingField);
                    this.MapResizeBehaviorGet = valueHolder.GetGetter();
                    this.MapResizeBehaviorSettkResizeBehavior = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.MapUnits</summary>
        public void AttachBackingFieldToMapUnits()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // MapUnits and ScalebarUnits use different enum types and separate holders, so storing
            // one does not update the other.
            if (this.MapUnitsGet == null && this.MapUnitsSettkUnitsOfMeasure == null && !this.___callBase)
            {
                global::MapWinGIS.tkUnitsOfMeasure backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkUnitsOfMeasure>(backingField);
                    this.MapUnitsGet = valueHolder.GetGetter();
                    this.MapUnitsSettkUnitsOfMeasure = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.MaximumSize</summary>
        public void AttachBackingFieldToMaximumSize()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // MaximumSize and MinimumSize each get a separate holder; nothing here keeps the
            // maximum at or above the minimum.
            if (this.MaximumSizeGet == null && this.MaximumSizeSetSize == null && !this.___callBase)
            {
                // Size is a struct, so the stored size is copied in and out by value.
                global::System.Drawing.Size backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::System.Drawing.Size>(backingField);
                    this.MaximumSizeGet = valueHolder.GetGetter();
                    this.MaximumSizeSetSize = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.MinimumSize</summary>
        public void AttachBackingFieldToMinimumSize()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // A Size of width 300 and height 200 passed to the setter is returned unchanged, even
            // if it exceeds the stored maximum.
            if (this.MinimumSizeGet == null && this.MinimumSizeSetSize == null && !this.___callBase)
            {
                global::System.Drawing.Size backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::System.Drawing.Size>(backingField);
                    this.MinimumSizeGet = valueHolder.GetGetter();
                    this.MinimumSizeSetSize = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.MouseWheelSpeed</summary>
        public void AttachBackingFieldToMouseWheelSpeed()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The stored double is returned exactly as set; zero or negative speeds are not
            // rejected.
            if (this.MouseWheelSpeedGet == null && this.MouseWheelSpeedSetDouble == null && !this.___callBase)
            {
                double backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<double>(backingField);
                    this.MouseWheelSpeedGet = valueHolder.GetGetter();
                    this.MouseWheelSpeedSetDouble = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.Projection</summary>
        public void AttachBackingFieldToProjection()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Projection holds a tkMapProjection enum and is separate from the GeoProjection
            // holder, so the two can disagree.
            if (this.ProjectionGet == null && this.ProjectionSettkMapProjection == null && !this.___callBase)
            {
                global::MapWinGIS.tkMapProjection backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkMapProjection>(backingField);
                    this.ProjectionGet = valueHolder.GetGetter();
                    this.ProjectionSettkMapProjection = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.RecenterMapOnZoom</summary>
        public void AttachBackingFieldToRecenterMapOnZoom()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The bool properties from here on all follow the same pattern, each with its own
            // holder seeded from the behavior.
            if (this.RecenterMapOnZoomGet == null && this.RecenterMapOnZoomSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.RecenterMapOnZoomGet = valueHolder.GetGetter();
                    this.RecenterMapOnZoomSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ReuseTileBuffer</summary>
        public void AttachBackingFieldToReuseTileBuffer()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // If a test has already set ReuseTileBufferGet to return a fixed value, this guard
            // fails and that fixed value is kept.
            if (this.ReuseTileBufferGet == null && this.ReuseTileBufferSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.ReuseTileBufferGet = valueHolder.GetGetter();
                    this.ReuseTileBufferSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.RightToLeft</summary>
        public void AttachBackingFieldToRightToLeft()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // RightToLeft is stored here as a bool, so its setter delegate ends in "SetBoolean".
            if (this.RightToLeftGet == null && this.RightToLeftSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.RightToLeftGet = valueHolder.GetGetter();
                    this.RightToLeftSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ScalebarUnits</summary>
        public void AttachBackingFieldToScalebarUnits()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // ScalebarUnits gets its own enum holder; it does not depend on the ScalebarVisible
            // flag attached next.
            if (this.ScalebarUnitsGet == null && this.ScalebarUnitsSettkScalebarUnits == null && !this.___callBase)
            {
                global::MapWinGIS.tkScalebarUnits backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkScalebarUnits>(backingField);
                    this.ScalebarUnitsGet = valueHolder.GetGetter();
                    this.ScalebarUnitsSettkScalebarUnits = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ScalebarVisible</summary>
        public void AttachBackingFieldToScalebarVisible()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Turning on ScalebarVisible through the setter stores true and nothing else; no other
            // stored value changes with it.
            if (this.ScalebarVisibleGet == null && this.ScalebarVisibleSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.ScalebarVisibleGet = valueHolder.GetGetter();
                    this.ScalebarVisibleSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.SendMouseDown</summary>
        public void AttachBackingFieldToSendMouseDown()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The three mouse flags below each get a separate holder, so setting SendMouseDown has
            // no effect on SendMouseMove or SendMouseUp.
            if (this.SendMouseDownGet == null && this.SendMouseDownSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.SendMouseDownGet = valueHolder.GetGetter();
                    this.SendMouseDownSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.SendMouseMove</summary>
        public void AttachBackingFieldToSendMouseMove()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            if (this.SendMouseMoveGet == null && this.SendMouseMoveSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.SendMouseMoveGet = valueHolder.GetGetter();
                    this.SendMouseMoveSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.SendMouseUp</summary>
        public void AttachBackingFieldToSendMouseUp()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // With ___callBase true the SendMouseUp delegates stay null even when the behavior
            // could supply a value.
            if (this.SendMouseUpGet == null && this.SendMouseUpSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.SendMouseUpGet = valueHolder.GetGetter();
                    this.SendMouseUpSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.SendOnDrawBackBuffer</summary>
        public void AttachBackingFieldToSendOnDrawBackBuffer()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // SendOnDrawBackBuffer is attached like the other bool flags; its stored value is just
            // a bool returned to later reads.
            if (this.SendOnDrawBackBufferGet == null && this.SendOnDrawBackBufferSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.SendOnDrawBackBufferGet = valueHolder.GetGetter();
                    this.SendOnDrawBackBufferSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.SendSelectBoxDrag</summary>
        public void AttachBackingFieldToSendSelectBoxDrag()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The drag and final select-box flags use separate holders and can be set to different
            // values.
            if (this.SendSelectBoxDragGet == null && this.SendSelectBoxDragSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.SendSelectBoxDragGet = valueHolder.GetGetter();
                    this.SendSelectBoxDragSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.SendSelectBoxFinal</summary>
        public void AttachBackingFieldToSendSelectBoxFinal()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The guard requires both SendSelectBoxFinal delegates to be null, so a
            // half-configured property is never completed here.
            if (this.SendSelectBoxFinalGet == null && this.SendSelectBoxFinalSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.SendSelectBoxFinalGet = valueHolder.GetGetter();
                    this.SendSelectBoxFinalSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ShowCoordinates</summary>
        public void AttachBackingFieldToShowCoordinates()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // ShowCoordinates stores a tkCoordinatesDisplay enum, separate from the bool
            // ShowCoordinatesBackground holder attached next.
            if (this.ShowCoordinatesGet == null && this.ShowCoordinatesSettkCoordinatesDisplay == null && !this.___callBase)
            {
                global::MapWinGIS.tkCoordinatesDisplay backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkCoordinatesDisplay>(backingField);
                    this.ShowCoordinatesGet = valueHolder.GetGetter();
                    this.ShowCoordinatesSettkCoordinatesDisplay = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ShowCoordinatesBackground</summary>
        public void AttachBackingFieldToShowCoordinatesBackground()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The background flag is independent of the ShowCoordinates display mode; storing
            // false here leaves that mode as it was.
            if (this.ShowCoordinatesBackgroundGet == null && this.ShowCoordinatesBackgroundSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.ShowCoordinatesBackgroundGet = valueHolder.GetGetter();
                    this.ShowCoordinatesBackgroundSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ShowCoordinatesFormat</summary>
        public void AttachBackingFieldToShowCoordinatesFormat()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // The coordinate format is kept as a tkAngleFormat value in its own holder.
            if (this.ShowCoordinatesFormatGet == null && this.ShowCoordinatesFormatSettkAngleFormat == null && !this.___callBase)
            {
                global::MapWinGIS.tkAngleFormat backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<global::MapWinGIS.tkAngleFormat>(backingField);
                    this.ShowCoordinatesFormatGet = valueHolder.GetGetter();
                    this.ShowCoordinatesFormatSettkAngleFormat = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ShowRedrawTime</summary>
        public void AttachBackingFieldToShowRedrawTime()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // ShowRedrawTime is a bool flag stored in a separate holder, seeded from the behavior
            // like the rest.
            if (this.ShowRedrawTimeGet == null && this.ShowRedrawTimeSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.ShowRedrawTimeGet = valueHolder.GetGetter();
                    this.ShowRedrawTimeSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ShowVersionNumber</summary>
        public void AttachBackingFieldToShowVersionNumber()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // As with every method here, this returns without error when the guard fails; callers
            // get no signal that nothing was attached.
            if (this.ShowVersionNumberGet == null && this.ShowVersionNumberSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.ShowVersionNumberGet = valueHolder.GetGetter();
                    this.ShowVersionNumberSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.ShowZoomBar</summary>
        public void AttachBackingFieldToShowZoomBar()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // ShowZoomBar gets its own bool holder; the stored flag is returned as set.
            if (this.ShowZoomBarGet == null && this.ShowZoomBarSetBoolean == null && !this.___callBase)
            {
                bool backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<bool>(backingField);
                    this.ShowZoomBarGet = valueHolder.GetGetter();
                    this.ShowZoomBarSetBoolean = valueHolder.GetSetter();
                }
            }
        }
        
        /// <summary>Attaches a backing field to stub property AxMap.Text</summary>
        public void AttachBackingFieldToText()
        {
            var fallbackBehavior = ((IStub)this).InstanceBehavior;
            // Text uses a string holder separate from Key; a Text value passed to TextSetString is
            // what TextGet returns afterwards.
            if (this.TextGet == null && this.TextSetString == null && !this.___callBase)
            {
                // The starting string comes from the behavior through TryGetValue, and the
                // delegates are assigned only when that call succeeds.
                string backingField;
                if (fallbackBehavior.TryGetValue((object)this, out backingField))
                {
                    var valueHolder = new StubValueHolder<string>(backingField);
                    this.TextGet = valueHolder.GetGetter();
                    this.TextSetString = valueHolder.GetSetter();
                }
            }
        }
    }
}
