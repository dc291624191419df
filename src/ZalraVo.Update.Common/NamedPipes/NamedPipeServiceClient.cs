/*
 * Client end of a request/reply channel over a local named pipe. The constructor wires the
 * PipeClient events and builds a ContractInvoker on the same pipe. Calls made through Invoker
 * write a JSON Request and wait on a pending entry keyed by RequestId. OnMessageReceived hands
 * each incoming message to HandleMessageReceived, which completes the matching entry with a result
 * or a RemoteException. ConnectAsync has to succeed before calls can be written.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes;
using H.Pipes.Args;

namespace ZalraVo.Update.Common.NamedPipes
{
    internal class NamedPipeServiceClient<TInterface> : IServiceClient<TInterface> where TInterface : class
    {
        private readonly PipeClient<string> _pipeClient;
        private readonly ContractInvoker<TInterface> _contractInvoker;

        private Action<LogLevels, string> _logger;
        private bool _disposed;

        public NamedPipeServiceClient(string pipeName, int operationTimeoutMs, Action<LogLevels, string> logger = null)
        {
            // Connects to server "." (the local machine) with a 500 ms reconnection interval and
            // plain UTF-8 string messages via StringFormatter.
            _pipeClient = new PipeClient<string>(
                    pipeName,
                    ".",
                    TimeSpan.FromMilliseconds(500),
                    new StringFormatter()
                );
            _pipeClient.MessageReceived += OnMessageReceived;
            _pipeClient.Connected += OnConnected;
            _pipeClient.Disconnected += OnDisconnected;
            _pipeClient.ExceptionOccurred += OnExceptionOccurred;
            _pipeClient.AutoReconnect = true;

            _contractInvoker = new ContractInvoker<TInterface>(_pipeClient, operationTimeoutMs);

            _logger = logger;
        }

        /// <summary>
        /// Only the first call does any work. Handlers are removed first so no event reaches this
        /// object while the pipe shuts down, and disposal errors are logged rather than thrown.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (_disposed)
                return;

            _disposed = true;

            try
            {
                _pipeClient.MessageReceived -= OnMessageReceived;
                _pipeClient.Connected -= OnConnected;
                _pipeClient.Disconnected -= OnDisconnected;
                _pipeClient.ExceptionOccurred -= OnExceptionOccurred;

                await _pipeClient.DisposeAsync();
            }
            catch (Exception ex)
            {
                _logger?.Invoke(LogLevels.Error, "Error disposing local contract pipe client: " + ex.ToString());
            }
            finally
            {
                // Cleared even on failure, so any handler that still runs afterwards logs nothing.
                _logger = null;
            }
        }

        public IServiceInvoker<TInterface> Invoker => _contractInvoker;

        /// <summary>
        /// The token cancels after connectionTimeoutMs, so the wait fails instead of blocking when
        /// no server is listening.
        /// </summary>
        public async Task ConnectAsync(int connectionTimeoutMs)
        {
            using (var cts = new CancellationTokenSource(connectionTimeoutMs))
            {
                await _pipeClient.ConnectAsync(cts.Token);
            }
        }

        private void OnExceptionOccurred(object sender, ExceptionEventArgs e)
        {
            _logger?.Invoke(LogLevels.Error, "Error on local contract pipe client: " + e.Exception?.ToString());
        }

        private void OnDisconnected(object sender, ConnectionEventArgs<string> e)
        {
            _logger?.Invoke(LogLevels.Debug, "Local contract pipe client DISCONNECTED.");
        }

        private void OnConnected(object sender, ConnectionEventArgs<string> e)
        {
            _logger?.Invoke(LogLevels.Debug, "Local contract pipe client CONNECTED.");
        }

        /// <summary>
        /// Runs on the pipe's receive path. A malformed message is logged at Debug and dropped, so
        /// the exception does not escape into the pipe client.
        /// </summary>
        private void OnMessageReceived(object sender, ConnectionMessageEventArgs<string> e)
        {
            try
            {
                _contractInvoker.HandleMessageReceived(e.Message);
            }
            catch (Exception ex)
            {
                _logger?.Invoke(LogLevels.Debug, "Error handling message on local contract pipe client: " + ex.ToString());
            }
        }

        /// <summary>
        /// Turns lambda calls into Request messages and pairs each reply with its caller through
        /// _requests, keyed by RequestId.
        /// </summary>
        private class ContractInvoker<TContractInterface> : IServiceInvoker<TContractInterface> where TContractInterface : class
        {
            private readonly PipeClient<string> _pipeClient;
            private readonly int _operationTimeoutMs;
            /// <summary>
            /// Pending calls. An entry is added before the request is written and removed by the
            /// reply handler, or by the caller on failure or timeout.
            /// </summary>
            private readonly ConcurrentDictionary<string, TaskCompletionSource<string?>> _requests = new ConcurrentDictionary<string, TaskCompletionSource<string?>>();

            internal ContractInvoker(PipeClient<string> pipeClient, int operationTimeoutMs)
            {
                _pipeClient = pipeClient;
                _operationTimeoutMs = operationTimeoutMs;
            }

            public async Task InvokeAsync(Expression<Action<TContractInterface>> expression)
            {
                var request = CreateRequest(expression);

                await InvokeAsync(request).ConfigureAwait(false);
            }

            /// <summary>
            /// The reply's Result is a JSON string, deserialized here into TResult.
            /// </summary>
            public async Task<TResult> InvokeAsync<TResult>(Expression<Func<TContractInterface, TResult>> expression)
            {
                var request = CreateRequest(expression);

                var resultJson = await InvokeAsync(request).ConfigureAwait(false);

                return JsonSerializerHelper.Deserialize<TResult>(resultJson);
            }

            /// <summary>
            /// Only the method name and the evaluated arguments are sent; the object the method is
            /// called on is not inspected.
            /// </summary>
            private Request CreateRequest(Expression expression)
            {
                var lambda = expression as LambdaExpression;
                if (expression is not LambdaExpression lambdaExpression)
                    throw new ArgumentException("Only supports lambda expresions, ex: x => x.Call(a, b)");

                var call = lambda.Body as MethodCallExpression;
                if (call == null)
                    throw new ArgumentException("Only supports calling methods, ex: x => x.Call(a, b)");

                var method = call.Method;
                var methodName = method.Name;
                var @params = call.Arguments != null ? new string?[call.Arguments.Count] : Array.Empty<string>();
                if (call.Arguments != null)
                {
                    for (int i = 0; i < call.Arguments.Count; i++)
                    {
                        var argumentExpression = call.Arguments[i];
                        // Each argument is compiled and run to get its current value. For x =>
                        // x.UpdateApplication(p, 5000, true), the captured p is read at this
                        // moment and 5000 becomes the JSON text 5000.
                        var arg = Expression.Lambda(argumentExpression).Compile().DynamicInvoke();
                        @params[i] = JsonSerializerHelper.Serialize(arg, argumentExpression.Type);
                    }
                }

                return new Request
                {
                    MethodName = methodName,
                    Parameters = @params
                };
            }

            /// <summary>
            /// _operationTimeoutMs bounds both the write and the wait for the reply.
            /// </summary>
            private async Task<string?> InvokeAsync(Request request)
            {
                using (var cts = new CancellationTokenSource(_operationTimeoutMs))
                {
                    var taskSource = new TaskCompletionSource<string?>();

                    // Registered before writing, so a reply that arrives quickly still finds its
                    // entry.
                    _requests.TryAdd(request.RequestId, taskSource);

                    try
                    {
                        string requestJson = JsonSerializerHelper.Serialize(request);
                        await _pipeClient.WriteAsync(requestJson, cts.Token).ConfigureAwait(false);

                        // On timeout the callback cancels the pending task, so the await throws
                        // and the catch below removes the entry.
                        using (cts.Token.Register(() => taskSource.TrySetCanceled()))
                        {
                            return await taskSource.Task.ConfigureAwait(false);
                        }
                    }
                    catch
                    {
                        // Without this, an entry would stay after a failed write or a timeout. If
                        // the reply handler already removed it, TryRemove just returns false.
                        _requests.TryRemove(request.RequestId, out _);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Parses the message twice: first as BaseResponse to read ResponseId and Type, then as
            /// the concrete reply type.
            /// </summary>
            internal void HandleMessageReceived(string? message)
            {
                if (message == null)
                    return;

                var baseResponse = JsonSerializerHelper.Deserialize<BaseResponse>(message);

                if (baseResponse?.ResponseId == null)
                    return;

                // Removing the entry before completing it means a reply completes its caller at
                // most once. Replies with unknown or timed-out ids are ignored.
                if (!_requests.TryRemove(baseResponse.ResponseId, out var taskSource))
                    return;

                if (baseResponse.Type == ResponseTypes.Response)
                {
                    var successResponse = JsonSerializerHelper.Deserialize<Response>(message);
                    if (successResponse is not null)
                        taskSource.TrySetResult(successResponse.Result);
                }
                else if (baseResponse.Type == ResponseTypes.ExceptionResponse)
                {
                    // A remote failure reaches the awaiting caller as a RemoteException that
                    // carries only the message text.
                    var exceptionResponse = JsonSerializerHelper.Deserialize<ExceptionResponse>(message);
                    if (exceptionResponse is not null)
                        taskSource.TrySetException(new RemoteException(exceptionResponse.ExceptionMessage));
                }
            }
        }
    }
}
