/*
 * Holds the state shared by the import wizard's steps: start time, file type, storage action, the
 * files to import and the objects picked per relation selection. File type defaults to Individual,
 * and several setters are internal, so only code in this assembly can change them.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zentafen.Import.FileImport;

namespace Zentafen.IntrasisApp.Wizards.Import
{
    public class ImportData
    {
        private int _uniqueObjectId;

        public int UniqueObjectId
        {
            get
            {
                // Each read increments before returning, so after the constructor sets 0 the first
                // read yields 1 and the next 2; even a debugger or binding read uses up a number.
                _uniqueObjectId++;
                return _uniqueObjectId;
            }
            private set => _uniqueObjectId = value;
        }

        public DateTime SessionStartTime { get; }

        public ImportFileType ImportFileType { get; internal set; }

        public bool UpdateOnly { get; set; }

        public string FileCreator { get; internal set; }

        public IObject ImportFileObject { get; internal set; }

        public IDictionary<RelationSelection, IList<IObject>> ImportFileRelations { get; }

        public ObservableCollection<IImportFile> ImportFiles { get; }

        public ImportFileStorageAction StorageAction { get; internal set; }

        public ImportData()
        {
            SessionStartTime = DateTime.Now;
            ImportFiles = new ObservableCollection<IImportFile>();
            ImportFileType = ImportFileType.Individual;
            UniqueObjectId = 0;
            ImportFileRelations = new Dictionary<RelationSelection, IList<IObject>>();
        }
    }
}
