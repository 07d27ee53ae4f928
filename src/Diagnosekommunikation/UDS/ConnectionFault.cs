/*
 * Describes a diagnostic connection fault as one of three kinds plus a readable message, and turns
 * negative response codes into short English sentences. ConnectionFault is immutable: kind and
 * message are fixed by the constructor and exposed through getters only. ToFriendlyMessage is an
 * extension on NegativeResponseCode, so any code value can be rendered as text, with unlisted
 * values falling back to a generic hexadecimal description.
 */
using Diagnosekommunikation.UDS.Responses;

namespace Diagnosekommunikation.UDS;

/// <summary>
/// The enum has no explicit values, so the kinds take 0, 1 and 2 in declaration order, which
/// matters only if a kind is stored or compared as a number.
/// </summary>
public enum ConnectionFaultKind
{
    HardwareDisconnected,
    EcuNotResponding,
    NegativeResponse
}

/// <summary>One classified fault — enough for a UI banner or automation log to say what went wrong <em>before</em> the next request.</summary>
public class ConnectionFault
{
    public ConnectionFaultKind Kind { get; }
    public string Message { get; }

    /// <summary>
    /// Stores both arguments as given with no validation, so a null or empty message is kept
    /// unchanged and shown as is.
    /// </summary>
    public ConnectionFault(ConnectionFaultKind kind, string message)
    {
        Kind = kind;
        Message = message;
    }
}

public static class NegativeResponseCodeExtensions
{
    /// <summary>
    /// Each listed code maps to a fixed sentence; any other value reaches the default arm, which
    /// casts the code to byte and prints it in uppercase hex without padding, so a value of 0x5
    /// reads 0x5 rather than 0x05 and 0xAB reads 0xAB.
    /// </summary>
    public static string ToFriendlyMessage(this NegativeResponseCode code) => code switch
    {
        NegativeResponseCode.GeneralReject                                      => "General reject.",
        NegativeResponseCode.ServiceNotSupported                                => "Service not supported.",
        NegativeResponseCode.SubFunctionNotSupported                            => "Sub-function not supported.",
        NegativeResponseCode.IncorrectMessageLengthOrInvalidFormat              => "Incorrect message length or invalid format.",
        NegativeResponseCode.ResponseTooLong                                    => "Response too long.",
        NegativeResponseCode.BusyRepeatRequest                                  => "ECU busy - repeat the request.",
        NegativeResponseCode.ConditionsNotCorrect                               => "Conditions not correct for this request.",
        NegativeResponseCode.RequestSequenceError                               => "Request sequence error.",
        NegativeResponseCode.NoResponseFromSubnetComponent                      => "No response from subnet component.",
        NegativeResponseCode.FailurePreventsExecutionOfRequestedAction          => "A failure prevents execution of the requested action.",
        NegativeResponseCode.RequestOutOfRange                                  => "Request out of range.",
        NegativeResponseCode.SecurityAccessDenied                               => "Security access denied.",
        NegativeResponseCode.InvalidKey                                         => "Invalid security key.",
        NegativeResponseCode.ExceedNumberOfAttempts                             => "Exceeded number of security access attempts.",
        NegativeResponseCode.RequiredTimeDelayNotExpired                        => "Required time delay not yet expired.",
        NegativeResponseCode.UploadDownloadNotAccepted                          => "Upload/download not accepted.",
        NegativeResponseCode.TransferDataSuspended                              => "Transfer data suspended.",
        NegativeResponseCode.GeneralProgrammingFailure                          => "General programming failure.",
        NegativeResponseCode.WrongBlockSequenceCounter                          => "Wrong block sequence counter.",
        NegativeResponseCode.RequestCorrectlyReceivedResponsePending            => "Request correctly received - response pending.",
        NegativeResponseCode.SubFunctionNotSupportedInActiveSession             => "Sub-function not supported in the active session.",
        NegativeResponseCode.ServiceNotSupportedInActiveSession                 => "Service not supported in the active session.",
        _ => $"Unknown negative response code 0x{(byte)code:X}."
    };
}
