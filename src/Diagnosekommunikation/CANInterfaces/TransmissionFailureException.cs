/*
 * Exception type whose one constructor passes its message to Exception.
 */
using System;

namespace Diagnosekommunikation.CANInterfaces
{
    public class TransmissionFailureException : Exception
    {
        public TransmissionFailureException(string message) : base(message)
        {
        }
    }
}
