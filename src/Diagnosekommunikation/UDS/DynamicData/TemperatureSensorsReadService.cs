
/*
 * Reads the temperature data record 0x0218 and decodes it into a TemperatureSensorsReadResponse.
 * ExecuteService sends the request through the shared tester. DecodeTransmission then walks the
 * payload with a PayloadReader, checking the header before reading the values in wire order. The
 * read sequence itself defines the layout, so adding, removing or reordering a read shifts every
 * later value. Only the final value is optional.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class TemperatureSensorsReadService : IReadService<TemperatureSensorsReadResponse>
    {
        private AcuUdsTester _tester;

        public TemperatureSensorsReadService(AcuUdsTester tester)
        {
            _tester = tester;
        }

        public async Task<TemperatureSensorsReadResponse> ExecuteService()
        {
            var udsTransmission = await _tester.GetRxTransmissionFromRequest(new TemperatureSensorsReadRequest());
            return DecodeTransmission(udsTransmission);
        }

        private TemperatureSensorsReadResponse DecodeTransmission(UdsTransmission transmission)
        {
            // The reader consumes the payload from the first byte, so the header fields are read
            // before any values.
            PayloadReader reader = new PayloadReader(transmission.GetDataBytes().ToArray());

            byte respSID = reader.ReadByte();
            ushort RDBI = reader.ReadUInt16();

            // 0x62 is the positive-response SID for ReadDataByIdentifier. Together with the
            // identifier check, this rejects any other reply with an ArgumentException before any
            // value is read.
            if (respSID != 0x62 || RDBI != 0x0218) throw new ArgumentException();

            float CE_tEngRaw_mp = reader.ReadSingle();
            float GVfld_tAmb_mp = reader.ReadSingle();
            // The value is sent as one unsigned byte with an offset of 50, so a raw 75 becomes 25.
            int llai_internal_temp = reader.ReadByte() - 50;
            float ICcnd_tMtr_ia_mp = reader.ReadSingle();
            float GVfld_tUsDpf_mp = reader.ReadSingle();
            float ICcnd_tUsDpf_ia_mp = reader.ReadSingle();
            float GVfld_tDsDpf_mp = reader.ReadSingle();
            float GVfld_tAir_mp = reader.ReadSingle();
            float ICcnd_tIm_ia_mp = reader.ReadSingle();
            float GVfld_tUsDoc_mp = reader.ReadSingle();
            float ICcnd_tUsDoc_ia_mp = reader.ReadSingle();
            float GVfld_tUsScr_mp = reader.ReadSingle();
            float ICcnd_tUsScr_ia_mp = reader.ReadSingle();
            float GVfld_tDsScr_mp = reader.ReadSingle();
            float ICcnd_tDsScr_ia_mp = reader.ReadSingle();
            // Fuel temperature is sent as a two-byte integer rather than a float, which changes
            // the offset of every following value.
            ushort LL_tFu_mp = reader.ReadUInt16();
            float GVfld_tRedDosUnt_mp = reader.ReadSingle();
            float GVfld_tRedTnk_mp = reader.ReadSingle();
            float GVfld_tDsTrb_mp = reader.ReadSingle();
            // The payload may end right after the previous value. In that case the value stays 0,
            // which the response cannot tell apart from a real reading of 0.
            float TemperatureAfterEhc = 0;
            if (!reader.IsFinished) TemperatureAfterEhc = reader.ReadSingle();


            return new TemperatureSensorsReadResponse(CE_tEngRaw_mp, GVfld_tAmb_mp, llai_internal_temp, ICcnd_tMtr_ia_mp,
                                                      GVfld_tUsDpf_mp, ICcnd_tUsDpf_ia_mp, GVfld_tDsDpf_mp, GVfld_tAir_mp,
                                                      ICcnd_tIm_ia_mp, GVfld_tUsDoc_mp, ICcnd_tUsDoc_ia_mp, GVfld_tUsScr_mp,
                                                      ICcnd_tUsScr_ia_mp, GVfld_tDsScr_mp, ICcnd_tDsScr_ia_mp, LL_tFu_mp,
                                                      GVfld_tRedDosUnt_mp, GVfld_tRedTnk_mp, GVfld_tDsTrb_mp,
                                                      TemperatureAfterEhc);
        }
    }
}
