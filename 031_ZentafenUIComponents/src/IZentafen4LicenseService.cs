using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using Zentafen.LicenseWCFService;

[GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
[ServiceContractAttribute(ConfigurationName="IZentafen4LicenseService")]
public interface IZentafen4LicenseService
{
    [OperationContractAttribute(Action="http://tempuri.org/IZentafen4LicenseService/GetLicense", ReplyAction="http://tempuri.org/IZentafen4LicenseService/GetLicenseResponse")]
    Task<bool> GetLicenseAsync(string user);

    [OperationContractAttribute(Action="http://tempuri.org/IZentafen4LicenseService/KeepLicenseAlive", ReplyAction="http://tempuri.org/IZentafen4LicenseService/KeepLicenseAliveResponse")]
    Task<bool> KeepLicenseAliveAsync(string user);

    [OperationContractAttribute(Action="http://tempuri.org/IZentafen4LicenseService/ReturnLicense", ReplyAction="http://tempuri.org/IZentafen4LicenseService/ReturnLicenseResponse")]
    Task ReturnLicenseAsync(string user);

    [OperationContractAttribute(Action="http://tempuri.org/IZentafen4LicenseService/GetUsageInfo", ReplyAction="http://tempuri.org/IZentafen4LicenseService/GetUsageInfoResponse")]
    Task<LicenseUsage> GetUsageInfoAsync();
}
