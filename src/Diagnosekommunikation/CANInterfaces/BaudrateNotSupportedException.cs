/*
 * Exception type that only forwards its message to the base Exception constructor.
 */
using System;

namespace Diagnosekommunikation.CANInterfaces
{
    public class BaudrateNotSupportedException : Exception
    {
        public BaudrateNotSupportedException(string message) : base(message)
        {
        }
    }
}
