// Stand-in for the ZalraVo update service, which is not part of this commit: it answers the SOAP 1.2 messages that the client's https binding with message credentials sends.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using ZalraVo.Update.UpdateServiceContract;

namespace ZalraVo.Update.UpdateService
{
    /// <summary>
    /// Listens on https://{host}:{port}{path} with the given certificate; port 0 takes a free port.
    /// The client first asks for a security context (WS-SecureConversation) with its user name,
    /// then sends each operation of IUpdateService under that context, and cancels it on close.
    /// Parameters and results are written as WCF's data contract serializer writes them. The
    /// transport is what protects the messages here, so the context's signatures are not checked.
    /// </summary>
    public sealed class SoapHost : IDisposable
    {
        private const string SoapNamespace = "http://www.w3.org/2003/05/soap-envelope";
        private const string AddressingNamespace = "http://www.w3.org/2005/08/addressing";
        private const string UtilityNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string SecurityNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string TrustNamespace = "http://schemas.xmlsoap.org/ws/2005/02/trust";
        private const string ContextNamespace = "http://schemas.xmlsoap.org/ws/2005/02/sc";
        private const string IssueAction = TrustNamespace + "/RST/SCT";
        private const string CancelAction = TrustNamespace + "/RST/SCT/Cancel";
        private const string ServiceNamespace = "http://tempuri.org/";
        private readonly WebApplication _app;
        private readonly IUpdateService _service;

