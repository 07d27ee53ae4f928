/*
 * Exception type that only forwards its message to the base Exception constructor.
 */
using System;

namespace Diagnosekommunikation.CANInterfaces
{
    public class ConnectionNotEstablishedException : Exception
    {
        public ConnectionNotEstablishedException(string message) : base(message)
        {
        }
    }
}
