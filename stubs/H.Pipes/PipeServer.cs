// Stand-in for H.Pipes, which no registry serves: a named-pipe server that accepts any number of clients and raises their messages.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes.Args;

namespace H.Pipes
{
    /// <summary>
    /// A client first connects to the pipe named PipeName, reads from it the name of a pipe of
    /// its own, and talks over that one; so every pipe the server creates is the first of its
    /// name, and the access rules of CreatePipeStreamFunc apply to each.
    /// </summary>
    public sealed class PipeServer<T> : IAsyncDisposable
    {
        private readonly string pipeName;
        private readonly IFormatter formatter;
        private readonly ConcurrentDictionary<PipeConnection<T>, bool> connections = new ConcurrentDictionary<PipeConnection<T>, bool>();
        private CancellationTokenSource listenCancellation;
        private Task listenTask;

        public PipeServer(string pipeName, IFormatter formatter)
        {
            this.pipeName = pipeName;
            this.formatter = formatter ?? throw new ArgumentNullException(nameof(formatter));
        }

        public event EventHandler<ConnectionMessageEventArgs<T>> MessageReceived;

        public event EventHandler<ExceptionEventArgs> ExceptionOccurred;

        /// <summary>Creates each server end of a pipe from its name.</summary>
        public Func<string, NamedPipeServerStream> CreatePipeStreamFunc { get; set; } =
            name => new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

        /// <summary>Returns once the server listens; accepting goes on until the token is cancelled or the server disposed.</summary>
        public async Task StartAsync(CancellationToken cancellationToken = default)
        {
            if (listenTask != null)
                throw new InvalidOperationException("The server is already started.");
            listenCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var listening = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            listenTask = Task.Run(() => ListenAsync(listening, listenCancellation.Token));
            await listening.Task.ConfigureAwait(false);
        }

        public async ValueTask DisposeAsync()
        {
            listenCancellation?.Cancel();
            if (listenTask != null)
                await listenTask.ConfigureAwait(false);
            foreach (PipeConnection<T> connection in connections.Keys.ToArray())
                await connection.DisposeAsync().ConfigureAwait(false);
        }

        private async Task ListenAsync(TaskCompletionSource<bool> listening, CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                NamedPipeServerStream connectionStream = null;
                try
                {
                    // A short name: on Unix the pipe is a socket whose path may not pass 108 characters.
                    string connectionPipeName = pipeName + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
                    using (NamedPipeServerStream handshake = CreatePipeStreamFunc(pipeName))
                    {
                        listening.TrySetResult(true);
                        await handshake.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);
                        connectionStream = CreatePipeStreamFunc(connectionPipeName);
                        await PipeConnection<T>.WriteFrameAsync(handshake, Encoding.UTF8.GetBytes(connectionPipeName), cancellationToken).ConfigureAwait(false);
                    }
                    await connectionStream.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);
                    Accept(connectionStream);
                }
                catch (Exception exception)
                {
                    connectionStream?.Dispose();
                    if (cancellationToken.IsCancellationRequested)
                        break;
                    if (listening.TrySetException(exception))
                        return;
                    // A client that left during the handshake: the next one is served. Anything
                    // else stops the listening.
                    if (exception is IOException)
                        continue;
                    ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(exception));
                    break;
                }
            }
            listening.TrySetCanceled();
        }

        private void Accept(NamedPipeServerStream stream)
        {
            var connection = new PipeConnection<T>(stream, formatter);
            connection.MessageReceived += (sender, e) => MessageReceived?.Invoke(this, e);
            connection.ExceptionOccurred += (sender, e) => ExceptionOccurred?.Invoke(this, e);
            connection.Disconnected += (sender, e) => connections.TryRemove(connection, out _);
            connections[connection] = true;
            connection.Start();
        }
    }
}