        public SoapHost(IUpdateService service, string host, int port, string path, X509Certificate2 certificate)
        {
            _service = service;
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Parse(host), port, listen => listen.UseHttps(certificate)));
            _app = builder.Build();
            _app.MapPost(path, Answer);
            _app.StartAsync().GetAwaiter().GetResult();
            Address = _app.Urls.First() + path;
        }

        public string Address { get; }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }

        private async Task Answer(HttpContext context)
        {
            var envelope = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted)).Root;
            var header = envelope.Element(XName.Get("Header", SoapNamespace));
            var action = header.Element(XName.Get("Action", AddressingNamespace)).Value;
            var messageId = header.Element(XName.Get("MessageID", AddressingNamespace))?.Value;

            MemoryStream body;
            try
            {
                if (action == IssueAction)
                    body = Write(writer => WriteContext(writer, messageId));
                else if (action == CancelAction)
                    body = Write(writer => WriteCancelled(writer, messageId));
                else
                    body = Write(writer => Invoke(envelope.Element(XName.Get("Body", SoapNamespace)).Elements().First(), writer, action, messageId));
            }
            catch (Exception exception)
            {
                body = Write(writer => WriteFault(writer, messageId, (exception as TargetInvocationException)?.InnerException ?? exception));
                context.Response.StatusCode = 500;
            }
            context.Response.ContentType = "application/soap+xml; charset=utf-8";
            context.Response.ContentLength = body.Length;
            await body.CopyToAsync(context.Response.Body);
        }

        private static MemoryStream Write(Action<XmlDictionaryWriter> write)
        {
            var body = new MemoryStream();
            using (var writer = XmlDictionaryWriter.CreateTextWriter(body, System.Text.Encoding.UTF8, false))
                write(writer);
            body.Position = 0;
            return body;
        }

        /// <summary>
        /// Issues a security context: a new identifier, the server's half of the key entropy and
        /// the context's lifetime.
        /// </summary>
        private static void WriteContext(XmlDictionaryWriter writer, string messageId)
        {
            var now = DateTime.UtcNow;
            WriteStart(writer, TrustNamespace + "/RSTR/SCT", messageId, now);
            writer.WriteStartElement("t", "RequestSecurityTokenResponse", TrustNamespace);
            writer.WriteElementString("t", "TokenType", TrustNamespace, ContextNamespace + "/sct");
            writer.WriteStartElement("t", "RequestedSecurityToken", TrustNamespace);
            writer.WriteStartElement("c", "SecurityContextToken", ContextNamespace);
            writer.WriteAttributeString("u", "Id", UtilityNamespace, "uuid-" + Guid.NewGuid());
            writer.WriteElementString("c", "Identifier", ContextNamespace, "urn:uuid:" + Guid.NewGuid());
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("t", "RequestedProofToken", TrustNamespace);
            writer.WriteElementString("t", "ComputedKey", TrustNamespace, TrustNamespace + "/CK/PSHA1");
            writer.WriteEndElement();
            writer.WriteStartElement("t", "Entropy", TrustNamespace);
            writer.WriteStartElement("t", "BinarySecret", TrustNamespace);
            writer.WriteAttributeString("Type", TrustNamespace + "/Nonce");
            writer.WriteString(Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("t", "Lifetime", TrustNamespace);
            writer.WriteElementString("u", "Created", UtilityNamespace, XmlConvert.ToString(now, XmlDateTimeSerializationMode.Utc));
            writer.WriteElementString("u", "Expires", UtilityNamespace, XmlConvert.ToString(now.AddHours(10), XmlDateTimeSerializationMode.Utc));
            writer.WriteEndElement();
            writer.WriteElementString("t", "KeySize", TrustNamespace, "256");
            WriteEnd(writer);
        }

        private static void WriteCancelled(XmlDictionaryWriter writer, string messageId)
        {
            WriteStart(writer, TrustNamespace + "/RSTR/SCT/Cancel", messageId, DateTime.UtcNow);
            writer.WriteStartElement("t", "RequestSecurityTokenResponse", TrustNamespace);
            writer.WriteElementString("t", "RequestedTokenCancelled", TrustNamespace, null);
            WriteEnd(writer);
        }

        private void Invoke(XElement call, XmlDictionaryWriter writer, string action, string messageId)
        {
            using var reader = XmlDictionaryReader.CreateDictionaryReader(call.CreateReader());
            reader.MoveToContent();
            var operation = typeof(IUpdateService).GetMethod(reader.LocalName)
                ?? throw new InvalidOperationException("No operation " + reader.LocalName);
            var parameters = operation.GetParameters();
            var arguments = new object[parameters.Length];
            var empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            for (int i = 0; i < parameters.Length && !empty; i++)
            {
                reader.MoveToContent();
                if (reader.IsStartElement(parameters[i].Name, ServiceNamespace))
                    arguments[i] = new DataContractSerializer(parameters[i].ParameterType, parameters[i].Name, ServiceNamespace).ReadObject(reader);
            }
            var result = operation.Invoke(_service, arguments);

            WriteStart(writer, action + "Response", messageId, DateTime.UtcNow);
            writer.WriteStartElement(operation.Name + "Response", ServiceNamespace);
            if (operation.ReturnType != typeof(void))
                new DataContractSerializer(operation.ReturnType, operation.Name + "Result", ServiceNamespace).WriteObject(writer, result);
            WriteEnd(writer);
        }

        private static void WriteFault(XmlDictionaryWriter writer, string messageId, Exception exception)
        {
            WriteStart(writer, AddressingNamespace + "/soap/fault", messageId, DateTime.UtcNow);
            writer.WriteStartElement("s", "Fault", SoapNamespace);
            writer.WriteStartElement("s", "Code", SoapNamespace);
            writer.WriteElementString("s", "Value", SoapNamespace, "s:Receiver");
            writer.WriteEndElement();
            writer.WriteStartElement("s", "Reason", SoapNamespace);
            writer.WriteStartElement("s", "Text", SoapNamespace);
            writer.WriteAttributeString("xml", "lang", null, "en");
            writer.WriteString(exception.Message);
            writer.WriteEndElement();
            writer.WriteEndElement();
            WriteEnd(writer);
        }

        /// <summary>
        /// The envelope up to the body: the reply's action, the request it answers and the
        /// security header's timestamp, which the client requires on every reply.
        /// </summary>
        private static void WriteStart(XmlDictionaryWriter writer, string action, string messageId, DateTime now)
        {
            writer.WriteStartElement("s", "Envelope", SoapNamespace);
            writer.WriteStartElement("s", "Header", SoapNamespace);
            writer.WriteStartElement("a", "Action", AddressingNamespace);
            writer.WriteAttributeString("s", "mustUnderstand", SoapNamespace, "1");
            writer.WriteString(action);
            writer.WriteEndElement();
            if (messageId != null)
                writer.WriteElementString("a", "RelatesTo", AddressingNamespace, messageId);
            writer.WriteStartElement("o", "Security", SecurityNamespace);
            writer.WriteAttributeString("s", "mustUnderstand", SoapNamespace, "1");
            writer.WriteStartElement("u", "Timestamp", UtilityNamespace);
            writer.WriteAttributeString("u", "Id", UtilityNamespace, "_0");
            writer.WriteElementString("u", "Created", UtilityNamespace, XmlConvert.ToString(now, XmlDateTimeSerializationMode.Utc));
            writer.WriteElementString("u", "Expires", UtilityNamespace, XmlConvert.ToString(now.AddMinutes(5), XmlDateTimeSerializationMode.Utc));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("s", "Body", SoapNamespace);
        }

        private static void WriteEnd(XmlDictionaryWriter writer)
        {
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
