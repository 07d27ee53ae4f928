/*
 * Reads the voltage data record and decodes up to eight big-endian floats from the payload.
 * ExecuteService sends a VoltageReadRequest through the shared tester. DecodeTransmission reads
 * the first three values at offsets 3, 7 and 11 unconditionally. Each later value, at offsets 15,
 * 19, 23, 27 and 31, is read only when the payload extends past that offset, and is 0 otherwise.
 * The offsets are four bytes apart and must stay in the constructor's argument order.
 */
using System;
using System.Linq;


namespace Diagnosekommunikation.UDS.DynamicData
{
    public class VoltageReadService : IReadService<VoltageReadResponse>
    {
        private AcuUdsTester _tester;

        public VoltageReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<VoltageReadResponse> ExecuteService()
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new VoltageReadRequest());
            return DecodeTransmission(udsTransmission);
        }

        private VoltageReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // The first three bytes (SID and identifier) are skipped. Each value's four bytes are
            // reversed so that a big-endian float reads correctly on a little-endian host; for
            // example, 41 40 00 00 gives 12.0. ToSingle throws if fewer than four bytes are taken.
            float GVfld_uBat_mp = BitConverter.ToSingle(transmission.GetDataBytes().Skip(3).Take(4).Reverse().ToArray());
            float ICcnd_uBat_ia_mp = BitConverter.ToSingle(transmission.GetDataBytes().Skip(7).Take(4).Reverse().ToArray());
            float ICcnd_uEHC_ia_mp = BitConverter.ToSingle(transmission.GetDataBytes().Skip(11).Take(4).Reverse().ToArray());

            float lldo_periph_pwr_out_stat_vmon;
            // Count > 15 means the payload has a byte at index 15. The same test gates offsets 19,
            // 23, 27 and 31, so a 19-byte payload yields the peripheral output voltage and zeros
            // for all four power-supply values.
            if (transmission.GetDataBytes().Count > 15)
            {
                lldo_periph_pwr_out_stat_vmon = BitConverter.ToSingle(transmission.GetDataBytes().Skip(15).Take(4).Reverse().ToArray());
            }
            else
            {
                lldo_periph_pwr_out_stat_vmon = 0;
            }

            float llai_psu1_volts;
            if (transmission.GetDataBytes().Count > 19)
            {
                llai_psu1_volts = BitConverter.ToSingle(transmission.GetDataBytes().Skip(19).Take(4).Reverse().ToArray());
            }
            else
            {
                llai_psu1_volts = 0;
            }

            float llai_psu2_volts;
            if (transmission.GetDataBytes().Count > 23)
            {
                llai_psu2_volts = BitConverter.ToSingle(transmission.GetDataBytes().Skip(23).Take(4).Reverse().ToArray());
            }
            else
            {
                llai_psu2_volts = 0;
            }

            float llai_psu3_volts;
            if (transmission.GetDataBytes().Count > 27)
            {
                llai_psu3_volts = BitConverter.ToSingle(transmission.GetDataBytes().Skip(27).Take(4).Reverse().ToArray());
            }
            else
            {
                llai_psu3_volts = 0;
            }

            float llai_psu4_volts;
            if (transmission.GetDataBytes().Count > 31)
            {
                llai_psu4_volts = BitConverter.ToSingle(transmission.GetDataBytes().Skip(31).Take(4).Reverse().ToArray());
            }
            else
            {
                llai_psu4_volts = 0;
            }

            // Arguments are passed in the constructor's positional order, with battery values
            // first and power supplies 1 to 4 last.
            return new VoltageReadResponse(GVfld_uBat_mp, ICcnd_uBat_ia_mp, ICcnd_uEHC_ia_mp, lldo_periph_pwr_out_stat_vmon, 
                                           llai_psu1_volts, llai_psu2_volts, llai_psu3_volts, llai_psu4_volts);
        }

    }
}
