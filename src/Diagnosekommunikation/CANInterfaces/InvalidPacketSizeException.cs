/*
 * Exception type whose one constructor passes its message to Exception.
 */
using System;

namespace Diagnosekommunikation.CANInterfaces
{
    public class InvalidPacketSizeException : Exception
    {
        public InvalidPacketSizeException(string message) : base(message)
        {
        }
    }
}
