namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Provides access to the results of a dynamic data read operation by an Acu instance.
    /// </summary>
    public class ScrSystemValuesReadResponse : DynamicDataResponse
    {
        /// <summary>
        /// Names mirror the Acu model members, so CopyValuesToAcuModel maps one to one. The values
        /// are fixed at construction.
        /// </summary>
        public float GVfld_mfRedAct_mp { get; private set; }
        public float SCams_smNh3StoBal_mp { get; private set; }
        public float SCagi_facEffAgiIrv_mp { get; private set; }
        public float SCagi_tiPfRgn_mp { get; private set; }
        public float SChcs_smHcSto_mp { get; private set; }

        /// <summary>
        /// This is false both when the controller reports 0 and when the response omits the state
        /// byte.
        /// </summary>
        public bool GVinh_stTstReqEcm_mp { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ScrSystemValuesReadResponse class using the specified SCR system value metrics.
        /// </summary>
        /// <param name="reducingAgentMassflow">The actual mass flow of the reducing agent, in milligrams per second (mg/s).</param>
        /// <param name="ammoniaStorageLevel">The ammonia storage level in the SCR system, in grams per liter (g/l).</param>
        /// <param name="scrThermalAgingFactor">The irreversible thermal aging factor of the SCR catalyst.</param>
        /// <param name="dpfRegenerationTime">The time of the diesel particulate filter (DPF) regeneration, in seconds.</param>
        /// <param name="scrHydrocarbonLoad">The SCR specific hydrocarbon load, in grams per liter (g/l).</param>
        /// <param name="testerTasterState">The state of the 'TesterTaster'.</param>
        public ScrSystemValuesReadResponse(float reducingAgentMassflow, float ammoniaStorageLevel, float scrThermalAgingFactor, float dpfRegenerationTime, float scrHydrocarbonLoad, bool testerTasterState)
        {
            GVfld_mfRedAct_mp = reducingAgentMassflow;
            SCams_smNh3StoBal_mp = ammoniaStorageLevel;
            SCagi_facEffAgiIrv_mp = scrThermalAgingFactor;
            SCagi_tiPfRgn_mp = dpfRegenerationTime;
            SChcs_smHcSto_mp = scrHydrocarbonLoad;
            GVinh_stTstReqEcm_mp = testerTasterState;
        }

        /// <summary>
        /// Copies values from the current instance to the specified ACU model object.
        /// </summary>
        /// <param name="acuModel">The target Acu model to which the values will be copied. Cannot be null.</param>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // acuModel must not be null. A missing state byte is copied as false, just like a
            // reported one.
            acuModel.GVfld_mfRedAct_mp = GVfld_mfRedAct_mp;
            acuModel.SCams_smNh3StoBal_mp = SCams_smNh3StoBal_mp;
            acuModel.SCagi_facEffAgiIrv_mp = SCagi_facEffAgiIrv_mp;
            acuModel.SCagi_tiPfRgn_mp = SCagi_tiPfRgn_mp;
            acuModel.SChcs_smHcSto_mp = SChcs_smHcSto_mp;
            acuModel.GVinh_stTstReqEcm_mp = GVinh_stTstReqEcm_mp;
        }

        /// <summary>
        /// Returns a formatted string containing SCR system status metrics.
        /// </summary>
        /// <returns>A string containing values, including reducing agent mass flow, ammonia storage levels, thermal aging factor, DPF regeneration time, hydrocarbon load, and tester button state.</returns>
        public override string ToString()
        {
            string response = "ScrSystemValuesRead positive response:\n" +
                              "Actual reducing agent massflow = {0} mg/s\n" +
                              "Ammonia storage level = {1} g/l\n" +
                              "Irreversible SCR thermal aging factor = {2}\n" +
                              "Time of DPF regeneration = {3} s\n" +
                              "SCR specific hydrocarbon load = {4} g/l\n" +
                              "'TesterTaster' state = {5}\n";
            // Indices 0 to 5 must follow the argument order. The bool prints as ON/OFF, and the
            // floats use the current culture's decimal separator.
            return string.Format(response, GVfld_mfRedAct_mp,
                                            SCams_smNh3StoBal_mp,
                                            SCagi_facEffAgiIrv_mp,
                                            SCagi_tiPfRgn_mp,
                                            SChcs_smHcSto_mp,
                                            (GVinh_stTstReqEcm_mp ? "ON" : "OFF"));
        }
    }
}
