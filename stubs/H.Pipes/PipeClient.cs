// Stand-in for H.Pipes, which no registry serves: a named-pipe client that sends and receives messages and reconnects when asked to.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes.Args;

namespace H.Pipes
{
    /// <summary>
    /// With AutoReconnect, a lost connection is sought again every reconnection interval, and
    /// WriteAsync connects first when there is no connection.
    /// </summary>
    public sealed class PipeClient<T> : IAsyncDisposable
    {
        private readonly string pipeName;
        private readonly string serverName;
        private readonly TimeSpan reconnectionInterval;
        private readonly IFormatter formatter;
        private readonly SemaphoreSlim connectLock = new SemaphoreSlim(1, 1);
        private readonly CancellationTokenSource disposeCancellation = new CancellationTokenSource();
        private PipeConnection<T> connection;

        /// <summary>
        /// Every argument is required here, and a null formatter throws; the H.Pipes PipeClient
        /// makes the server name, reconnection interval and formatter optional and fills in
        /// defaults for any that are left out.
        /// </summary>
        public PipeClient(string pipeName, string serverName, TimeSpan reconnectionInterval, IFormatter formatter)
        {
            this.pipeName = pipeName;
            this.serverName = serverName;
            this.reconnectionInterval = reconnectionInterval;
            this.formatter = formatter ?? throw new ArgumentNullException(nameof(formatter));
        }

        public event EventHandler<ConnectionMessageEventArgs<T>> MessageReceived;

        public event EventHandler<ConnectionEventArgs<T>> Connected;

        public event EventHandler<ConnectionEventArgs<T>> Disconnected;

        public event EventHandler<ExceptionEventArgs> ExceptionOccurred;

        /// <summary>
        /// AutoReconnect starts false in this stub, whereas the H.Pipes client turns it on by
        /// default, so here a dropped connection is not sought again unless a caller sets it.
        /// </summary>
        public bool AutoReconnect { get; set; }

        /// <summary>Waits until the server accepts; returns at once when already connected.</summary>
        public async Task ConnectAsync(CancellationToken cancellationToken = default)
        {
            PipeConnection<T> created;
            await connectLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (connection != null)
                    return;
                string connectionPipeName;
                using (var handshake = new NamedPipeClientStream(serverName, pipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await handshake.ConnectAsync(cancellationToken).ConfigureAwait(false);
                    byte[] name = await PipeConnection<T>.ReadFrameAsync(handshake, cancellationToken).ConfigureAwait(false)
                        ?? throw new IOException("The server closed the pipe before naming the connection.");
                    connectionPipeName = Encoding.UTF8.GetString(name);
                }
                var stream = new NamedPipeClientStream(serverName, connectionPipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                try
                {
                    await stream.ConnectAsync(cancellationToken).ConfigureAwait(false);
                }
                catch
                {
                    stream.Dispose();
                    throw;
                }
                created = new PipeConnection<T>(stream, formatter);
                created.MessageReceived += (sender, e) => MessageReceived?.Invoke(this, e);
                created.ExceptionOccurred += (sender, e) => ExceptionOccurred?.Invoke(this, e);
                created.Disconnected += OnDisconnected;
                connection = created;
                created.Start();
            }
            finally
            {
                connectLock.Release();
            }
            Connected?.Invoke(this, new ConnectionEventArgs<T>(created));
        }

        public async Task WriteAsync(T value, CancellationToken cancellationToken = default)
        {
            if (connection == null && AutoReconnect)
                await ConnectAsync(cancellationToken).ConfigureAwait(false);
            PipeConnection<T> current = connection ?? throw new InvalidOperationException("The client is not connected.");
            await current.WriteAsync(value, cancellationToken).ConfigureAwait(false);
        }

        public async ValueTask DisposeAsync()
        {
            disposeCancellation.Cancel();
            PipeConnection<T> current = connection;
            connection = null;
            if (current != null)
                await current.DisposeAsync().ConfigureAwait(false);
        }

        private void OnDisconnected(object sender, ConnectionEventArgs<T> e)
        {
            if (disposeCancellation.IsCancellationRequested)
                return;
            Interlocked.CompareExchange(ref connection, null, e.Connection);
            Disconnected?.Invoke(this, e);
            if (AutoReconnect)
                _ = Task.Run(ReconnectAsync);
        }

        private async Task ReconnectAsync()
        {
            while (connection == null && !disposeCancellation.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(reconnectionInterval, disposeCancellation.Token).ConfigureAwait(false);
                    await ConnectAsync(disposeCancellation.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exception)
                {
                    ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(exception));
                }
            }
        }
    }
}
