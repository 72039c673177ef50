/*
 * Lists the third-party libraries this component uses, each with a version and project link, for
 * display as software info. Each entry reads its version from the assembly of one representative
 * type in that library, so the type chosen decides which assembly is reported. PdfSharp and its
 * Xps converter use GetAssemblyVersion with the argument 3. System.Management uses the
 * informational version, and the two WCF packages call GetAssemblyVersion without the extra
 * argument.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Security.Tokens;
using System.Management;
using PdfSharp;
using PdfSharp.Xps;
using Zentafen.SystemUtils;

namespace Zentafen.UIComponents
{
    public class UIComponentsSoftwareInfoSource : ISoftwareInfoSource
    {
        public List<SoftwareInfo> BuildSoftwareInfo()
        {
            var verList = new List<SoftwareInfo>();

            string ver = SoftwareInfo.GetAssemblyVersion(typeof(PdfSharpProductVersionInformation), 3);
            verList.Add(new SoftwareInfo("DotNetProjects.PdfSharp", ver, "https://github.com/dotnetprojects/PdfSharp"));

            ver = SoftwareInfo.GetAssemblyVersion(typeof(XpsConverter), 3);
            verList.Add(new SoftwareInfo("DotNetProjects.PdfSharp.Xps", ver, "https://github.com/dotnetprojects/PdfSharp"));

            ver = SoftwareInfo.GetAssemblyInfoVersion(typeof(ManagementClass));
            verList.Add(new SoftwareInfo("System.Management", ver, "https://dot.net/"));

            // NetHttpBinding and SecureConversationSecurityTokenParameters stand in for their
            // packages; if either type moves to another assembly, the reported version follows it.
            ver = SoftwareInfo.GetAssemblyVersion(typeof(NetHttpBinding));
            verList.Add(new SoftwareInfo("System.ServiceModel.Http", ver, "https://github.com/dotnet/wcf"));

            ver = SoftwareInfo.GetAssemblyVersion(typeof(SecureConversationSecurityTokenParameters));
            verList.Add(new SoftwareInfo("System.ServiceModel.Primitives", ver, "https://github.com/dotnet/wcf"));

            return verList;
        }
    }
}
