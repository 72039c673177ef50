// Stands in for CoreWCF.Primitives (CoreWCF.Configuration, CoreWCF.Channels): UseServiceModel maps
// each endpoint address to a dispatcher that reads a SOAP 1.1 request, calls the contract method
// named by the SOAPAction header on the service (the registered instance, else a new one) and
// writes the result, both with DataContractSerializer.
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using CoreWCF.Channels;

namespace CoreWCF.Channels
{
    public abstract class Binding
    {
    }
}

namespace CoreWCF.Configuration
{
    public interface IServiceBuilder
    {
        IServiceBuilder AddService<TService>() where TService : class;

        IServiceBuilder AddServiceEndpoint<TService, TContract>(Binding binding, string address);
    }

    public static class ServiceModelApplicationBuilderExtensions
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        public static IApplicationBuilder UseServiceModel(this IApplicationBuilder app, Action<IServiceBuilder> configureServices)
        {
            var builder = new ServiceBuilder();
            configureServices(builder);
            foreach (var (service, contract, address) in builder.Endpoints)
                app.Map(address.TrimEnd('/'), a => a.Run(context => Dispatch(context, service, contract)));
            return app;
        }

        private static async Task Dispatch(HttpContext context, Type service, Type contract)
        {
            string action = context.Request.Headers["SOAPAction"].ToString().Trim('"');
            string name = action[(action.LastIndexOf('/') + 1)..];
            MethodInfo method = contract.GetMethod(name);
            if (method == null)
            {
                context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                return;
            }
            string ns = "http://tempuri.org/";

            var request = new MemoryStream();
            await context.Request.Body.CopyToAsync(request);
            request.Position = 0;
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            using (XmlReader reader = XmlReader.Create(request))
            {
                reader.ReadToFollowing("Body", SoapNs);
                reader.ReadStartElement();
                reader.MoveToContent();
                if (!reader.IsEmptyElement)
                {
                    reader.ReadStartElement();
                    for (int i = 0; i < parameters.Length; i++)
                        args[i] = new DataContractSerializer(parameters[i].ParameterType, parameters[i].Name, ns).ReadObject(reader);
                }
            }

            object instance = context.RequestServices.GetService(service) ?? Activator.CreateInstance(service);
            object result = method.Invoke(instance, args);

            var response = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(response, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("s", "Envelope", SoapNs);
                writer.WriteStartElement("s", "Body", SoapNs);
                writer.WriteStartElement(name + "Response", ns);
                if (method.ReturnType != typeof(void))
                    new DataContractSerializer(method.ReturnType, name + "Result", ns).WriteObject(writer, result);
                writer.WriteEndDocument();
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.Body.WriteAsync(response.ToArray());
        }

        private class ServiceBuilder : IServiceBuilder
        {
            public List<(Type Service, Type Contract, string Address)> Endpoints { get; } = new();

            public IServiceBuilder AddService<TService>() where TService : class => this;

            public IServiceBuilder AddServiceEndpoint<TService, TContract>(Binding binding, string address)
            {
                Endpoints.Add((typeof(TService), typeof(TContract), address));
                return this;
            }
        }
    }
}
