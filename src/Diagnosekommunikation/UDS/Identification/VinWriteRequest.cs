/*
 * Builds a WriteDataByIdentifier request that writes a VIN under identifier F1 90, first reducing
 * the input to exactly 17 ASCII characters.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Diagnosekommunikation.UDS.Identification
{
    public class VinWriteRequest : UdsRequest
    {
        public VinWriteRequest(string vin)
        {
            vin = vin.ToUpper();

            // Keeps digits and uppercase letters except I, O and Q; e.g. "wx-1 2" becomes "WX12",
            // then is padded to "WX120000000000000".
            vin = Regex.Replace(vin, "[^A-HJ-NPR-Z0-9]", "");
            if (vin.Length < 17)
            {
                vin = vin.PadRight(17, '0');
            }
            else if (vin.Length > 17)
            {
                vin = vin.Substring(0, 17);
            }

            byte[] tx_data = Encoding.ASCII.GetBytes(vin); //Custom made Request

            ServiceID = ServiceIdentifier.WriteDataByIdentifier;
            SubID = new byte[] { 0xF1, 0x90 };
            Parameters = tx_data;
        }
    }
}
