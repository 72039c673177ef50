#pragma warning disable 1591


namespace AxMapWinGIS.Fakes
{
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_AfterDrawingEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_AfterDrawingEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_AfterDrawingEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_AfterDrawingEvent : global::AxMapWinGIS._DMapEvents_AfterDrawingEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_AfterDrawingEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_AfterDrawingEvent</summary>
		public Stub_DMapEvents_AfterDrawingEvent(int hDC, int xMin, int xMax, int yMin, int yMax, global::MapWinGIS.tkMwBoolean handled)
			: base(hDC, xMin, xMax, yMin, yMax, handled)
		{
			// C# runs base(hDC, xMin, xMax, yMin, yMax, handled) before this body. For example,
			// new Stub_DMapEvents_AfterDrawingEvent(0, 0, 800, 0, 600, h) hands those six values
			// to the event class first. The stub settings then stay at their defaults, because
			// InitializeStub has no body.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Backs CallBase. It is false on every new instance because InitializeStub assigns
		/// nothing, and it changes only when a caller sets the property.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Empty, so construction does no work after the base constructor. Setup placed here would
		/// run once per instance, after the base event class has received its arguments.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Holds the behavior set through InstanceBehavior. While it is null, the getter returns
		/// the library's current behavior from StubBehaviors.GetValueOrCurrent, so assigning null
		/// brings back the default instead of exposing null.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Uses the same fallback as the behavior field: a null field makes InstanceObserver return
		/// the current observer from StubObservers. A test assigns one only to give this instance
		/// its own observer.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_AfterLayersEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_AfterLayersEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_AfterLayersEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_AfterLayersEvent : global::AxMapWinGIS._DMapEvents_AfterLayersEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_AfterLayersEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_AfterLayersEvent</summary>
		public Stub_DMapEvents_AfterLayersEvent(int hDC, int xMin, int xMax, int yMin, int yMax, global::MapWinGIS.tkMwBoolean handled)
			: base(hDC, xMin, xMax, yMin, yMax, handled)
		{
			// Runs after the base constructor has received the same six drawing values, device
			// handle, extents and handled flag, in their original order. Because InitializeStub is
			// empty, CallBase is false afterwards and the behavior and observer still fall back to
			// the defaults.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// CallBase flag for this layers-event stub. It is per instance, so setting it on one stub
		/// has no effect on any other.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// No body. The only state a new instance gets beyond the base arguments is the default
		/// value of the three fields below.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Null until InstanceBehavior is assigned. Reads then go through GetValueOrCurrent, so
		/// callers always get a behavior object, either this field or the current default.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Observer field read through InstanceObserver. A null value resolves to the current
		/// StubObservers default on each read rather than being cached, so a later change to that
		/// default is seen here too.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_AfterShapeEditEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_AfterShapeEditEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_AfterShapeEditEvent : global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_AfterShapeEditEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_AfterShapeEditEvent</summary>
		public Stub_DMapEvents_AfterShapeEditEvent(global::MapWinGIS.tkUndoOperation operation, int layerHandle, int shapeIndex)
			: base(operation, layerHandle, shapeIndex)
		{
			// The base receives operation, layerHandle and shapeIndex exactly as given. For
			// example, (op, 3, 0) reaches the event class as those three values before this empty
			// initialization runs.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Starts false. Only the CallBase setter changes it, and it is independent of the
		/// constructor's undo-operation arguments.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Kept empty, so the order of construction is just the base event constructor followed by
		/// a call that changes nothing.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Per-instance behavior for the shape-edit stub. If it is left null, the InstanceBehavior
		/// getter supplies the current library behavior instead.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Set through InstanceObserver. When null, StubObservers.GetValueOrCurrent returns the
		/// current observer, so no assignment is needed for the default.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_BackgroundLoadingFinishedEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_BackgroundLoadingFinishedEvent : global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_BackgroundLoadingFinishedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_BackgroundLoadingFinishedEvent</summary>
		public Stub_DMapEvents_BackgroundLoadingFinishedEvent(int taskId, int layerHandle, int numFeatures, int numLoaded)
			: base(taskId, layerHandle, numFeatures, numLoaded)
		{
			// The four counts and identifiers (taskId, layerHandle, numFeatures, numLoaded) pass
			// to the base unchanged. The stub does not compare or check them, so values such as
			// numLoaded greater than numFeatures are handed on as given.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// CallBase storage for the loading-finished stub. It defaults to false and has no link to
		/// the loading counts.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Empty initializer, called last in the constructor, so the base class has already taken
		/// all four arguments by the time it runs.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Behavior override for this one instance. The getter replaces null with the current
		/// behavior, so reading it never yields null from this field alone.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Observer override for this one instance. A null value falls back to the current observer
		/// at the moment of each read.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_BackgroundLoadingStartedEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_BackgroundLoadingStartedEvent : global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_BackgroundLoadingStartedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_BackgroundLoadingStartedEvent</summary>
		public Stub_DMapEvents_BackgroundLoadingStartedEvent(int taskId, int layerHandle)
			: base(taskId, layerHandle)
		{
			// Only two values, taskId and layerHandle, are passed on. They reach the base before
			// this call, which leaves the stub settings untouched.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Defaults to false. Each loading-started stub keeps its own copy of this flag.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Does nothing, so the constructor's only effect is the base call with the task and layer
		/// identifiers.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Left null by construction. InstanceBehavior then reports the library's current behavior
		/// until a test assigns a specific one.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Left null by construction. InstanceObserver then reports the current observer from
		/// StubObservers until one is assigned.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_BeforeDeleteShapeEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_BeforeDeleteShapeEvent : global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_BeforeDeleteShapeEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_BeforeDeleteShapeEvent</summary>
		public Stub_DMapEvents_BeforeDeleteShapeEvent(global::MapWinGIS.tkDeleteTarget target, global::MapWinGIS.tkMwBoolean cancel)
			: base(target, cancel)
		{
			// The delete target and the cancel flag are forwarded as given. The tkMwBoolean cancel
			// value is passed by value to the base constructor, and this body adds nothing after
			// it.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// CallBase flag for the delete-shape stub. It starts false and is unaffected by the cancel
		/// argument.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Empty, so a stub built with any target and cancel value ends up with the same default
		/// stub settings.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Stores an assigned behavior. A null value makes the getter fall back through
		/// StubBehaviors.GetValueOrCurrent to the current one.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Stores an assigned observer. A null value makes the getter fall back through
		/// StubObservers.GetValueOrCurrent to the current one.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_BeforeDrawingEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_BeforeDrawingEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_BeforeDrawingEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_BeforeDrawingEvent : global::AxMapWinGIS._DMapEvents_BeforeDrawingEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_BeforeDrawingEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_BeforeDrawingEvent</summary>
		public Stub_DMapEvents_BeforeDrawingEvent(int hDC, int xMin, int xMax, int yMin, int yMax, global::MapWinGIS.tkMwBoolean handled)
			: base(hDC, xMin, xMax, yMin, yMax, handled)
		{
			// Takes the same six values as the after-drawing stub and forwards them in the same
			// order: hDC, xMin, xMax, yMin, yMax, handled. For example, (0, 10, 20, 30, 40, h)
			// arrives at the base unchanged.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Independent CallBase flag for the before-drawing stub, false until set.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// No setup happens here, so the before-drawing and after-drawing stubs start in the same
		/// default state apart from their base arguments.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Per-instance behavior. A null field means the library's current behavior is used
		/// whenever InstanceBehavior is read.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Per-instance observer. A null field means the current observer is used whenever
		/// InstanceObserver is read.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_BeforeLayersEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_BeforeLayersEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_BeforeLayersEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_BeforeLayersEvent : global::AxMapWinGIS._DMapEvents_BeforeLayersEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_BeforeLayersEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_BeforeLayersEvent</summary>
		public Stub_DMapEvents_BeforeLayersEvent(int hDC, int xMin, int xMax, int yMin, int yMax, global::MapWinGIS.tkMwBoolean handled)
			: base(hDC, xMin, xMax, yMin, yMax, handled)
		{
			// The six drawing arguments go to the base first, then the empty initializer runs. The
			// extents are not checked, so xMin greater than xMax is passed on as given.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Starts false for each before-layers stub and changes only through the CallBase setter.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Empty body. After construction the fields below still hold their default values: false
		/// and two nulls.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Assigned through InstanceBehavior. A null value is replaced on each read by the current
		/// behavior from StubBehaviors.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Assigned through InstanceObserver. A null value is replaced on each read by the current
		/// observer from StubObservers.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_BeforeShapeEditEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_BeforeShapeEditEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_BeforeShapeEditEvent : global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_BeforeShapeEditEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_BeforeShapeEditEvent</summary>
		public Stub_DMapEvents_BeforeShapeEditEvent(int layerHandle, int shapeIndex, global::MapWinGIS.tkMwBoolean cancel)
			: base(layerHandle, shapeIndex, cancel)
		{
			// layerHandle, shapeIndex and the tkMwBoolean cancel value are forwarded in that
			// order. The parameter order here differs from the after-edit stub, which takes the
			// operation first.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// CallBase flag for the before-shape-edit stub. It is false after construction whatever
		/// cancel value was passed.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// No statements, so the base constructor alone decides the event state for the given
		/// layer, shape and cancel values.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Behavior for this stub only. When null, the getter's GetValueOrCurrent call returns the
		/// current library behavior.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Observer for this stub only. When null, the getter's GetValueOrCurrent call returns the
		/// current library observer.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_BeforeVertexDigitizedEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_BeforeVertexDigitizedEvent : global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_BeforeVertexDigitizedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_BeforeVertexDigitizedEvent</summary>
		public Stub_DMapEvents_BeforeVertexDigitizedEvent(double pointX, double pointY, int selectedVertex)
			: base(pointX, pointY, selectedVertex)
		{
			// The double coordinates pointX and pointY and the int selectedVertex go to the base
			// unchanged. Values such as NaN or a negative vertex index are not filtered here.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Defaults to false. It is stored separately from the coordinates passed to the
		/// constructor.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Empty, so the vertex stub adds nothing after the base event class has received the point
		/// and the vertex index.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Holds an explicit behavior if one is set. Otherwise InstanceBehavior falls back to the
		/// current one.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Holds an explicit observer if one is set. Otherwise InstanceObserver falls back to the
		/// current one.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_ChooseLayerEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_ChooseLayerEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_ChooseLayerEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_ChooseLayerEvent : global::AxMapWinGIS._DMapEvents_ChooseLayerEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_ChooseLayerEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_ChooseLayerEvent</summary>
		public Stub_DMapEvents_ChooseLayerEvent(double xProj, double yProj, int layerHandle)
			: base(xProj, yProj, layerHandle)
		{
			// xProj, yProj and layerHandle are passed on in that order. For example, (12.5, -3.0,
			// 7) reaches the base as those exact values before the empty initializer runs.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// CallBase flag for the choose-layer stub, false on creation.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// No work, so construction ends as soon as the base has taken the projected point and the
		/// layer handle.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// A null value here makes InstanceBehavior return the current behavior, so a new stub
		/// needs no assignment to have one.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// A null value here makes InstanceObserver return the current observer, so a new stub
		/// needs no assignment to have one.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_FileDroppedEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_FileDroppedEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_FileDroppedEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_FileDroppedEvent : global::AxMapWinGIS._DMapEvents_FileDroppedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_FileDroppedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_FileDroppedEvent</summary>
		public Stub_DMapEvents_FileDroppedEvent(string filename)
			: base(filename)
		{
			// The single filename string is forwarded as given. Null or empty strings are not
			// checked here and reach the base constructor unchanged.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Per-instance CallBase flag, false after construction and independent of the filename.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Empty, so no other step runs with the filename after the base call.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Behavior for the file-dropped stub. It resolves to the current behavior while the field
		/// is null.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Observer for the file-dropped stub. It resolves to the current observer while the field
		/// is null.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_GridOpenedEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_GridOpenedEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_GridOpenedEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_GridOpenedEvent : global::AxMapWinGIS._DMapEvents_GridOpenedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_GridOpenedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_GridOpenedEvent</summary>
		public Stub_DMapEvents_GridOpenedEvent(int layerHandle, string gridFilename, int bandIndex, bool isUsingProxy)
			: base(layerHandle, gridFilename, bandIndex, isUsingProxy)
		{
			// layerHandle, gridFilename, bandIndex and isUsingProxy go to the base in that order.
			// For example, (2, path, 1, false) arrives unchanged, and neither the band index nor
			// the filename is checked here.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// CallBase flag for the grid-opened stub. It starts false and is separate from the
		/// isUsingProxy argument.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Does nothing, so the grid stub's state after construction is the base state plus default
		/// stub settings.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Explicit behavior for this instance. When it is null, the getter falls back to the
		/// current StubBehaviors value.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Explicit observer for this instance. When it is null, the getter falls back to the
		/// current StubObservers value.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_LayerAddedEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_LayerAddedEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_LayerAddedEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_LayerAddedEvent : global::AxMapWinGIS._DMapEvents_LayerAddedEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_LayerAddedEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_LayerAddedEvent</summary>
		public Stub_DMapEvents_LayerAddedEvent(int layerHandle)
			: base(layerHandle)
		{
			// The one layerHandle argument reaches the base unchanged. For example, new
			// Stub_DMapEvents_LayerAddedEvent(5) calls base(5), then the empty initializer,
			// leaving CallBase false.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// Starts false. Only the CallBase setter changes it on this layer-added stub.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// Empty, so nothing depends on the layer handle after the base constructor returns.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// With no assignment, reads of InstanceBehavior return the current library behavior
		/// through GetValueOrCurrent.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// With no assignment, reads of InstanceObserver return the current library observer
		/// through GetValueOrCurrent.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
	/// <summary>Stub type of AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent</summary>
	[global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubClass(typeof(global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent))]
	[global::System.Diagnostics.DebuggerDisplay("Stub of _DMapEvents_LayerProjectionIsEmptyEvent")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	public class Stub_DMapEvents_LayerProjectionIsEmptyEvent : global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub<global::AxMapWinGIS._DMapEvents_LayerProjectionIsEmptyEvent>, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStub, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObservable, global::Microsoft.QualityTools.Testing.Fakes.Stubs.IPartialStub
	{
		#region Stub Constructor 

		/// <summary>Stub constructor for _DMapEvents_LayerProjectionIsEmptyEvent</summary>
		public Stub_DMapEvents_LayerProjectionIsEmptyEvent(int layerHandle, global::MapWinGIS.tkMwBoolean cancelAdding)
			: base(layerHandle, cancelAdding)
		{
			// layerHandle and the tkMwBoolean cancelAdding value pass to the base in that order.
			// For example, (4, flag) reaches the event class as given before the empty initializer
			// runs.
			InitializeStub();
		}
		#endregion

		#region Stub Implementation

		/// <summary>
		/// CallBase flag for the projection-is-empty stub. It is false after construction whatever
		/// cancelAdding value was passed.
		/// </summary>
		private bool ___callBase;

		/// <summary>Gets or sets whether the stub should call the base implementation of the method</summary>
		public bool CallBase { get { return ___callBase; } set { ___callBase = value; } }

		/// <summary>
		/// No body, so this last stub, like the others here, starts with only its base arguments
		/// and default stub settings.
		/// </summary>
		private void InitializeStub()
		{
		}

		/// <summary>
		/// Behavior for this instance. A null field falls back to the current behavior on each read
		/// of InstanceBehavior.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior ___instanceBehavior;
		/// <summary>Gets or sets the instance behavior.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubBehavior InstanceBehavior { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubBehaviors.GetValueOrCurrent(___instanceBehavior); } set { ___instanceBehavior = value; }}

		/// <summary>
		/// Observer for this instance. A null field falls back to the current observer on each read
		/// of InstanceObserver.
		/// </summary>
		private global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver ___instanceObserver;
		/// <summary>Gets or sets the instance observer.</summary>
		public global::Microsoft.QualityTools.Testing.Fakes.Stubs.IStubObserver InstanceObserver { get { return global::Microsoft.QualityTools.Testing.Fakes.Stubs.StubObservers.GetValueOrCurrent(___instanceObserver); } set { ___instanceObserver = value; }}

		#endregion
	}
}
