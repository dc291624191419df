/*
 * Exposes a service object to local clients over a named pipe: each incoming text message is read
 * as a JSON request naming a method of TInterface, the method is found by reflection and invoked
 * on the wrapped implementation, and its result or the error is written back as JSON on the same
 * connection. The constructor wires the pipe events, Open starts listening in the background, and
 * DisposeAsync (or CloseAsync) cancels the shared token and tears the server down. Every request
 * is checked against a fixed series of rules before invocation, and each rejection sends an
 * ExceptionResponse carrying the request back to the caller.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes;
using H.Pipes.AccessControl;
using H.Pipes.Args;

namespace ZalraVo.Update.Common.NamedPipes
{
    public class NamedPipeServiceHost<TInterface> : IServiceHost where TInterface : class
    {
        /// <summary>
        /// Compared against reflected return and property types so that void results produce no
        /// Result payload.
        /// </summary>
        private static readonly Type VoidType = typeof(void);

        private readonly PipeServer<string> _pipeServer;
        private readonly TInterface _serviceImpl;

        /// <summary>
        /// Shared by StartAsync and every response write; cancelling it on dispose stops both
        /// listening and pending sends.
        /// </summary>
        private CancellationTokenSource _cts = new CancellationTokenSource();
        private Action<LogLevels, string> _logger;
        private bool _disposed;

        public NamedPipeServiceHost(TInterface serviceImpl, string pipeName, Action<LogLevels, string> logger = null)
        {
            _pipeServer = new PipeServer<string>(pipeName, new StringFormatter());
            _pipeServer.ExceptionOccurred += OnExceptionOccurred;
            _pipeServer.MessageReceived += OnMessageReceived;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Allow to connect only from clients of the agent's own user (the terminal that
                // started it runs as that user when the elevation was a consent of the same user)
                var users = new System.IO.Pipes.PipeAccessRule(
                    System.Security.Principal.WindowsIdentity.GetCurrent().User,
                    System.IO.Pipes.PipeAccessRights.ReadWrite,
                    System.Security.AccessControl.AccessControlType.Allow);
                // With this rule applied, only processes running under the same Windows account as
                // the host can open the pipe for reading and writing.
                _pipeServer.AddAccessRules(users);
            }

            _logger = logger;
            _serviceImpl = serviceImpl;
        }

        public async ValueTask DisposeAsync()
        {
            // Repeated disposal, including CloseAsync after DisposeAsync, returns here without
            // touching the already disposed token source or server.
            if (_disposed)
                return;

            _disposed = true;

            try
            {
                _cts.Cancel();
                _cts.Dispose();

                // Handlers are detached before the server is disposed so no message or error event
                // runs against the torn-down host.
                _pipeServer.ExceptionOccurred -= OnExceptionOccurred;
                _pipeServer.MessageReceived -= OnMessageReceived;

                await _pipeServer.DisposeAsync();
            }
            catch (Exception ex)
            {
                _logger?.Invoke(LogLevels.Error, "Error disposing local contract pipe serivce: " + ex.ToString());
            }
            finally
            {
                // Cleared in finally so later callbacks log nothing, even when disposal itself
                // failed.
                _logger = null;
            }
        }

        public void Open()
        {
            // Fire-and-forget: Open returns before the server is listening, and start failures are
            // only logged, never surfaced to the caller.
            Task.Run(async () =>
            {
                try
                {
                    await _pipeServer.StartAsync(_cts.Token);
                    _logger?.Invoke(LogLevels.Debug, "Local contract pipe serivce has been opened successfully.");
                }
                catch (OperationCanceledException)
                {
                    // Service has been closed
                }
                catch (Exception ex)
                {
                    _logger?.Invoke(LogLevels.Error, "Error opening local contract pipe serivce: " + ex.ToString());
                }
            });
        }

        public async ValueTask CloseAsync()
        {
            await DisposeAsync();
        }

        private void OnExceptionOccurred(object sender, ExceptionEventArgs e)
        {
            _logger?.Invoke(LogLevels.Error, "Error on local contract pipe serivce: " + e.Exception?.ToString());
        }

        /// <summary>
        /// Async void event handler, so every exception must be caught here; the outer catch covers
        /// the whole request path.
        /// </summary>
        private async void OnMessageReceived(object sender, ConnectionMessageEventArgs<string> e)
        {
            if (e?.Message == null)
                return;

            // Stays null when the message is not a valid request, in which case the catch block
            // only logs and no reply can be sent.
            Request request = null;

            try
            {
                request = JsonSerializerHelper.Deserialize<Request>(e.Message);

                // Searches TInterface and all interfaces it inherits, taking the first public
                // instance method whose name matches; overloads are not distinguished, so with
                // Foo(int) and Foo(int, int) a two-argument request may hit the one-parameter
                // overload and be rejected by the count check.
                var method = new[] { typeof(TInterface) }
                    .Concat(typeof(TInterface).GetInterfaces())
                    .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                    .FirstOrDefault(x => x.Name == request.MethodName);
                if (method is null)
                {
                    await HandleInvalidMethodNameAsync(e.Connection, request).ConfigureAwait(false);
                    return;
                }

                var parameters = method.GetParameters();
                // Arguments are matched purely by position, so the count must equal the method's
                // parameter count exactly.
                if (parameters.Length != request.Parameters.Length)
                {
                    await HandleInvalidParametersAsync(e.Connection, request).ConfigureAwait(false);
                    return;
                }

                // Out and ref parameters would need values sent back to the client, which the
                // response format has no place for.
                if (parameters.Any(info => info.IsOut || info.ParameterType.IsByRef))
                {
                    await HandleNotSupportedRefOutParametersAsync(e.Connection, request).ConfigureAwait(false);
                    return;
                }

                if (parameters.Any(info => info.ParameterType.IsGenericParameter))
                {
                    await HandleNotSupportedGenericParametersAsync(e.Connection, request).ConfigureAwait(false);
                    return;
                }

                // Each JSON string in the request is deserialized to the declared type of the
                // parameter at the same index.
                var arguments = new object?[parameters.Length];
                for (int i = 0; i < arguments.Length; i++)
                {
                    var paramType = parameters[i].ParameterType;
                    var json = request.Parameters[i];
                    arguments[i] = JsonSerializerHelper.Deserialize(json, paramType);
                }

                // This check runs only after all arguments have been deserialized, so a
                // deserialization failure on a generic method is reported as that exception
                // instead.
                if (method.IsGenericMethod)
                {
                    await HandleNotSupportedGenericMethodsAsync(e.Connection, request).ConfigureAwait(false);
                    return;
                }

                // Exceptions thrown by the implementation arrive wrapped by reflection and are
                // handled by the catch below, which sends the wrapper's message.
                var resultOrTask = method.Invoke(_serviceImpl, arguments);

                string? resultJson = null;
                // Awaiting first ensures a faulted task throws here and that Result is complete
                // before it is read.
                if (resultOrTask is Task task)
                {
                    await task.ConfigureAwait(false);

                    // Result is looked up on the runtime type of the task; when no such property
                    // exists or it yields null, no payload is added.
                    var property = resultOrTask.GetType().GetProperty("Result");
                    var result = property?.GetValue(resultOrTask);
                    var hasResult = result is not null && property.PropertyType != VoidType;

                    if (hasResult)
                        resultJson = JsonSerializerHelper.Serialize(result, property.PropertyType);
                }
                else if (resultOrTask != null && method.ReturnType != VoidType)
                {
                    resultJson = JsonSerializerHelper.Serialize(resultOrTask, method.ReturnType);
                }

                // A response with no Result set signals success for void methods and for null
                // returns alike.
                var response = new Response(request);
                if (resultJson != null)
                    response.Result = resultJson;

                // If this send fails it rethrows, so the catch below then tries to send an
                // exception response for the same request.
                await SendSuccessfulResponseAsync(e.Connection, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger?.Invoke(LogLevels.Debug, "Error handling message on local contract pipe serivce: " + ex.ToString());

                // Without a parsed request there is no identity to answer to, so malformed
                // messages are dropped after logging.
                if (request != null)
                {
                    var response = new ExceptionResponse(request)
                    {
                        ExceptionMessage = ex.Message
                    };

                    await SendExceptionResponseAsync(e.Connection, response).ConfigureAwait(false);
                }
            }
        }

        private async Task HandleInvalidMethodNameAsync(PipeConnection<string> connection, Request request)
        {
            _logger?.Invoke(LogLevels.Error, "Unknown MethodName received in request on local contract pipe serivce. MethodName: '" + request.MethodName + "'");

            var response = new ExceptionResponse(request)
            {
                ExceptionMessage = $"MethodName '{request.MethodName}' is not recognized!"
            };
            await SendExceptionResponseAsync(connection, response).ConfigureAwait(false);
        }

        private async Task HandleNotSupportedGenericMethodsAsync(PipeConnection<string> connection, Request request)
        {
            _logger?.Invoke(LogLevels.Error, "Generic methods are not supported on local contract pipe serivce. MethodName: '" + request.MethodName + "'");

            var response = new ExceptionResponse(request)
            {
                ExceptionMessage = "Generic methods are not supported. MethodName: '" + request.MethodName + "'"
            };
            await SendExceptionResponseAsync(connection, response).ConfigureAwait(false);
        }

        private async Task HandleInvalidParametersAsync(PipeConnection<string> connection, Request request)
        {
            // Parameters may be null here when the count check itself threw, but that path reaches
            // the outer catch, not this method.
            _logger?.Invoke(LogLevels.Error, "Invalid parameters received in request '" + request.MethodName + "' on local contract pipe serivce: " + (request.Parameters != null ? string.Join("; ", request.Parameters) : null));

            var response = new ExceptionResponse(request)
            {
                ExceptionMessage = "Invalid parameters provided. MethodName: '" + request.MethodName + "'"
            };
            await SendExceptionResponseAsync(connection, response).ConfigureAwait(false);
        }

        private async Task HandleNotSupportedRefOutParametersAsync(PipeConnection<string> connection, Request request)
        {
            _logger?.Invoke(LogLevels.Error, "Ref and Out parameters are not supported on local contract pipe serivce. MethodName: '" + request.MethodName + "'");

            var response = new ExceptionResponse(request)
            {
                ExceptionMessage = "Ref and Out parameters are not supported. MethodName: '" + request.MethodName + "'"
            };
            await SendExceptionResponseAsync(connection, response).ConfigureAwait(false);
        }

        private async Task HandleNotSupportedGenericParametersAsync(PipeConnection<string> connection, Request request)
        {
            _logger?.Invoke(LogLevels.Error, "Generic parameters are not supported on local contract pipe serivce. MethodName: '" + request.MethodName + "'");

            var response = new ExceptionResponse(request)
            {
                ExceptionMessage = "Generic parameters are not supported. MethodName: '" + request.MethodName + "'"
            };
            await SendExceptionResponseAsync(connection, response).ConfigureAwait(false);
        }

        /// <summary>
        /// Errors are swallowed after logging because this is the last reply attempt and the caller
        /// is usually already inside an error path.
        /// </summary>
        private async Task SendExceptionResponseAsync(PipeConnection<string> connection, ExceptionResponse exceptionResponse)
        {
            try
            {
                string responseJson = JsonSerializerHelper.Serialize(exceptionResponse);
                await connection.WriteAsync(responseJson, _cts.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger?.Invoke(LogLevels.Debug, "Error sending exception response on local contract pipe serivce: " + ex.ToString());
            }
        }

        /// <summary>
        /// Unlike the exception path, failures are rethrown so the message handler can fall back to
        /// an exception response.
        /// </summary>
        private async Task SendSuccessfulResponseAsync(PipeConnection<string> connection, Response response)
        {
            try
            {
                string responseJson = JsonSerializerHelper.Serialize(response);
                await connection.WriteAsync(responseJson, _cts.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger?.Invoke(LogLevels.Debug, "Error sending successful response on local contract pipe serivce: " + ex.ToString());
                throw;
            }
        }
    }
}
