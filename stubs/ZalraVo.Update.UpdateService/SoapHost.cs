// Stand-in for the ZalraVo update service, which is not part of this commit: it answers the SOAP 1.1 messages that the client's plain http binding sends.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using ZalraVo.Update.UpdateServiceContract;

namespace ZalraVo.Update.UpdateService
{
    /// <summary>
    /// Listens on http://{host}:{port}{path}; port 0 takes a free port. Each request names an
    /// operation of IUpdateService in its body; its parameters and result are written as WCF's
    /// data contract serializer writes them.
    /// </summary>
    public sealed class SoapHost : IDisposable
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServiceNamespace = "http://tempuri.org/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly IUpdateService _service;
        private readonly string _path;

        public SoapHost(IUpdateService service, string host, int port, string path)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Parse(host), 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            _service = service;
            _path = path.TrimEnd('/');
            Address = $"http://{host}:{port}{_path}";
            _listener.Prefixes.Add($"http://{host}:{port}/");
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public string Address { get; }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            using (var response = context.Response)
            {
                if (!string.Equals(context.Request.Url.AbsolutePath.TrimEnd('/'), _path, StringComparison.OrdinalIgnoreCase))
                {
                    response.StatusCode = 404;
                    return;
                }
                // The request is read to its end, or the connection could not serve the next one.
                var request = new MemoryStream();
                context.Request.InputStream.CopyTo(request);
                request.Position = 0;
                var body = new MemoryStream();
                try
                {
                    Invoke(request, body);
                }
                catch (Exception exception)
                {
                    body.SetLength(0);
                    WriteFault(body, (exception as TargetInvocationException)?.InnerException ?? exception);
                    response.StatusCode = 500;
                }
                // A connection per request: on kept-alive connections this listener now and then
                // dropped a request unanswered.
                response.KeepAlive = false;
                response.ContentType = "text/xml; charset=utf-8";
                response.ContentLength64 = body.Length;
                body.Position = 0;
                body.CopyTo(response.OutputStream);
            }
        }

        private void Invoke(Stream request, Stream output)
        {
            using var reader = XmlDictionaryReader.CreateDictionaryReader(XmlReader.Create(request));
            reader.ReadToFollowing("Body", SoapNamespace);
            reader.ReadStartElement();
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

            using var writer = XmlDictionaryWriter.CreateTextWriter(output, System.Text.Encoding.UTF8, false);
            writer.WriteStartElement("s", "Envelope", SoapNamespace);
            writer.WriteStartElement("s", "Body", SoapNamespace);
            writer.WriteStartElement(operation.Name + "Response", ServiceNamespace);
            if (operation.ReturnType != typeof(void))
                new DataContractSerializer(operation.ReturnType, operation.Name + "Result", ServiceNamespace).WriteObject(writer, result);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private static void WriteFault(Stream output, Exception exception)
        {
            using var writer = XmlDictionaryWriter.CreateTextWriter(output, System.Text.Encoding.UTF8, false);
            writer.WriteStartElement("s", "Envelope", SoapNamespace);
            writer.WriteStartElement("s", "Body", SoapNamespace);
            writer.WriteStartElement("s", "Fault", SoapNamespace);
            writer.WriteElementString("faultcode", "s:Server");
            writer.WriteElementString("faultstring", exception.Message);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
