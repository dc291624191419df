/*
 * Thrown to a caller whose remote call returned an exception reply.
 */
using System;

namespace ZalraVo.Update.Common.NamedPipes
{
    public class RemoteException : Exception
    {
        public RemoteException(string message)
            :base(message)
        {
        }
    }
}
