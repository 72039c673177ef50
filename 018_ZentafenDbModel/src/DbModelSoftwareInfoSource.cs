/*
 * Reports the two NHibernate libraries the data model uses as software info entries. Each entry
 * pairs a library name with a version taken, through SoftwareInfo.GetAssemblyVersion, from the
 * assembly of a type that library defines, plus a project link.
 */
using System.Collections.Generic;
using Zentafen.SystemUtils;
using NHibernate.Validator.Engine;

namespace Zentafen.DbModel
{
    public class DbModelSoftwareInfoSource : ISoftwareInfoSource
    {
        public List<SoftwareInfo> BuildSoftwareInfo()
        {
            List<SoftwareInfo> result = new List<SoftwareInfo>();

            string version = SoftwareInfo.GetAssemblyVersion(typeof(NHibernate.EmptyInterceptor), 3);
            result.Add(new SoftwareInfo("NHibernate", version, "https://sourceforge.net/projects/nhibernate/"));

            version = SoftwareInfo.GetAssemblyVersion(typeof(ClassValidator), 3);
            result.Add(new SoftwareInfo("NHibernate.Validator", version, "https://github.com/nhibernate/nhibernate-validator"));

            return result;
        }
    }
}
