/*
 * Builds a read-only tree of the relation fields attached to a table, for a properties tab. The
 * constructor creates a root titled RelationLink. Only when the table exists and has a Zentafen id
 * column does it fill the root through PopulateRelationLinkNode, which resolves class, subclass,
 * relation and info group names through the session's DbFacade. The root is added to FieldsTree
 * only if it received children. ListAttributes reads attribute definitions over its own DbManager
 * connection and groups them by label.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zentafen.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.SystemUtils;
using Npgsql;
using Zentafen.DataAccess.Properties;
using Zentafen.Db.Common;

// ReSharper disable once CheckNamespace
namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels
{
    public class TablePropertiesRelationFieldsTabViewModel : BaseViewModel
    {
        private readonly IDbSession _dbSession;

        public TablePropertiesRelationFieldsTabViewModel(GISTable table, IDbSession dbSession)
        {
            _dbSession = dbSession;            

            TableFieldProperties = table?.TableFieldProperties;

            // Created before the early return, so the bound collection is non-null even when no
            // tree is built.
            FieldsTree = new ObservableCollection<TreeItemViewModel>();
            var rootNode = new TreeItemViewModel(Strings.RelationLink);

            if (table == null
                || !table.HasZentafenIdColumn
                )
                return;

            rootNode = PopulateRelationLinkNode(TableFieldProperties, rootNode);

            rootNode.IsExpanded = true;

            if (rootNode.Items.Any())
                FieldsTree.Add(rootNode);
        }

        /// <summary>
        /// The lookup result is dereferenced without a check, so a missing definition throws
        /// NullReferenceException, which PopulateRelationLinkNode catches.
        /// </summary>
        private string GetClassName(int classDefId)
        {
            var classDef = _dbSession.DbFacade.Get<IClassDef>(classDefId);
            return classDef.ObjectDef.Definition.Name;
        }

        private string GetSubClassName(int subclassDefId)
        {
            var subClassDef = _dbSession.DbFacade.Get<ISubClassDef>(subclassDefId);
            return subClassDef.ObjectDef.Definition.Name;
        }

        /// <summary>
        /// A missing relation definition yields an empty label, giving node titles such as "Pit
        /// ()".
        /// </summary>
        private string GetRelationDefName(int relationDefId)
        {
            var def = _dbSession.DbFacade.Get<IRelationDef>(relationDefId);
            if (def == null)
                return string.Empty;
            return def.ChildText; 
        }

        /// <summary>
        /// For each relation field entry, adds a "Class (relation)" node holding the Id, the Name
        /// and the class attribute labels. When subclass attributes exist, it also adds a subclass
        /// node with one child per subclass definition listing its attributes. Info group entries
        /// become nodes titled through InfoGroup_0_1, holding Id, Class and SubClass.
        /// </summary>
        private TreeItemViewModel PopulateRelationLinkNode(TableFieldProperties tableFieldProps,
            TreeItemViewModel relationLinkNode)
        {
            // Any NullReferenceException stops population. Nodes added before it stay in the tree,
            // so the result can be partial.
            try
            {
                foreach (var relTableFields in tableFieldProps.RelationFields)
                {
                    var relNode = new TreeItemViewModel(GetClassName(relTableFields.ClassDefId) + " (" + GetRelationDefName(relTableFields.RelationDefId) + ")");
                    // The node is attached before its children are added, so a failure midway
                    // still leaves the node in the tree.
                    relationLinkNode.Items.Add(relNode);

                    relNode.Items.Add(new TreeItemViewModel(relTableFields.Id));
                    relNode.Items.Add(new TreeItemViewModel(relTableFields.Name));
                    foreach (var att in relTableFields.ClassAttributes)
                    {
                        TreeItemViewModel attNode = new TreeItemViewModel(att.Value);
                        relNode.Items.Add(attNode);
                    }
                    if (relTableFields.SubclassAttributesList.Count > 0)
                    {
                        var subclassNode = new TreeItemViewModel(relTableFields.Subclass);
                        relNode.Items.Add(subclassNode);

                        foreach (var subclassAttributesList in relTableFields.SubclassAttributesList)
                        {
                            var subNode = new TreeItemViewModel(GetSubClassName(subclassAttributesList.Key));
                            subclassNode.Items.Add(subNode);

                            foreach (var att in subclassAttributesList.Value)
                            {
                                subNode.Items.Add(new TreeItemViewModel(att.Value));
                            }
                        }
                    }
                }

                foreach (var infoGroupRelTableFields in tableFieldProps.InfoGroupRelationFields)
                {
                    var infoGroupId = infoGroupRelTableFields.InfoGroupId;
                    var relationDefId = infoGroupRelTableFields.RelationDefId;

                    var infoGroup = _dbSession.DbFacade.Get<IDefinition>(infoGroupId);
                    // A missing info group is skipped. The relation definition looked up next is
                    // not checked in the same way.
                    if (infoGroup == null)
                        continue;

                    string infoGroupName = infoGroup.Name;

                    var rel = _dbSession.DbFacade.Get<IRelationDef>(relationDefId);
                    string relName = rel.ChildText;

                    var infoGroupRelNode = new TreeItemViewModel(string.Format(Strings.InfoGroup_0_1, infoGroupName, relName));
                    infoGroupRelNode.Items.Add(new TreeItemViewModel(infoGroupRelTableFields.Id));
                    infoGroupRelNode.Items.Add(new TreeItemViewModel(infoGroupRelTableFields.Class));
                    infoGroupRelNode.Items.Add(new TreeItemViewModel(infoGroupRelTableFields.SubClass));

                    relationLinkNode.Items.Add(infoGroupRelNode);
                }
            }
            catch (NullReferenceException)
            {
            }
            
            return relationLinkNode;
        }

        /// <summary>
        /// Returns the node unchanged.
        /// </summary>
        private TreeItemViewModel PopulateRelationLinkAllParentNode(TreeItemViewModel relationLinkNode)
        {
            return relationLinkNode;
        }

        /// <summary>
        /// Opens a separate DbManager on the session's connection string and reads one row per
        /// class attribute. The SortedList is keyed by label, so attributes come out ordered by
        /// label. Later rows with an already-seen label append their class id, definition id and
        /// data type to the existing entry. Rows (3, 10, "Depth") and (7, 22, "Depth") therefore
        /// give one "Depth" entry that also records class 7 and definition 22.
        /// </summary>
        private SortedList<string, AttributeName> ListAttributes()
        {
            DbManager sessionParent = null;
            try
            {
                sessionParent = new DbManager(_dbSession.ConnectionString);

                var dbReader = sessionParent.ExecuteReader(Resources.Select_ObjectAttributes);
                var colClassId = dbReader.GetOrdinal("ClassId");
                var colAttributeDefId = dbReader.GetOrdinal("AttributeDefId");
                var colLabel = dbReader.GetOrdinal("Label");
                var colDataType = dbReader.GetOrdinal("DataType");

                var allAttributes = new SortedList<string, AttributeName>();

                while (dbReader.Read())
                {
                    var classId = dbReader.GetInt32(colClassId);
                    var attributeDefId = dbReader.GetInt32(colAttributeDefId);
                    var label = dbReader.GetString(colLabel);
                    var strDataType = dbReader.GetString(colDataType);
                    // The stored text must match a ZentafenDataType name exactly, in the same
                    // case, or Enum.Parse throws and the whole read fails.
                    var dataType = (ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), strDataType);

                    if (!allAttributes.TryGetValue(label, out var attributeName))
                    {
                        attributeName = new AttributeName(label, classId, attributeDefId, dataType);
                        allAttributes.Add(label, attributeName);
                    }
                    else
                    {
                        attributeName.ClassIds.Add(classId);
                        attributeName.AttributeDefIds.Add(attributeDefId);
                        attributeName.DataTypes.Add(dataType);
                    }
                }

                return allAttributes;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                return new SortedList<string, AttributeName>();
            }
            finally
            {
                // Runs on success and failure. sessionParent is still null if the DbManager
                // constructor threw.
                sessionParent?.Close();
            }
        }
		
		public ObservableCollection<TreeItemViewModel> FieldsTree { get; set; }

        internal TableFieldProperties TableFieldProperties { get; }
    }
}
