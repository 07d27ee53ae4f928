using System;

namespace Diagnosekommunikation.UDS.Responses;

/// <summary>
/// The ECU answered a request with a negative response (7F, service, code).
/// </summary>
public class UdsNegativeResponseException(byte serviceIdentifier, NegativeResponseCode negativeResponseCode)
    : Exception(negativeResponseCode.ToFriendlyMessage())
{
    /// <summary>The service byte the negative response names.</summary>
    public byte ServiceIdentifier { get; } = serviceIdentifier;

    /// <summary>
    /// The code from the third byte of the negative response. Its friendly text is the exception
    /// message.
    /// </summary>
    public NegativeResponseCode NegativeResponseCode { get; } = negativeResponseCode;
}
