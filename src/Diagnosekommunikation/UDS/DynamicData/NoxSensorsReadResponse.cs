/*
 * Holds fifteen readings from the upstream and downstream SCR NOx sensors: NOx concentrations, O2
 * factors, signal and heater states, supply flags, heater modes and a NOx to NO2 ratio. The
 * constructor fixes the values, CopyValuesToAcuModel pushes every one into the Acu model, and
 * ToString prints them labelled as upstream or downstream.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class NoxSensorsReadResponse : DynamicDataResponse
    {
        /// <summary>
        /// The upstream group runs through LL_StatusHeaterModeInlet_mp and mirrors the downstream
        /// group that follows, field for field and type for type.
        /// </summary>
        public float GVfld_concNoxUsScr_mp { get; private set; }
        /// <summary>
        /// Signal and heater states are kept as uint and printed as raw numbers. This class gives
        /// them no named meaning.
        /// </summary>
        public uint CA_stByteS2NoxVldInlet_mp { get; private set; }
        /// <summary>
        /// This is a signed 16-bit raw value with a range of -32768 to 32767. ToString labels it in
        /// percent but applies no scaling.
        /// </summary>
        public short LL_O2UsScrRaw_mp { get; private set; }
        public uint CA_stByteS3O2VldInlet_mp { get; private set; }
        /// <summary>
        /// A nonzero byte means the sensor supply is in range. ToString prints Yes for any nonzero
        /// byte and No for zero.
        /// </summary>
        public byte LL_stByteS0Inlet_mp { get; private set; }
        public uint CA_stHeatSigUsScrFb_mp { get; private set; }
        public byte LL_StatusHeaterModeInlet_mp { get; private set; }
        public float GVfld_concNoxDsScr_mp { get; private set; }
        public uint CA_stByteS2NoxVldOutlet_mp { get; private set; }
        public short LL_O2DsScrRaw_mp { get; private set; }
        public uint CA_stByteS3O2VldOutlet_mp { get; private set; }
        public byte LL_stByteS0Outlet_mp { get; private set; }
        public uint CA_stHeatSigDsScrFb_mp { get; private set; }
        public byte LL_StatusHeaterModeOutlet_mp { get; private set; }
        /// <summary>
        /// This is one unsigned byte, so its range is 0 to 255, and it is printed without scaling.
        /// It is stored last, although it belongs to the upstream sensor.
        /// </summary>
        public byte GVfld_rNo2UsScr_mp { get; private set; }

        /// <summary>
        /// Fifteen positional parameters arrive with the upstream block first, then the downstream
        /// block, then the NO2 ratio. Several neighbouring parameters share a type, so a swapped
        /// argument compiles without warning.
        /// </summary>
        public NoxSensorsReadResponse(float upstreamScrNoxConcentration,
                                      uint upstreamScrNoxSignalState,
                                      short upstreamScrO2Factor,
                                      uint upstreamScrO2SignalState,
                                      byte upstreamScrSensorSupplyInRange,
                                      uint upstreamScrSensorHeaterState,
                                      byte upstreamScrSensorHeaterMode,
                                      float downstreamScrNoxConcentration,
                                      uint downstreamScrNoxSignalState,
                                      short downstreamScrO2Factor,
                                      uint downstreamScrO2SignalState,
                                      byte downstreamScrSensorSupplyInRange,
                                      uint downstreamScrSensorHeaterState,
                                      byte downstreamScrSensorHeaterMode,
                                      byte upstreamScrNoxNo2Ratio) : base()
        {
            GVfld_concNoxUsScr_mp = upstreamScrNoxConcentration;
            CA_stByteS2NoxVldInlet_mp = upstreamScrNoxSignalState;
            LL_O2UsScrRaw_mp = upstreamScrO2Factor;
            CA_stByteS3O2VldInlet_mp = upstreamScrO2SignalState;
            LL_stByteS0Inlet_mp = upstreamScrSensorSupplyInRange;
            CA_stHeatSigUsScrFb_mp = upstreamScrSensorHeaterState;
            LL_StatusHeaterModeInlet_mp = upstreamScrSensorHeaterMode;
            GVfld_concNoxDsScr_mp = downstreamScrNoxConcentration;
            CA_stByteS2NoxVldOutlet_mp = downstreamScrNoxSignalState;
            LL_O2DsScrRaw_mp = downstreamScrO2Factor;
            CA_stByteS3O2VldOutlet_mp = downstreamScrO2SignalState;
            LL_stByteS0Outlet_mp = downstreamScrSensorSupplyInRange;
            CA_stHeatSigDsScrFb_mp = downstreamScrSensorHeaterState;
            LL_StatusHeaterModeOutlet_mp = downstreamScrSensorHeaterMode;
            GVfld_rNo2UsScr_mp = upstreamScrNoxNo2Ratio;
        }

        /// <summary>
        /// Copies all fifteen values into the same-named Acu members, in constructor order.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.GVfld_concNoxUsScr_mp = GVfld_concNoxUsScr_mp;
            acuModel.CA_stByteS2NoxVldInlet_mp = CA_stByteS2NoxVldInlet_mp;
            acuModel.LL_O2UsScrRaw_mp = LL_O2UsScrRaw_mp;
            acuModel.CA_stByteS3O2VldInlet_mp = CA_stByteS3O2VldInlet_mp;
            acuModel.LL_stByteS0Inlet_mp = LL_stByteS0Inlet_mp;
            acuModel.CA_stHeatSigUsScrFb_mp = CA_stHeatSigUsScrFb_mp;
            acuModel.LL_StatusHeaterModeInlet_mp = LL_StatusHeaterModeInlet_mp;
            acuModel.GVfld_concNoxDsScr_mp = GVfld_concNoxDsScr_mp;
            acuModel.CA_stByteS2NoxVldOutlet_mp = CA_stByteS2NoxVldOutlet_mp;
            acuModel.LL_O2DsScrRaw_mp = LL_O2DsScrRaw_mp;
            acuModel.CA_stByteS3O2VldOutlet_mp = CA_stByteS3O2VldOutlet_mp;
            acuModel.LL_stByteS0Outlet_mp = LL_stByteS0Outlet_mp;
            acuModel.CA_stHeatSigDsScrFb_mp = CA_stHeatSigDsScrFb_mp;
            acuModel.LL_StatusHeaterModeOutlet_mp = LL_StatusHeaterModeOutlet_mp;
            acuModel.GVfld_rNo2UsScr_mp = GVfld_rNo2UsScr_mp;
        }

        /// <summary>
        /// Every line ends with a space before the newline, and the final ratio line has no
        /// newline, so callers that append text must add their own separator.
        /// </summary>
        public override string ToString()
        {
            return $"NoxSensorsRead positive response:\n" +
                $"Upstream SCR NOx concentration = {GVfld_concNoxUsScr_mp} ppm \n" +
                $"Upstream SCR NOx signal state = {CA_stByteS2NoxVldInlet_mp} \n" +
                $"Upstream SCR O2 factor = {LL_O2UsScrRaw_mp} % \n" +
                $"Upstream SCR O2 signal state = {CA_stByteS3O2VldInlet_mp} \n" +
                $"Upstream SCR sensor supply in range = {(LL_stByteS0Inlet_mp != 0 ? "Yes" : "No")} \n" +
                $"Upstream SCR sensor heater state = {CA_stHeatSigUsScrFb_mp} \n" +
                $"Upstream SCR sensor heater mode = {LL_StatusHeaterModeInlet_mp} \n" +
                $"Downstream SCR NOx concentration = {GVfld_concNoxDsScr_mp} ppm \n" +
                $"Downstream SCR NOx signal state = {CA_stByteS2NoxVldOutlet_mp} \n" +
                $"Downstream SCR O2 factor = {LL_O2DsScrRaw_mp} % \n" +
                $"Downstream SCR O2 signal state = {CA_stByteS3O2VldOutlet_mp} \n" +
                $"Downstream SCR sensor supply in range = {(LL_stByteS0Outlet_mp != 0 ? "Yes" : "No")} \n" +
                $"Downstream SCR sensor heater state = {CA_stHeatSigDsScrFb_mp} \n" +
                $"Downstream SCR sensor heater mode = {LL_StatusHeaterModeOutlet_mp} \n" +
                $"Upstream NOx to NO2 ratio = {GVfld_rNo2UsScr_mp}";
        }
    }
}
