/*
 * Represents one object named in an import file: it ties a public id and one-character class and
 * subclass codes to database definitions and records problems in Errors. Setting PublicId looks up
 * the stored object and copies its class and subclass. Setting ClassCode and then SubClassCode
 * resolves the definitions and checks them against that object. ClassCode must come first, because
 * the subclass lookup reads Class. SetGeoObjectParameters then uses the resolved subclass or class
 * to choose a geometry definition and a symbol, and equality and hashing depend only on PublicId.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport
{
    [DebuggerDisplay("Code={OriginalCode}, ClassCode={ClassCode}")]
    public class ZentafenCodedObject : IEquatable<ZentafenCodedObject>
    {
        /// <summary>
        /// Every lookup in this class goes through this session, so it must be assigned before
        /// PublicId is first set.
        /// </summary>
        private readonly IDbSession _dbSession;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _publicId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char? _classCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char? _subClassCode;

        /// <summary>
        /// The PublicId assignment below runs the setter, so Object is already looked up when the
        /// simpleCode check runs; with simpleCode true and no stored object, an error is recorded.
        /// </summary>
        public ZentafenCodedObject(IDbSession dbSession, int publicId, bool simpleCode)
        {
            _dbSession = dbSession;
            Errors = new ImportErrorList();

            // Set before PublicId so that the setter can turn it to true when the object is found.
            ExistingObject = false;
            PublicId = publicId;
            // Keeps the constructor value even if PublicId is reassigned later.
            OriginalPublicId = publicId;
            GeoObjects = [];
            SubClassErrorFromParse = string.Empty;

            if (simpleCode && Object == null)
            {
                Errors.Add(new ImportError(ImportErrorLevel.Error,
                    string.Format(Strings.ObjectWithIdDoesNotExist, publicId), 0));
            }
        }

        public int UniqueId { get; set; }
        public bool ExistingObject { get; set; }
        public ImportErrorList Errors { get; }
        public IObject? Object { get; set; }

        public List<IGeoObject> GeoObjects { get; set; }

        public int OriginalPublicId { get; }

        public string SubClassErrorFromParse { get; set; }

        public int PublicId
        {
            get { return _publicId; }
            // Each assignment queries the database; when no object is found, Object becomes null
            // while Class, SubClass and ExistingObject keep their earlier values.
            set
            {
                _publicId = value;
                Object = _dbSession.DbFacade.GetObjectByPublicId(_publicId);
                if (Object == null) return;
                Class = Object.Class;
                SubClass = Object.SubClass;
                ExistingObject = true;
            }
        }

        public IClassDef? Class { get; set; }

        public char? ClassCode
        {
            get => _classCode;
            internal set
            {
                _classCode = value;
                // Class is replaced on every set, overwriting the class copied from the stored
                // object; codes are compared case-insensitively in the current culture.
                Class = _dbSession.DbFacade.ListEntitiesOfIType<IClassDef>().FirstOrDefault(cd =>
                    string.Compare(cd.ObjectDef.Code, value.ToString(), StringComparison.CurrentCultureIgnoreCase) ==
                    0);

                // The checks run in order and the first that fires returns; for example, code 'X'
                // with no matching class gives only the does-not-exist error.
                if (_classCode != null && Class == null)
                {
                    Errors.Add(new ImportError(ImportErrorLevel.Error,
                        string.Format(Strings.ClassWithCode_0_DoesNotExist, _classCode), 0));
                    return;
                }

                // No code, no stored object and no class leaves the object unclassifiable.
                if (Object == null && Class == null)
                {
                    Errors.Add(new ImportError(ImportErrorLevel.Error, Strings.ClassCodeIsMissing, 0));
                    return;
                }

                // Both known but with different class ids: the error is kept and the two class
                // names are logged.
                if (Class != null && Object != null && Class.MetaId != Object.ClassId)
                {
                    Errors.Add(new ImportError(ImportErrorLevel.Error,
                        string.Format(Strings.ClassCodeMissmatch_0, Object.PublicId), 0));
                    Kernel32.DebugLog("ImportError -> ImpClass: {0} objClass: {1}", Class.Name, Object.Class.Name);
                }
            }
        }

        public ISubClassDef? SubClass { get; set; }

        public char? SubClassCode
        {
            get => _subClassCode;
            internal set
            {
                _subClassCode = value;

                // Without a resolved Class only the code is stored, and no subclass or error is
                // produced.
                if (Class == null) return;

                SubClass = Class.SubClassDefs.FirstOrDefault(scd =>
                    string.Compare(scd.ObjectDef.Code, value.ToString(), StringComparison.CurrentCultureIgnoreCase) ==
                    0);

                // An error is recorded only when a subclass code was given and either the current
                // class has no matching subclass or it differs from the existing object's subclass.
                if (_subClassCode == null) return;

                if (SubClass != null && Object != null && SubClass.MetaId != Object.SubClassId)
                {
                    Errors.Add(new ImportError(ImportErrorLevel.Error, Strings.SubClassCodeMissmatch, 0));
                    return;
                }

                if (SubClass != null) return;

                Errors.Add(new ImportError(ImportErrorLevel.Error,
                    string.Format(Strings.SubclassWithCode_0_DoesNotExist, _subClassCode), 0));
                // The same message is kept apart from Errors so it can be read on its own.
                SubClassErrorFromParse = string.Format(Strings.SubclassWithCode_0_DoesNotExist, _subClassCode);
            }
        }

        public ISymbolDef? SymbolDef { get; set; }
        public IGeoObjectDef? GeoObjectDef { get; set; }

        public IntrasisCodedRelation? IntrasisCodedRelation { get; set; }

        /// <summary>
        /// Returns null when there is no relation or rule; otherwise the text and direction depend
        /// on which end of the relation this object is.
        /// </summary>
        public RelationSelection? GetRelationSelection()
        {
            if (IntrasisCodedRelation?.RelationRule == null)
                return null;

            // Uses the overloaded ==, so any instance with the child's PublicId counts as the
            // child.
            if (this == IntrasisCodedRelation.Child)
            {
                return new RelationSelection(IntrasisCodedRelation.RelationRule,
                    IntrasisCodedRelation.RelationRule.RelationDef.ChildText, RelationDirection.ParentChild);
            }

            return new RelationSelection(IntrasisCodedRelation.RelationRule,
                IntrasisCodedRelation.RelationRule.RelationDef.ParentText, RelationDirection.ChildParent);
        }

        public bool CopyGeometryThroughRelation { get; set; }

        public string OriginalCode { get; set; }

        public string DisplayName()
        {
            // Class code "A" with id 12 gives "A12"; with no class the result is just "12".
            return Class == null ? PublicId.ToString(CultureInfo.InvariantCulture) : string.Format("{0}{1}", Class.ObjectDef.Code, PublicId);
        }

        /// <summary>
        /// Two nulls or the same reference are equal, one null is not, and otherwise the result
        /// falls to Equals, which compares PublicId.
        /// </summary>
        public static bool operator ==(ZentafenCodedObject? a, ZentafenCodedObject? b)
        {
            if (ReferenceEquals(a, b))
                return true;

            if (a is null || b is null)
                return false;


            return a.Equals(b);
        }

        public static bool operator !=(ZentafenCodedObject a, ZentafenCodedObject b)
        {
            return !(a == b);
        }

        public bool Equals(ZentafenCodedObject? other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return PublicId == other.PublicId;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as ZentafenCodedObject);
        }

        public override int GetHashCode()
        {
            // Built from PublicId alone to match Equals; id 5 gives 65541, and the value changes
            // whenever PublicId is reassigned.
            return 65536 + PublicId;
        }

        /// <summary>
        /// The geometry definition is sought on the subclass, then on the class, and only when
        /// there is no class among all definitions in the database; NotSet records an error and
        /// changes nothing.
        /// </summary>
        internal void SetGeoObjectParameters(GeoObjectType geoObjectType, int? symbolCode)
        {
            if (geoObjectType == GeoObjectType.NotSet)
            {
                Errors.Add(new ImportError(ImportErrorLevel.Error,
                    Strings.GeoObjectTypeNotSetDefaultValueProvided, -1));
                return;
            }

            if (SubClass != null)
            {
                GeoObjectDef = SubClass.ObjectDef.GeoObjectDefs.FirstOrDefault(gd => gd.GeoObjectType == geoObjectType);
            }

            // The class is consulted only when the subclass gave no match or there is no subclass.
            if (GeoObjectDef == null)
            {
                if (Class != null)
                {
                    GeoObjectDef = Class.ObjectDef.GeoObjectDefs.FirstOrDefault(gd => gd.GeoObjectType == geoObjectType);
                }
            }

            // The database-wide fallback applies only without a class, so a class lacking this
            // geometry type leads to the error at the end.
            if (GeoObjectDef == null && Class == null)
            {
                GeoObjectDef = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>()
                    .FirstOrDefault(gd => gd.GeoObjectType == geoObjectType);
            }

            // When no definition for this geometry type is found, no symbol is chosen and an
            // error is added.
            if (GeoObjectDef != null)
            {
                // A symbol is chosen only when a class is known; otherwise SymbolDef is left as it
                // was.
                if (Class != null)
                {
                    if (symbolCode != null)
                    {
                        // A symbol matches when its code, written with the invariant culture,
                        // equals the requested code and it belongs to the chosen geometry
                        // definition; code 3 on another geometry type does not match.
                        SymbolDef = Class.SymbolDefs.FirstOrDefault(sd =>
                        {
                            if (sd.Code != null)
                            {
                                if (sd.Code.Value.ToString(CultureInfo.InvariantCulture) ==
                                    symbolCode.ToString())
                                    return sd.GeoDef.MetaId == this.GeoObjectDef.MetaId;
                            }

                            return false;
                        });

                        if (SymbolDef == null)
                        {
                            Errors.Add(new ImportError(ImportErrorLevel.Error,
                                string.Format(Strings.SymbolWithCode_0_DoesNotExistForGeoObjectType_1,
                                    symbolCode, (int)geoObjectType), -1));
                            return;
                        }
                    }
                    else
                    {
                        // With no symbol code, the class default for this geometry definition is
                        // used, and a missing default gives null with no error.
                        SymbolDef = Class.DefaultSymbolDefs.FirstOrDefault(sd =>
                            sd.GeoDef.MetaId == GeoObjectDef.MetaId);
                    }
                }
            }
            else
            {
                // The message shows the geometry type as its integer value.
                Errors.Add(new ImportError(ImportErrorLevel.Error,
                    string.Format(Strings.GeoObjectType_0_DoesNotBelongToClassOrSubclass, (int)geoObjectType), -1));
            }
        }
    }
}
