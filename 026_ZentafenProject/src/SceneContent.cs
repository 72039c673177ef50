/*
 * A 3D scene in a project: it holds a camera, a collection of layers and a collection of models,
 * and reports changes to any of them as property changes on itself. Init creates missing
 * collections, wires their collection and child-property events, and assigns a fresh Id. It runs
 * from the constructor, after data-contract deserialization and at the end of Clone, so a loaded
 * or cloned scene is wired like a new one. The extent methods merge per-item Extent3D values into
 * one box, or return null when nothing contributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common.Utils;
using Zentafen.Project.Scene;

namespace Zentafen.Project
{
    [Serializable, DataContract(Name = "SceneContent", Namespace = "http://www.heritage.example/Intrasis")]
    public class SceneContent : ProjectContent
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Camera _camera;

        /// <summary>
        /// The default name comes from the translated 3D-scene string.
        /// </summary>
        public SceneContent() : base(Translations.Strings._3DScene)
        {
            Init();
        }
        /// <summary>
        /// Not serialized, and assigned by every Init call, so a scene gets a new Id each time it
        /// is loaded or cloned.
        /// </summary>
        [XmlIgnore] public Guid Id { get; private set; }

        /// <summary>
        /// Raises CameraProperty on every set, even when the same camera is assigned again.
        /// </summary>
        [DataMember] public Camera Camera { get { return _camera; } set { _camera = value; OnPropertyChanged(CameraProperty); } }

        public static string CameraProperty => "Camera";
        public static string CoordinateSystemSridProperty => "CoordinateSystemSrid";
        public static string MapUnitProperty => "MapUnit";
        public static string LayersProperty => "Layers";
        public static string ModelsProperty => "Models";

        [DataMember]
        public TrulyObservableCollection<SceneLayer> Layers { get; set; }

        [DataMember]
        public TrulyObservableCollection<SceneModel> Models { get; set; }

        [XmlIgnore]
        public bool IsNew { get; set; }

        public void Initialize(Db.Common.DynamicCollection.IDynamicFactory dynamicFactory, Db.Common.IDbSession dbSession)
        {
            // Only layers are initialized with the factory and session. Models are left as they
            // are.
            foreach (var layer in Layers) layer.Initialize(dynamicFactory, dbSession);
        }

        public Extent3D GetScenExtent()
        {
            // Starts from the layers' extent, so empty layers are skipped, then folds in every
            // model without an emptiness check. The result is null only when there are no
            // non-empty layers and no models.
            Extent3D ext = GetLayersExtent();

            foreach (var model in Models)
            {
                // Cloning the first box keeps the later Expand calls from changing the model's own
                // extent.
                if (ext == null) ext = model.Extent3D.Clone();
                else ext.Expand(model.Extent3D);
            }
            return ext;
        }

        public Extent3D GetLayersExtent()
        {
            Extent3D ext = null;
            // Layers whose Extent3D reports IsEmpty are left out, so they cannot widen the result.
            foreach (var layer in Layers.Where(lyr => !lyr.Extent3D.IsEmpty))
            {
                if (ext == null) ext = layer.Extent3D.Clone();
                else ext.Expand(layer.Extent3D);
            }
            return ext;
        }

        public Extent3D GetModelsExtent()
        {
            Extent3D ext = null;
            foreach (var model in Models)
            {
                if (ext == null) ext = model.Extent3D.Clone();
                else ext.Expand(model.Extent3D);
            }
            return ext;
        }

        private void Init()
        {
            // After deserialization the members may be absent and therefore null, so empty
            // collections are created only in that case.
            Layers ??= [];
            Models ??= [];
            // Handlers are attached to whatever collections the properties hold at this moment.
            // Assigning a new collection later leaves it unwired until Init runs again.
            Layers.CollectionChanged += new NotifyCollectionChangedEventHandler(Layers_CollectionChanged);
            Layers.ChildPropertyChanged += LayerChildPropertyChanged;

            Models.CollectionChanged += new NotifyCollectionChangedEventHandler(Models_CollectionChanged);
            Models.ChildPropertyChanged += ModelChildPropertyChanged;
            Id = Guid.NewGuid();
        }

        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            // Data-contract deserialization skips the constructor, so this restores the
            // collections, handlers and Id.
            Init();
        }
        private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adding, removing or replacing items is reported under the single Layers name.
            OnPropertyChanged(LayersProperty);
        }
        private void LayerChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A property change on any layer is also reported as a change to Layers.
            OnPropertyChanged(LayersProperty);
        }
        private void Models_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection changes to models are reported under the Models name.
            OnPropertyChanged(ModelsProperty);
        }
        private void ModelChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A property change on any model is also reported as a change to Models.
            OnPropertyChanged(ModelsProperty);
        }

        internal SceneContent Clone(
            GisViewContent gisViewContent,
            ref SortedList<string, string> slTableIdMapping)
        {
            // Only the name, layers and models are carried over. Camera stays at its default of
            // null and IsNew stays false.
            SceneContent clone = new SceneContent();
            // The new name is the translated "clone of" pattern filled with this scene's name.
            clone.Name = string.Format(Translations.Strings.CloneOf_0, Name);
            // These replace the collections that Init subscribed to, so Init runs again below to
            // attach the change handlers to the new collections.
            clone.Layers = [];
            // The same mapping is passed by ref to each layer's Clone, so entries added for one
            // layer are seen by the next and by the caller.
            foreach (SceneLayer lyr in Layers) clone.Layers.Add(lyr.Clone(ref slTableIdMapping));
            clone.Models = [];
            foreach (SceneModel mdl in Models) clone.Models.Add(mdl.Clone());
            // Attaches the change handlers to the collections assigned just above and replaces the
            // Id from the constructor's Init.
            clone.Init();
            return clone;
        }
    }
}
