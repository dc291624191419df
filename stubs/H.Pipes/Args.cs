// Stand-in for H.Pipes, which no registry serves: the arguments of the pipe events.
using System;

namespace H.Pipes.Args
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public class ConnectionEventArgs<T> : EventArgs
    {
        public ConnectionEventArgs(PipeConnection<T> connection)
        {
            Connection = connection;
        }

        public PipeConnection<T> Connection { get; }
    }

    public class ConnectionMessageEventArgs<T> : ConnectionEventArgs<T>
    {
        public ConnectionMessageEventArgs(PipeConnection<T> connection, T message) : base(connection)
        {
            Message = message;
        }

        public T Message { get; }
    }
}
