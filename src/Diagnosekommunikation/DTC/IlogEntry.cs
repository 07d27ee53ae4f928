namespace Diagnosekommunikation.DTC
{
    /// <summary>
    /// This class is a representation for a specific logged runtime of an ECUs ILOG file.
    /// The last two or three bytes of each environment variables value are a position of an DTC inside a NVM memory or an ILOG memory.
    /// </summary>
    public class IlogEntry
    {
        /// <summary>
        /// This is the ECU runtime from when the ILOG entry took place.
        /// </summary>
        public float Runtime { get; private set; }

        /// <summary>
        /// The fault code that was logged at the assigned time.
        /// </summary>
        public string Dtc { get; private set; }

        /// <summary>
        /// Indicates whether the DTC is set or unset.
        /// </summary>
        public bool IsSet { get; private set; }

        /// <summary>
        /// The ID of the 1st environment variable. For CAN 2.0 these are usually 0xFFFF000E ff.
        /// </summary>
        public int EnvVar01Id { get; private set; }

        /// <summary>
        /// The value of the 1st environment variable. For CAN 2.0 these are usually 4 bytes where values not used are 0.
        /// The 4th byte is used as a flag sometimes.
        /// </summary>
        public byte[] EnvVar01Value { get; private set; }

        /// <summary>
        /// The ID of the 2nd environment variable. For CAN 2.0 these are usually 0xFFFF000E ff.
        /// </summary>
        public int EnvVar02Id { get; private set; }

        /// <summary>
        /// The value of the 2nd environment variable. For CAN 2.0 these are usually 4 bytes where values not used are 0.
        /// The 4th byte is used as a flag sometimes.
        /// </summary>
        public byte[] EnvVar02Value { get; private set; }

        /// <summary>
        /// The ID of the 3rd environment variable. For CAN 2.0 these are usually 0xFFFF000E ff.
        /// </summary>
        public int EnvVar03Id { get; private set; }

        /// <summary>
        /// The value of the 3rd environment variable. For CAN 2.0 these are usually 4 bytes where values not used are 0.
        /// The 4th byte is used as a flag sometimes.
        /// </summary>
        public byte[] EnvVar03Value { get; private set; }

        /// <summary>
        /// Each environment value is padded with zero bytes to 4, so {0x12, 0x34} becomes {0x12,
        /// 0x34, 0x00, 0x00}. Arrays of 4 or more bytes are stored as the same instance. A null
        /// array throws on Length.
        /// </summary>
        public IlogEntry(float runtime, string dtc, bool isActive, int eVar01Id, byte[] eVar01Val, int eVar02Id, byte[] eVar02Val, int eVar03Id, byte[] eVar03Val)
        {
            this.Runtime = runtime;
            this.Dtc = dtc;
            this.IsSet = isActive;
            this.EnvVar01Id = eVar01Id;
            if (eVar01Val.Length >= 4)
            {
                this.EnvVar01Value = eVar01Val;
            }
            else
            {
                this.EnvVar01Value = [.. eVar01Val, .. new byte[4 - eVar01Val.Length]];
            }
            this.EnvVar02Id = eVar02Id;
            if (eVar02Val.Length >= 4)
            {
                this.EnvVar02Value = eVar02Val;
            }
            else
            {
                this.EnvVar02Value = [.. eVar02Val, .. new byte[4 - eVar02Val.Length]];
            }
            this.EnvVar03Id = eVar03Id;
            if (eVar03Val.Length >= 4)
            {
                this.EnvVar03Value = eVar03Val;
            }
            else
            {
                this.EnvVar03Value = [.. eVar03Val, .. new byte[4 - eVar03Val.Length]];
            }
        }
    }
}
