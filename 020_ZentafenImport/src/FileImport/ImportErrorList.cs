/*
 * Holds the errors for one object and derives summaries from them: the highest level, whether that
 * level is Error, a joined message and the first error at the highest level. Levels are compared
 * by their numeric enum values. ToNonDeletableList picks out the mismatch errors that
 * ErrorList.Remove keeps.
 */
using System.Collections.Generic;
using System.Linq;

using Zentafen.Translations;

namespace Zentafen.Import.FileImport
{
    public class ImportErrorList : List<ImportError>
    {
        public ImportErrorLevel HighestErrorLevel
        {
            get
            {
                // Starting at None means an empty list reports None, and entries at None or lower
                // never raise the level.
                var level = ImportErrorLevel.None;
                foreach (var ie in this)
                {
                    if ((int)ie.Level > (int)level)
                    {
                        level = ie.Level;
                    }
                }
                return level;
            }
        }

        public bool HasError(ImportError error)
        {
            // Matches on description, level and object id rather than on reference, so a
            // separately built error with the same three values counts as present.
            return this.FirstOrDefault(e => e.Description == error.Description
                                            && e.Level == error.Level
                                            && e.ObjectId == error.ObjectId) != null;
        }

        public bool ContainsErrors
        {
            get { return HighestErrorLevel == ImportErrorLevel.Error; }
        }

        public string BundledErrorMessage
        {
            get
            {
                // Null for an empty list; otherwise the descriptions joined with CRLF in insertion
                // order.
                return !this.Any() ? null : string.Join("\r\n", this.Select(ie => ie.Description));
            }
        }

        public ImportError GetHighestImportError()
        {
            var level = ImportErrorLevel.None;
            ImportError importError = null;
            foreach (var ie in this)
            {
                // The strict comparison keeps the first error found at the highest level; the
                // method returns null when the list is empty or holds nothing above None.
                if ((int)ie.Level > (int)level)
                {
                    level = ie.Level;
                    importError = ie;
                }
            }
            return importError;
        }

        public ImportErrorList ToNonDeletableList()
        {
            var list = new ImportErrorList();

            // Keeps Error-level entries whose description equals one of the two translated
            // mismatch messages; the new list holds the same error instances.
            foreach (var error in this.Where(ie => ie.Level == ImportErrorLevel.Error
                                              && (ie.Description == Strings.ObjectsNotOfSameClass_ReviewImplog
                                                  || ie.Description == Strings.ObjectsNotOfSameSubClass_ReviewImplog)))
            {
                list.Add(error);
            }

            return list;
        }
    }
}
