[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
public class Zentafen4LicenseServiceClient : System.ServiceModel.ClientBase<IZentafen4LicenseService>, IZentafen4LicenseService {
    
    public Zentafen4LicenseServiceClient() : 
            base(Zentafen4LicenseServiceClient.GetDefaultBinding(), Zentafen4LicenseServiceClient.GetDefaultEndpointAddress()) {
        this.Endpoint.Name = EndpointConfiguration.BasicHttpBinding_IZentafen4LicenseService.ToString();
    }
    
    public Zentafen4LicenseServiceClient(EndpointConfiguration endpointConfiguration) : 
            base(Zentafen4LicenseServiceClient.GetBindingForEndpoint(endpointConfiguration), Zentafen4LicenseServiceClient.GetEndpointAddress(endpointConfiguration)) {
        this.Endpoint.Name = endpointConfiguration.ToString();
    }
    
    public Zentafen4LicenseServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
            base(Zentafen4LicenseServiceClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        this.Endpoint.Name = endpointConfiguration.ToString();
    }
    
    public Zentafen4LicenseServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(Zentafen4LicenseServiceClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        this.Endpoint.Name = endpointConfiguration.ToString();
    }
    
    public Zentafen4LicenseServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public System.Threading.Tasks.Task<bool> GetLicenseAsync(string user) {
        return base.Channel.GetLicenseAsync(user);
    }
    
    public System.Threading.Tasks.Task<bool> KeepLicenseAliveAsync(string user) {
        return base.Channel.KeepLicenseAliveAsync(user);
    }

    public System.Threading.Tasks.Task ReturnLicenseAsync(string user) {
        return base.Channel.ReturnLicenseAsync(user);
    }
    
    public System.Threading.Tasks.Task<Zentafen.LicenseWCFService.LicenseUsage> GetUsageInfoAsync() {
        return base.Channel.GetUsageInfoAsync();
    }
    
    public virtual System.Threading.Tasks.Task OpenAsync() {
        return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
    }
    
    private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
        if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IZentafen4LicenseService)) {
            System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
            result.MaxBufferSize = int.MaxValue;
            result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            result.MaxReceivedMessageSize = 2147483647;
            result.AllowCookies = true;
            return result;
        }
        throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
    }
    
    private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
        if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IZentafen4LicenseService)) {
            // The service address is a setting (environment variable ZENTAFEN_LICENSE_SERVICE_URL), on this computer by default.
            return new System.ServiceModel.EndpointAddress(System.Environment.GetEnvironmentVariable("ZENTAFEN_LICENSE_SERVICE_URL") ?? "http://localhost:5000/LicenseWCFService/Zentafen4LicenseService/");
        }
        throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
    }
    
    private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
        return Zentafen4LicenseServiceClient.GetBindingForEndpoint(EndpointConfiguration.BasicHttpBinding_IZentafen4LicenseService);
    }
    
    private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
        return Zentafen4LicenseServiceClient.GetEndpointAddress(EndpointConfiguration.BasicHttpBinding_IZentafen4LicenseService);
    }
    
    public enum EndpointConfiguration {
        
        BasicHttpBinding_IZentafen4LicenseService,
    }
}
