/*
 * Collects import errors per object id in a sorted list whose values are ImportErrorList
 * instances. AddSingleObject appends to an existing list or creates one. ObjectHasErrors checks an
 * object and its geo objects for Error-level entries. Remove clears an object's errors, but by
 * default keeps the class and subclass mismatch errors.
 */
using System.Collections.Generic;
using System.Linq;

using Zentafen.Db.Common;

namespace Zentafen.Import.FileImport
{
    public class ErrorList : SortedList<int, ImportErrorList>
    {

        /// <summary>
        /// Duplicates are not filtered, so the same error added twice appears twice in that key's
        /// list.
        /// </summary>
        public void AddSingleObject(int key, ImportError value)
        {
            if (Keys.Contains(key))
            {
                this[key].Add(value);
                return;
            }

            var errorList = new ImportErrorList();
            errorList.Add(value);
            Add(key, errorList);
        }

        /// <summary>
        /// Returns true when the object's own list (keyed by UniqueId) or the list of any of its
        /// geo objects (keyed by PublicId) contains an Error-level entry. Entries below Error level
        /// alone, or no entries at all, give false.
        /// </summary>
        public bool ObjectHasErrors(ZentafenCodedObject obj)
        {
            var objectKey = obj.UniqueId;
            var objectHasErrors = false;

            if (Keys.Contains(objectKey))
            {
                if (!this[objectKey].ContainsErrors)
                {
                    // When the object's own list has no errors, its geo objects decide; the loop
                    // does not stop at the first hit.
                    if (obj.GeoObjects.Count > 0)
                    {
                        foreach (var geoObj in obj.GeoObjects)
                        {
                            if (Keys.Contains(geoObj.Object.PublicId))
                            {
                                if (this[geoObj.Object.PublicId].ContainsErrors)
                                {
                                    objectHasErrors = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    objectHasErrors = true;
                }
            }
            else if (obj.GeoObjects.Count > 0)
            {
                foreach (var geoObj in obj.GeoObjects)
                {
                    if (Keys.Contains(geoObj.Object.PublicId))
                    {
                        if (this[geoObj.Object.PublicId].ContainsErrors)
                        {
                            objectHasErrors = true;
                        }
                    }
                }
            }

            return objectHasErrors;
        }

        /// <summary>
        /// This method handles the removal of all object import errors,
        /// where they exist, with the exception of errors that cannot be 
        /// overwritten.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="disableNonDeletable"></param>
        /// <returns></returns>
        public bool Remove(int key, bool disableNonDeletable = false)
        {
            // Returns false only when the key has no list. Both removal paths return true, whether
            // the key was dropped or trimmed.
            if (!Keys.Contains(key))
                return false;

            // Passing true drops the whole list, including the mismatch errors that the default
            // path keeps.
            if (disableNonDeletable)
            {
                base.Remove(key);
                return true;
            }

            var nonDeletableOnlyErrorList = this[key];

            nonDeletableOnlyErrorList = nonDeletableOnlyErrorList.ToNonDeletableList();

            // The key is given the filtered list, or removed when nothing is left, so this path
            // never leaves a key mapped to an empty list.
            if (nonDeletableOnlyErrorList.Any())
                this[key] = nonDeletableOnlyErrorList;
            else
                base.Remove(key);

            return true;
        }
    }
}
