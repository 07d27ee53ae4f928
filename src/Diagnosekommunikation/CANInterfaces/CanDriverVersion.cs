using System;
using System.Runtime.CompilerServices;
using Kvaser.CanLib;
using Peak.Can.Basic;
using PCanBasic = Peak.Can.Basic.Api;

namespace Diagnosekommunikation.CANInterfaces
{
    /// <summary>
    /// Reads the installed Kvaser CANlib and PEAK PCAN-Basic driver versions from the driver libraries.
    /// Failures return <c>null</c> silently — the readout is informational and must never crash the GUI.
    /// </summary>
    public static class CanDriverVersion
    {
        /// <summary>
        /// Returns the CANlib product version as "major.minor", or <c>null</c> if it can't be read.
        /// </summary>
        public static string? Kvaser()
        {
            // Any exception, including a missing native driver library, becomes null.
            try
            {
                return ReadKvaserProductVersion();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the PCAN-Basic API version trimmed, or null on any exception or empty result.
        /// </summary>
        public static string? Peak()
        {
            try
            {
                return ReadPeakApiVersion();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the PCAN driver library version via <c>PCAN_GET_VALUE / PCAN_API_VERSION</c>
        /// and returns it trimmed, or <c>null</c> if it is empty or the call fails.
        ///
        /// The call is isolated into this no-inline method so the JIT doesn't try to resolve the PCAN-Basic
        /// library at the caller's frame and throw before the caller's try/catch can intercept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string? ReadPeakApiVersion()
        {

            PcanStatus status = PCanBasic.GetValue(PcanChannel.None, PcanParameter.ApiVersion, out string version);
            // Any status other than OK counts as unreadable.
            if (status != PcanStatus.OK)
                return null;

            return string.IsNullOrWhiteSpace(version) ? null : version.Trim();
        }

        /// <summary>
        /// Kept out of line like ReadPeakApiVersion, so a failure to load CANlib is thrown inside
        /// the caller's try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string? ReadKvaserProductVersion()
        {
            // CANlib is initialized before the version query, on every call.
            Canlib.canInitializeLibrary();
            int rc = Canlib.canGetVersionEx(Canlib.canVERSION_CANLIB32_PRODVER);
            // Major version in the high byte, minor version in the low byte.
            if (rc == 0) return null;
            // Example: rc 0x0512 gives major 5 and minor 18, returned as "5.18".
            int major = (rc >> 8) & 0xFF;
            int minor = rc & 0xFF;
            return $"{major}.{minor}";
        }
    }
}
