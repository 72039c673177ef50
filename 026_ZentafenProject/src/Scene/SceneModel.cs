/*
 * Describes a 3D model shown in a scene, loaded from a glTF, GLB or OBJ file, together with its
 * style, face culling, color and texture settings. It draws its LayerId from the same counter as
 * SceneLayer, so models and layers share one id sequence. Each construction and each
 * deserialization assigns a new Guid, a new LayerId and an empty extent. Setters raise change
 * notifications using the static property-name strings, IsDataSourceBroken checks that the source
 * files are still present, and Clone copies the settings into a model with fresh ids.
 */
using Zentafen.Common;
using Zentafen.Project.Scene.Style;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Zentafen.Project.Scene
{
    /// <summary>
    /// Scene 3d model
    /// </summary>
    [Serializable]
    [DataContract(Name = "SceneModel", Namespace = "http://www.heritage.example/Intrasis")]
    public class SceneModel : NotifyPropertyChangedBase
    {
        #region serialized
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _visible;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Style.Style _layerStyle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LayerFaceCulling _layerFaceCulling;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StyleColor _modelColor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ModelStyle _modelStyle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modelFileName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _textureFileName;
        #endregion


        /// <summary>
        /// A model with no files starts as a visible plain mesh with an empty material list.
        /// </summary>
        public SceneModel()
        {
            Id = Guid.NewGuid();
            ModelStyle = ModelStyle.Mesh;
            Visible = true;
            LayerId = SceneLayer.GetNextLayerId();
            Extent3D = new Extent3D();
            Materials = new List<Material>();
        }


        public SceneModel(string name, ModelStyle modelStyle)
        {
            Id = Guid.NewGuid();
            Name = name;
            ModelStyle = modelStyle;
            Visible = true;
            LayerId = SceneLayer.GetNextLayerId();
            Extent3D = new Extent3D();
            Materials = new List<Material>();
        }


        /// <summary>
        /// The name comes from the model file, so "models/vase.obj" is named "vase".
        /// </summary>
        public SceneModel(string modelFileName, string textureFileName, ModelSourceType sourceType, ModelStyle modelStyle)
        {
            Id = Guid.NewGuid();
            Name = Path.GetFileNameWithoutExtension(modelFileName);
            ModelFileName = modelFileName;
            TextureFileName = textureFileName;
            SourceType = sourceType;
            ModelStyle = modelStyle;
            Visible = true;
            LayerId = SceneLayer.GetNextLayerId();
            Extent3D = new Extent3D();
            Materials = new List<Material>();
        }


        public static string VisibleProperty => "Visible";

        public static string LayersProperty => "Layers";

        public static string LayerStyleProperty => "LayerStyle";

        public static string LayerFaceCullingProperty => "LayerFaceCulling";

        public static string ModelColorProperty => "ModelColor";

        public static string ModelStyleProperty => "ModelStyle";

        public static string ModelFileNameProperty => "ModelFileName";

        public static string TextureFileNameProperty => "TextureFileName";


        [XmlIgnore]
        public int LayerId { get; set; }


        [XmlIgnore]
        public Guid Id { get; private set; }


        [DataMember]
        public string Name { get; set; }


        [XmlIgnore]
        public Extent3D Extent3D { get; set; }


        [DataMember]
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                OnPropertyChanged(VisibleProperty);
            }
        }


        [DataMember]
        public Style.Style LayerStyle
        {
            get => _layerStyle;
            set
            {
                _layerStyle = value;
                OnPropertyChanged(LayerStyleProperty);
            }
        }


        [DataMember]
        public LayerFaceCulling LayerFaceCulling
        {
            get => _layerFaceCulling;
            set
            {
                // Unlike the other setters, this one raises a notification only when the value
                // really changes.
                if (_layerFaceCulling == value)
                {
                    return;
                }

                _layerFaceCulling = value;
                OnPropertyChanged(LayerFaceCullingProperty);
            }
        }


        [DataMember]
        public StyleColor ModelColor
        {
            get => _modelColor;
            set
            {
                _modelColor = value;
                OnPropertyChanged(ModelColorProperty);
            }
        }


        [DataMember]
        public ModelStyle ModelStyle
        {
            get => _modelStyle;
            set
            {
                _modelStyle = value;
                OnPropertyChanged(ModelStyleProperty);
            }
        }


        [DataMember]
        public string ModelFileName
        {
            get => _modelFileName;
            set
            {
                _modelFileName = value;
                OnPropertyChanged(ModelFileNameProperty);
            }
        }


        [DataMember]
        public string TextureFileName
        {
            get => _textureFileName;
            set
            {
                _textureFileName = value;
                OnPropertyChanged(TextureFileNameProperty);
            }
        }


        [DataMember]
        public ModelSourceType SourceType { get; set; }


        [DataMember]
        public int Vertices { get; set; }


        [DataMember]
        public int Faces { get; set; }


        [DataMember]
        public string Texture { get; set; }


        /// <summary>
        /// Not serialized and not restored on deserialization, so after loading it stays null until
        /// it is set again.
        /// </summary>
        [XmlIgnore]
        public List<Material> Materials { get; set; }


        [XmlIgnore]
        public bool LayerFaceCullingOnly { get; set; }


        [XmlIgnore]
        public ItmInfo ItmInfo { get; set; }


        [XmlIgnore]
        public IomInfo IomInfo { get; set; }


        [XmlIgnore]
        public string PreviousStack { get; set; }


        public bool IsDataSourceBroken()
        {
            switch (SourceType)
            {
                // glTF and GLB models count as broken only when the model file is missing.
                case ModelSourceType.GltfFile:
                case ModelSourceType.GlbFile:
                    return !File.Exists(ModelFileName);
                case ModelSourceType.ObjFile:
                    {
                        // With a texture file, the OBJ model is broken if either the model file or
                        // the texture file is missing.
                        if (TextureFileName != null)
                        {
                            return !File.Exists(ModelFileName) || !File.Exists(TextureFileName);
                        }
                        else
                        {
                            // Without a texture file, an existing model file still counts as
                            // broken when Materials is null or empty.
                            if (File.Exists(ModelFileName) && Materials != null)
                            {
                                return !Materials.Any();
                            }

                            return true;
                        }
                    }
            }

            // Any other source type is never reported as broken.
            return false;
        }


        public string GetDataSourceInfo()
        {
            var retVal = new StringBuilder();

            // The model line is always written, and the texture line only when a texture name is
            // set.
            retVal.AppendLine($"{"Model file:"} {ModelFileName}");

            if (!string.IsNullOrWhiteSpace(TextureFileName))
            {
                retVal.AppendLine($"{"Texture file:"} {TextureFileName}");
            }

            return retVal.ToString();
        }


        public SceneModel Clone()
        {
            // Going through the file constructor gives the copy a new Guid and LayerId. Materials,
            // face culling and the ITM/IOM info are not copied, so the copy starts with an empty
            // material list and the default culling mode.
            return new SceneModel(ModelFileName, TextureFileName, SourceType, ModelStyle)
            {
                Name = Name,
                Extent3D = Extent3D.Clone(),
                Visible = Visible,
                LayerStyle = LayerStyle.Clone(),
                ModelColor = ModelColor.Clone(),
                Vertices = Vertices,
                Faces = Faces,
                Texture = Texture?.Clone() as string,
            };
        }


        public string GetTextureFileName()
        {
            // Only textured meshes use a texture, so other styles return null even when
            // TextureFileName is set.
            if (ModelStyle != ModelStyle.TexturedMesh)
            {
                return null;
            }

            return TextureFileName;
        }


        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            // init values
            Id = Guid.NewGuid();
            LayerId = SceneLayer.GetNextLayerId();
            Extent3D = new Extent3D();
            // Runs before the members are read, so a stored SourceType replaces this value; data
            // without a SourceType loads as ObjFile.
            SourceType = ModelSourceType.ObjFile;
        }
    }
}
