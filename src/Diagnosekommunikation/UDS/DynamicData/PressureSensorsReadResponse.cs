namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Represents the response data from a pressure sensors read operation, including values for multiple sensors and helper methods for processing and reporting the results.
    /// </summary>
    public class PressureSensorsReadResponse : DynamicDataResponse
    {
        /// <summary>
        /// Property names mirror the Acu model members they are copied to, so CopyValuesToAcuModel
        /// stays a one-to-one assignment. Private setters mean the values are fixed once the
        /// constructor has run.
        /// </summary>
        public float ICcnd_pUsMtr_ia_mp { get; private set; }
        public float ICcnd_pDsMtr_ia_mp { get; private set; }
        public float ICcnd_pUsDpf_ia_mp { get; private set; }
        public float ICcnd_pDsDpf_ia_mp { get; private set; }
        public float IA_pUsDpfRaw_mp { get; private set; }
        public float IA_pDsDpfRaw_mp { get; private set; }
        public float GVfld_pUsDpf_mp { get; private set; }
        public float GVfld_pDsDpf_mp { get; private set; }
        public float TFprs_pDifDpfB1_mp { get; private set; }
        public float CE_pAirRaw_mp { get; private set; }
        public float GVfld_pAir_mp { get; private set; }
        public float CE_pAmbRaw_mp { get; private set; }
        public float ICcnd_pAmb_ia_mp { get; private set; }
        public float GVfld_pRedDosUnt_mp { get; private set; }
        public float GVfld_pDsSCR_mp { get; private set; }
        public float GVfld_pDsScrSen_mp { get; private set; }

        /// <summary>
        /// Initializes a new instance of the PressureSensorsReadResponse class using the specified sensor readings.
        /// </summary>
        /// <param name="mtrUnitUsPressure">The upstream pressure value, in hectopascals, measured at the metering unit.</param>
        /// <param name="mtrUnitDsPressure">The downstream pressure value, in hectopascals, measured at the metering unit.</param>
        /// <param name="dpfUsPressureIa">The upstream pressure value, in hectopascals, measured at the diesel particulate filter (DPF).</param>
        /// <param name="dpfDsPressureIa">The downstream pressure value, in hectopascals, measured at the DPF.</param>
        /// <param name="dpfUsPressureRaw">The raw upstream pressure value, in hectopascals, measured at the DPF.</param>
        /// <param name="dpfDsPressureRaw">The raw downstream pressure value, in hectopascals, measured at the DPF.</param>
        /// <param name="dpfPressureUs">The processed upstream pressure value, in hectopascals, measured at the DPF.</param>
        /// <param name="dpfPressureDs">The processed downstream pressure value, in hectopascals, measured at the DPF.</param>
        /// <param name="pressureDiffDpfB1">The pressure difference, in hectopascals, across DPF bank 1.</param>
        /// <param name="airPressureRaw">The raw air pressure value, in hectopascals.</param>
        /// <param name="airPressure">The air pressure value, in hectopascals.</param>
        /// <param name="ambientAirPressureRaw">The ambient raw air pressure, in hectopascals.</param>
        /// <param name="ambientAirPressureIa">The ambient air pressure, in hectopascals.</param>
        /// <param name="dosingUnitPressure">The pressure, in hectopascals, of the reductant dosing unit.</param>
        /// <param name="scrDsPressure">The downstream pressure, in hectopascals, at the selective catalytic reduction (SCR) system.</param>
        /// <param name="scrSensorDsPressure">The downstream pressure, in hectopascals, measured at the SCR sensor.</param>
        public PressureSensorsReadResponse(float mtrUnitUsPressure, float mtrUnitDsPressure, float dpfUsPressureIa, float dpfDsPressureIa, float dpfUsPressureRaw, float dpfDsPressureRaw, float dpfPressureUs, float dpfPressureDs, float pressureDiffDpfB1, float airPressureRaw, float airPressure, float ambientAirPressureRaw, float ambientAirPressureIa, float dosingUnitPressure, float scrDsPressure, float scrSensorDsPressure)
        {
            // All sixteen parameters are float and positional. The decoder passes them in this
            // same order, so reordering either side swaps readings without a compile error.
            ICcnd_pUsMtr_ia_mp = mtrUnitUsPressure;
            ICcnd_pDsMtr_ia_mp = mtrUnitDsPressure;
            ICcnd_pUsDpf_ia_mp = dpfUsPressureIa;
            ICcnd_pDsDpf_ia_mp = dpfDsPressureIa;
            IA_pUsDpfRaw_mp = dpfUsPressureRaw;
            IA_pDsDpfRaw_mp = dpfDsPressureRaw;
            GVfld_pUsDpf_mp = dpfPressureUs;
            GVfld_pDsDpf_mp = dpfPressureDs;
            TFprs_pDifDpfB1_mp = pressureDiffDpfB1;
            CE_pAirRaw_mp = airPressureRaw;
            GVfld_pAir_mp = airPressure;
            CE_pAmbRaw_mp = ambientAirPressureRaw;
            ICcnd_pAmb_ia_mp = ambientAirPressureIa;
            GVfld_pRedDosUnt_mp = dosingUnitPressure;
            GVfld_pDsSCR_mp = scrDsPressure;
            GVfld_pDsScrSen_mp = scrSensorDsPressure;
        }

        /// <summary>
        /// Copies sensor data values to the specified Acu model object.
        /// </summary>
        /// <param name="acuModel">The target Acu model to be populated with sensor readings. Cannot be null.</param>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // acuModel must not be null, or the first assignment throws NullReferenceException.
            // Every property is overwritten. This includes the two SCR pressures, which the
            // decoder sets to 0 when the response omits them.
            acuModel.ICcnd_pUsMtr_ia_mp = ICcnd_pUsMtr_ia_mp;
            acuModel.ICcnd_pDsMtr_ia_mp = ICcnd_pDsMtr_ia_mp;
            acuModel.ICcnd_pUsDpf_ia_mp = ICcnd_pUsDpf_ia_mp;
            acuModel.ICcnd_pDsDpf_ia_mp = ICcnd_pDsDpf_ia_mp;
            acuModel.IA_pUsDpfRaw_mp = IA_pUsDpfRaw_mp;
            acuModel.IA_pDsDpfRaw_mp = IA_pDsDpfRaw_mp;
            acuModel.GVfld_pUsDpf_mp = GVfld_pUsDpf_mp;
            acuModel.GVfld_pDsDpf_mp = GVfld_pDsDpf_mp;
            acuModel.TFprs_pDifDpfB1_mp = TFprs_pDifDpfB1_mp;
            acuModel.CE_pAirRaw_mp = CE_pAirRaw_mp;
            acuModel.GVfld_pAir_mp = GVfld_pAir_mp;
            acuModel.CE_pAmbRaw_mp = CE_pAmbRaw_mp;
            acuModel.ICcnd_pAmb_ia_mp = ICcnd_pAmb_ia_mp;
            acuModel.GVfld_pRedDosUnt_mp = GVfld_pRedDosUnt_mp;
            acuModel.GVfld_pDsSCR_mp = GVfld_pDsSCR_mp;
            acuModel.GVfld_pDsScrSen_mp = GVfld_pDsScrSen_mp;
        }

        /// <summary>
        /// Returns a formatted string representing the pressure sensor readings for various stages of the exhaust and air system.
        /// </summary>
        /// <returns>A string containing pressure sensor values.</returns>
        public override string ToString()
        {
            // Placeholder indices 0 to 15 must match the argument order below. Adding a reading
            // needs a new index here and a new argument there. An index beyond the argument count
            // makes string.Format throw FormatException.
            string response = "PressureSensorsRead positive response:\n" +
                              "Metering unit pressure upstream (IA) = {0} hPa\n" +
                              "Metering unit pressure downstream (IA) = {1} hPa\n" +
                              "DPF pressure upstream (IA) = {2} hPa\n" +
                              "DPF pressure downstream (IA) = {3} hPa\n" +
                              "Raw DPF pressure upstream = {4} hPa\n" +
                              "Raw DPF pressure downstream = {5} hPa\n" +
                              "DPF pressure upstream = {6} hPa\n" +
                              "DPF pressure downstream = {7} hPa\n" +
                              "Pressure difference DPF bank 1 = {8} hPa\n" +
                              "Raw air pressure = {9} hPa\n" +
                              "Air pressure = {10} hPa\n" +
                              "Raw ambient air pressure = {11} hPa\n" +
                              "Ambient air pressure = {12} hPa\n" +
                              "Dosing unit pressure = {13} hPa\n" +
                              "SCR pressure downstream = {14} hPa\n" +
                              "SCR sensor pressure downstream = {15} hPa\n";
            
            // Floats are formatted with the current culture, so the decimal separator depends on
            // the machine; 1013.25 may print as 1013,25.
            return string.Format(response, ICcnd_pUsMtr_ia_mp,
                                            ICcnd_pDsMtr_ia_mp,
                                            ICcnd_pUsDpf_ia_mp,
                                            ICcnd_pDsDpf_ia_mp,
                                            IA_pUsDpfRaw_mp,
                                            IA_pDsDpfRaw_mp,
                                            GVfld_pUsDpf_mp,
                                            GVfld_pDsDpf_mp,
                                            TFprs_pDifDpfB1_mp,
                                            CE_pAirRaw_mp,
                                            GVfld_pAir_mp,
                                            CE_pAmbRaw_mp,
                                            ICcnd_pAmb_ia_mp,
                                            GVfld_pRedDosUnt_mp,
                                            GVfld_pDsSCR_mp,
                                            GVfld_pDsScrSen_mp);
        }
        
    }
}
