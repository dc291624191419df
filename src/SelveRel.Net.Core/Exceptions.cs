/*
 * Five exception classes that derive directly from Exception, each with a parameterless
 * constructor and a message constructor. Only UnexpectedMessageException changes the message, by
 * adding a prefix.
 */
using System;

namespace SelveRel.Net.Core
{
    public class CommunicationException : Exception
    {
        public CommunicationException()
        {
        }

        public CommunicationException(string message)
            : base(message)
        {
        }
    }

    public class AbortException : Exception
    {
        public AbortException()
        {
        }

        public AbortException(string message)
            : base(message)
        {
        }
    }

    public class SendBufferOverflowException : Exception
    {
        public SendBufferOverflowException()
        {
        }

        public SendBufferOverflowException(string message)
            : base(message)
        {
        }
    }

    public class UnexpectedMessageException : Exception
    {
        public UnexpectedMessageException()
        {
        }

        /// <summary>
        /// For example, passing "Ping" gives the message "Unexpected message: Ping"; the
        /// parameterless constructor adds no prefix.
        /// </summary>
        public UnexpectedMessageException(string message)
            : base("Unexpected message: " + message)
        {
        }
    }

    /// <summary>
    /// Исключение, выбрасываемое при разрыве соединения.
    /// </summary>
    public class DisconnectedException : Exception
    {
        public DisconnectedException()
        {
        }

        public DisconnectedException(string message)
            : base(message)
        {
        }
    }
}
