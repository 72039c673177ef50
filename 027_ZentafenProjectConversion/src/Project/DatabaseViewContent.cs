/*
 * Keeps a database view's settings: the IdfFile and its name, the set of deselected layer ids,
 * per-class visibility and per-class groupings. The mutators raise OnPropertyChanged with the
 * names exposed by the static accessors, which use nameof so the event names follow renames.
 */
using Zentafen.Db.Common;
using Zentafen.Translations;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Project
{
    [Serializable]
    public class DatabaseViewContent : ProjectContent
    {
        public DatabaseViewContent() : base(Strings.Untitled)
        {
            UnselectedLayers = new HashSet<int>();
            VisibleClassLayers = new List<ClassVisibility>();
            ClassGroupings = new List<ClassGrouping>();
        }

        public static string UnselectedLayersProperty => nameof(UnselectedLayers);
        public static string ClassGroupingsProperty => nameof(ClassGroupings);

        /// <summary>
        /// XmlIgnore keeps this object out of XML serialization, unlike IdfFileName.
        /// </summary>
        [XmlIgnore]
        public IdfFile IdfFile { get; set; }

        public string IdfFileName { get; set; }

        public HashSet<int> UnselectedLayers { get; set; }

        public List<ClassVisibility> VisibleClassLayers { get; set; }

        public List<ClassGrouping> ClassGroupings { get; set; }

        public void AddUnselectedLayer(int classDefMetaId)
        {
            // HashSet.Add returns false for an id already present, so a duplicate raises no event;
            // Remove below likewise stays silent for an absent id.
            if (UnselectedLayers.Add(classDefMetaId))
            {
                OnPropertyChanged(UnselectedLayersProperty);
            }
        }
        public void RemoveUnselectedLayer(int classDefMetaId)
        {
            if (UnselectedLayers.Remove(classDefMetaId))
            {
                OnPropertyChanged(UnselectedLayersProperty);
            }
        }

        public void SetClassGroupings(int classDefMetaId, GroupAttribute primary, GroupAttribute secondary)
        {
            if (ClassGroupings == null) ClassGroupings = new List<ClassGrouping>();

            foreach (var grouping in ClassGroupings)
            {
                if (grouping.ClassId == classDefMetaId)
                {
                    // Only the first grouping with this class id is removed. The break right after
                    // Remove is needed because continuing a foreach over a modified List throws
                    // InvalidOperationException.
                    ClassGroupings.Remove(grouping);
                    break;
                }
            }
            // The replacement is appended, so the class moves to the end of the list, and the
            // event fires even when nothing differs.
            ClassGroupings.Add(new ClassGrouping(classDefMetaId, primary, secondary));
            OnPropertyChanged(ClassGroupingsProperty);
        }
    }
}
