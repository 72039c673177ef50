/*
 * Builds a read-only user record, either as a guest or from a stored user object whose username
 * and password attributes match the given credentials exactly. The admin role comes from comparing
 * the user's group attribute with a supplied value.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Interfaces;
using Object = Zentafen.DataAccess.Entities.Object;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// A User object containing the infomartion of a user in a DBA.
    /// </summary>
    public class DbaUser : IDbUser
    {
        public string Name { get; }

        public string Signature { get; }

        public int ObjectId { get; }

        public int PublicId { get; }

        public ZentafenUserType UserType { get; }

        public string Pwd { get; }

        public bool IsAdmin => this.UserType == ZentafenUserType.Admin;

        /// <summary>
        /// Guest user with -1 ids and null password and signature.
        /// </summary>
        public DbaUser()
        {
            this.ObjectId = -1;
            this.PublicId = -1;
            this.Name = ZentafenUserType.Guest.ToString();
            this.UserType = ZentafenUserType.Guest;
        }

        #region Factory method

        /// <summary>
        /// Returns null when either stored credential is null or empty, or when it differs from the
        /// given one under ordinal comparison, which is case-sensitive; only a full match creates a
        /// user.
        /// </summary>
        public static DbaUser GetDbUser(ISysDefs sysDefs, Object user, string signature, string pwd, string adminValue)
        {
            // Check username and password
            string userPwd = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId), true);
            string userSign = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId), true);

            if (string.IsNullOrEmpty(userPwd) || string.IsNullOrEmpty(userSign))
            {
                return null;
            }

            if (string.CompareOrdinal(userSign, signature) != 0 || string.CompareOrdinal(userPwd, pwd) != 0)
            {
                return null;
            }

            return new DbaUser(sysDefs, user, adminValue);
        }

        private DbaUser(ISysDefs sysDefs, Object user, string adminValue)
        {
            this.Name = user.Name;
            this.ObjectId = user.ObjectId;
            this.PublicId = user.PublicId;

            // Admin when the group text equals adminValue ordinally; CompareOrdinal treats two
            // nulls as equal and null versus text as different.
            string userGroup = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId), false);
            this.UserType = string.CompareOrdinal(userGroup, adminValue) == 0 ? ZentafenUserType.Admin : ZentafenUserType.User;
            // Password and signature are read again, this time with false as the second argument.
            this.Pwd = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId), false);
            this.Signature = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId), false);
        }

        #endregion
    }
}
