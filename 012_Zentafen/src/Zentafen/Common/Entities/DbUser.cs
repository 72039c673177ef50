using Zentafen.Db.Common;
using Zentafen.Db.Common.Interfaces;
using Zentafen.DbModel.Entities;
using Object = Zentafen.DbModel.Entities.Object;

namespace Zentafen.Common.Entities
{
    /// <summary>
    /// The user logged in to a database: a staff object whose username and password attributes
    /// match. A new DbUser is Invalid (no login).
    /// </summary>
    public class DbUser : IDbUser
    {
        public string Name { get; }
        public string Signature { get; }
        public int ObjectId { get; }
        public int PublicId { get; }
        public ZentafenUserType UserType { get; }
        public string Pwd { get; }
        public bool IsAdmin => UserType == ZentafenUserType.Administrator;

        public DbUser()
        {
            ObjectId = -1;
            PublicId = -1;
            Name = ZentafenUserType.Invalid.ToString();
            UserType = ZentafenUserType.Invalid;
        }

        /// <summary>
        /// Null unless the staff object's username and password equal signature and pwd; the
        /// group attribute equal to adminValue makes an administrator.
        /// </summary>
        public static DbUser GetDbUser(ISysDefs sysDefs, Object user, string signature, string pwd, string adminValue)
        {
            string userPwd = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId), true);
            string userSign = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId), true);
            if (string.IsNullOrEmpty(userPwd) || string.IsNullOrEmpty(userSign)
                || string.CompareOrdinal(userSign, signature) != 0 || string.CompareOrdinal(userPwd, pwd) != 0)
                return null;

            string group = user.GetStringAttributeValue(sysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId), true);
            return new DbUser(user, userSign, userPwd,
                string.CompareOrdinal(group, adminValue) == 0 ? ZentafenUserType.Administrator : ZentafenUserType.User);
        }

        private DbUser(Object user, string signature, string pwd, ZentafenUserType userType)
        {
            Name = user.Name;
            ObjectId = user.ObjectId;
            PublicId = user.PublicId;
            Signature = signature;
            Pwd = pwd;
            UserType = userType;
        }
    }
}
