/*
 * A composite key of three integer ids with value equality, so two instances holding the same ids
 * compare equal and hash alike wherever they serve as keys.
 */
using System;

namespace Zentafen.DbModel.Entities
{
    public class AlternativeMemberId
	{
        #region public properties

        public Int32 AlternativeDefId { get; set; }
        public Int32 ObjectDefId { get; set; }
        public Int32 AttributeDefId { get; set; }

        #endregion

        #region Constructors

        public AlternativeMemberId(Int32 alternativeDefId, Int32 objectDefId, Int32 attributeDefId)
        {
            AlternativeDefId = alternativeDefId;
            ObjectDefId = objectDefId;
            AttributeDefId = attributeDefId;
        }

        #endregion

        #region Equality members

        public override int GetHashCode()
        {
            // Id order doesn't change the hash: (1,2,3) and (3,2,1) both give 1^2^3 = 0, and
            // Equals still tells them apart.
            return AlternativeDefId ^ ObjectDefId ^ AttributeDefId;
        }

        public override bool Equals(object x)
        {
            // Any object that isn't an AlternativeMemberId becomes null here, so the comparison
            // returns false.
            return Equals(x as AlternativeMemberId);
        }

        public bool Equals(AlternativeMemberId x)
        {
            if (x == null)
                return false;

            // All three ids must match, position by position.
            return (x.AlternativeDefId == AlternativeDefId) &&
                   (x.ObjectDefId == ObjectDefId) &&
                   (x.AttributeDefId == AttributeDefId);
        }
        #endregion
    }
}
