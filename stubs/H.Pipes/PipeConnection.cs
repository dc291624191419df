// Stand-in for H.Pipes, which no registry serves: one end of a connected pipe that reads and writes framed messages.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using H.Formatters;
using H.Pipes.Args;

namespace H.Pipes
{
    /// <summary>
    /// Each message is one frame: its length as a 4-byte big-endian integer, then the
    /// formatter's bytes. Messages are raised in the order they arrive, on the reading task; an
    /// exception there (from the pipe or a handler) ends the connection.
    /// </summary>
    public sealed class PipeConnection<T> : IAsyncDisposable
    {
        private readonly PipeStream stream;
        private readonly IFormatter formatter;
        private readonly SemaphoreSlim writeLock = new SemaphoreSlim(1, 1);
        private readonly CancellationTokenSource readCancellation = new CancellationTokenSource();
        private Task readTask;

        internal PipeConnection(PipeStream stream, IFormatter formatter)
        {
            this.stream = stream;
            this.formatter = formatter;
        }

        internal event EventHandler<ConnectionMessageEventArgs<T>> MessageReceived;

        internal event EventHandler<ConnectionEventArgs<T>> Disconnected;

        internal event EventHandler<ExceptionEventArgs> ExceptionOccurred;

        internal void Start()
        {
            readTask = Task.Run(ReadLoopAsync);
        }

        public async Task WriteAsync(T value, CancellationToken cancellationToken = default)
        {
            byte[] bytes = formatter.Serialize(value);
            await writeLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                await WriteFrameAsync(stream, bytes, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                writeLock.Release();
            }
        }

        public async ValueTask DisposeAsync()
        {
            readCancellation.Cancel();
            stream.Dispose();
            if (readTask != null)
                await readTask.ConfigureAwait(false);
        }

        private async Task ReadLoopAsync()
        {
            try
            {
                byte[] bytes;
                while ((bytes = await ReadFrameAsync(stream, readCancellation.Token).ConfigureAwait(false)) != null)
                    MessageReceived?.Invoke(this, new ConnectionMessageEventArgs<T>(this, formatter.Deserialize<T>(bytes)));
            }
            catch (Exception exception) when (!readCancellation.IsCancellationRequested)
            {
                ExceptionOccurred?.Invoke(this, new ExceptionEventArgs(exception));
            }
            catch (Exception)
            {
                // Disposed while reading.
            }
            stream.Dispose();
            Disconnected?.Invoke(this, new ConnectionEventArgs<T>(this));
        }

        internal static async Task WriteFrameAsync(Stream stream, byte[] bytes, CancellationToken cancellationToken)
        {
            var frame = new byte[4 + bytes.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, bytes.Length);
            bytes.CopyTo(frame, 4);
            await stream.WriteAsync(frame, cancellationToken).ConfigureAwait(false);
            await stream.FlushAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>The next frame's bytes, or null once the other end has closed the pipe.</summary>
        internal static async Task<byte[]> ReadFrameAsync(Stream stream, CancellationToken cancellationToken)
        {
            var header = new byte[4];
            if (await stream.ReadAtLeastAsync(header, header.Length, false, cancellationToken).ConfigureAwait(false) < header.Length)
                return null;
            var bytes = new byte[BinaryPrimitives.ReadInt32BigEndian(header)];
            if (await stream.ReadAtLeastAsync(bytes, bytes.Length, false, cancellationToken).ConfigureAwait(false) < bytes.Length)
                return null;
            return bytes;
        }
    }
}
