/*
 * Maps a variant-coding byte to a display name. Values 0x00 to 0x09 have names, and any other
 * value yields "N/A". VariantCodingReadService uses this to fill VariantString.
 */
namespace Diagnosekommunikation.UDS.VariantCoding
{
    public static class VariantCodingDescriptions
    {
        public static string Describe(byte variantId) => variantId switch
        {
            0x00 => "DPF-ACU",
            0x01 => "DPF-ACU + Burner",
            0x02 => "DPF-ACU + HCI",
            0x03 => "DPF-ACU + Burner + HCI",
            0x04 => "SCR-Master",
            0x05 => "Developer",
            0x06 => "SCR-Slave",
            0x07 => "DPF-ACU + CBB",
            0x08 => "SCRT-ACU",
            0x09 => "SCR-TM",
            _ => "N/A"
        };
    }
}
