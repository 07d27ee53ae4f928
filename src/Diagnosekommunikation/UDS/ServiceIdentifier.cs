/*
 * UDS service identifier bytes sent as the first request byte. A positive reply echoes the
 * identifier plus 0x40. For example, ReadDtcInformation 0x19 comes back as 0x59.
 */
namespace Diagnosekommunikation.UDS;

/// <summary>
/// Key values of the UDS services used when talking to the tested ECUs.
/// </summary>
public enum ServiceIdentifier
{
    DiagnosticSessionControl = 0x10,
    EcuReset = 0x11,
    SecurityAccess = 0x27,
    CommunicationControl = 0x28,
    TesterPresent = 0x3E,
    /// <summary>
    /// Members are grouped by UDS functional unit rather than sorted, so 0x83 to 0x87 come before
    /// 0x22.
    /// </summary>
    AccessTimingParameter = 0x83,
    SecuredDataTransmission = 0x84,
    ControlDtcSetting = 0x85,
    ResponseOnEvent = 0x86,
    LinkControl = 0x87,
    ReadDataByIdentifier = 0x22,
    ReadMemoryByAddress = 0x23,
    ReadScalingDataByIdentifier = 0x24,
    ReadDataByPeriodicIdentifier = 0x2A,
    DynamicallyDefineDataIdentifier = 0x2C,
    WriteDataByIdentifier = 0x2E,
    WriteMemoryByAddress = 0x3D,
    ClearDiagnosticInformation = 0x14,
    ReadDtcInformation = 0x19,
    InputOutputControlByIdentifier = 0x2F,
    RoutineControl = 0x31,
    RequestDownload = 0x34,
    RequestUpload = 0x35,
    TransferData = 0x36,
    RequestTransferExit = 0x37,
};
