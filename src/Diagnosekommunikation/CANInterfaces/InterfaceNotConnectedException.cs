/*
 * Exception type that only forwards its message to the base Exception constructor.
 */
using System;

namespace Diagnosekommunikation.CANInterfaces
{
    public class InterfaceNotConnectedException : Exception
    {
        public InterfaceNotConnectedException(string message) : base(message)
        {
        }
    }
}
