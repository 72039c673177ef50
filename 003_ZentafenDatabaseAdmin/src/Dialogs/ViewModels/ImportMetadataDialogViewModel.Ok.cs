/*
 * Runs the dialog's OK inside one read-committed transaction. For each checked template class it
 * creates a new class under the chosen information group, plus a subclass for each of that class's
 * checked subclass children. In the other import type it creates a new subclass under the chosen
 * class for each checked template subclass. The local Import fills each new definition from its
 * template. Any exception rolls everything back and is rethrown, and only a commit sets
 * DialogResult.
 */
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.DbModel.Entities;

namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels
{
    public partial class ImportMetadataDialogViewModel
    {
        /// <summary>
        /// Imports the checked template classes (with their checked subclasses) into the selected
        /// information group, or the checked template subclasses into the selected class, in one
        /// transaction, and closes the dialog with OK.
        /// </summary>
        private void OkAction(object param)
        {
            IMetaDAO metaDao = _dbSession.DbFacade.MetaDAO;
            IVersionReference verRef = metaDao.GetMetadataVersionReference();
            // These four maps are created once per OK and passed to every CloneObjectDef call, so
            // whatever it records in them is shared by all classes and subclasses of this import.
            var attributeDefs = new Dictionary<int, AttributeDef>();
            var alternativeDefs = new Dictionary<int, AlternativeDef>();
            var attributeMembers = new Dictionary<int, AttributeMember>();
            var altMembers = new Dictionary<int, AlternativeMember>();

            void Import(IObjectDef source, ObjectDef target)
            {
                CloneDefinitionValues(source.Definition, target.Definition);
                CloneObjectDef(target, source, verRef, metaDao, attributeDefs, alternativeDefs, attributeMembers, altMembers);
            }

            var transaction = _dbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
            try
            {
                foreach (MetaTempTreeItemViewModel item in TreeItems.Where(i => i.IsChecked))
                {
                    if (CurrentImportType == ImportType.ClassDefImport)
                    {
                        // The group is looked up again for each checked item. First throws when no
                        // information group has that name, which rolls back everything already
                        // created in this transaction.
                        InfoGroupDef infoGroup = _dbSession.DbFacade.ListEntitiesOfType<InfoGroupDef>().First(igd => igd.Name == SelectedImportTarget);
                        var classDef = (ClassDef)metaDao.CreateClassDef(item.ClassDef.Name, item.ClassDef.ObjectDef.Code, infoGroup, verRef);
                        Import(item.ClassDef.ObjectDef, classDef.ObjectDef);
                        // Only children of checked classes are walked here, so a checked subclass
                        // under an unchecked class is not imported.
                        foreach (MetaTempTreeItemViewModel sub in item.Children.Where(c => c.SubClassDef != null && c.IsChecked))
                        {
                            var subClassDef = (SubClassDef)metaDao.CreateSubClassDef(sub.SubClassDef.Name, sub.SubClassDef.ObjectDef.Code, classDef, verRef);
                            Import(sub.SubClassDef.ObjectDef, subClassDef.ObjectDef);
                        }
                    }
                    else
                    {
                        ClassDef classDef = _dbSession.DbFacade.ListEntitiesOfType<ClassDef>().First(cd => cd.Name == SelectedImportTarget);
                        var subClassDef = (SubClassDef)metaDao.CreateSubClassDef(item.SubClassDef.Name, item.SubClassDef.ObjectDef.Code, classDef, verRef);
                        Import(item.SubClassDef.ObjectDef, subClassDef.ObjectDef);
                    }
                }
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            DialogResult = true;
        }
    }
}
