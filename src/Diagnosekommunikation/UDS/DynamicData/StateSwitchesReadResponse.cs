namespace Diagnosekommunikation.UDS.DynamicData
{
    /// <summary>
    /// Provides access to the results of a dynamic data read operation.
    /// </summary>
    public class StateSwitchesReadResponse : DynamicDataResponse
    {
        /// <summary>
        /// Property names follow the Acu model members they are copied to, so CopyValuesToAcuModel
        /// assigns one to one. Private setters fix the states once the constructor has run.
        /// </summary>
        public bool exec_ignition_sw_on { get; private set; }
        public bool GVfld_stAftRunTrig_mp { get; private set; }
        public bool GVfld_stRedInj_mp { get; private set; }
        public bool RDthm_stDefstHeater1_mp { get; private set; }
        public bool RDthm_stDefstHeater2_mp { get; private set; }
        public bool RDthm_stRedLinHeat1_mp { get; private set; }
        public bool RDthm_stRedLinHeat2_mp { get; private set; }
        public bool RDthm_stCoCtlVlvHeat_mp { get; private set; }

        /// <summary>
        /// Initializes a new instance of the StateSwitchesReadResponse class with the specified component state values.
        /// </summary>
        /// <param name="ignitionState">A value indicating whether the ignition is on.</param>
        /// <param name="afterrunState">A value indicating whether the afterrun is active.</param>
        /// <param name="ureaDosingValveState">A value indicating whether the urea dosing valve is on.</param>
        /// <param name="ureaDefrostHeater1State">A value indicating whether the first urea defrost heater is on.</param>
        /// <param name="ureaDefrostHeater2State">A value indicating whether the second urea defrost heater is on.</param>
        /// <param name="ureaLineHeating1State">A value indicating whether the first urea line heating is on.</param>
        /// <param name="ureaLineHeating2State">A value indicating whether the second urea line heating is on.</param>
        /// <param name="coolantControlValveHeatingState">A value indicating whether the coolant control valve heating is on.</param>
        public StateSwitchesReadResponse(bool ignitionState, bool afterrunState, bool ureaDosingValveState, bool ureaDefrostHeater1State, bool ureaDefrostHeater2State, bool ureaLineHeating1State, bool ureaLineHeating2State, bool coolantControlValveHeatingState)
        {
            // All eight parameters are bool and positional. Swapping two at the call site compiles
            // and silently exchanges switch states.
            exec_ignition_sw_on = ignitionState;
            GVfld_stAftRunTrig_mp = afterrunState;
            GVfld_stRedInj_mp = ureaDosingValveState;
            RDthm_stDefstHeater1_mp = ureaDefrostHeater1State;
            RDthm_stDefstHeater2_mp = ureaDefrostHeater2State;
            RDthm_stRedLinHeat1_mp = ureaLineHeating1State;
            RDthm_stRedLinHeat2_mp = ureaLineHeating2State;
            RDthm_stCoCtlVlvHeat_mp = coolantControlValveHeatingState;
        }

        /// <summary>
        /// Copies the values of this instance to the specified Acu model object.
        /// </summary>
        /// <param name="acuModel">The target Acu model to which the values will be copied. Must not be null.</param>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            // acuModel must not be null. Every switch state is overwritten on each copy.
            acuModel.exec_ignition_sw_on = exec_ignition_sw_on;
            acuModel.GVfld_stAftRunTrig_mp = GVfld_stAftRunTrig_mp;
            acuModel.GVfld_stRedInj_mp = GVfld_stRedInj_mp;
            acuModel.RDthm_stDefstHeater1_mp = RDthm_stDefstHeater1_mp;
            acuModel.RDthm_stDefstHeater2_mp = RDthm_stDefstHeater2_mp;
            acuModel.RDthm_stRedLinHeat1_mp = RDthm_stRedLinHeat1_mp;
            acuModel.RDthm_stRedLinHeat2_mp = RDthm_stRedLinHeat2_mp;
            acuModel.RDthm_stCoCtlVlvHeat_mp = RDthm_stCoCtlVlvHeat_mp;
        }

        /// <summary>
        /// Returns a formatted string containing the statuses of various switches as part of the response.
        /// </summary>
        /// <returns>A string containing the states of Ignition, Afterrun, Urea dosing valve, Defrost heaters, Urea line heating, and Coolant control valve heating.</returns>
        public override string ToString()
        {
            string response = "StateSwitchesRead positive response:\n" +
                              "Ignition state = {0} \n" +
                              "Afterrun state = {1} \n" +
                              "Urea dosing valve state = {2} \n" +
                              "Defrost heater 1 state = {3} \n" +
                              "Defrost heater 2 state = {4} \n" +
                              "Urea line heating 1 state = {5} \n" +
                              "Urea line heating 2 state = {6} \n" +
                              "Coolant control valve heating state = {7}";

            // Afterrun prints as Active/Inactive and every other switch as On/Off. Format indices
            // 0 to 7 must follow this argument order. The text ends without a line break, so
            // callers appending more text must add their own.
            return string.Format(response, exec_ignition_sw_on == true ? "On" : "Off",
                                            GVfld_stAftRunTrig_mp == true ? "Active" : "Inactive",
                                            GVfld_stRedInj_mp == true ? "On" : "Off",
                                            RDthm_stDefstHeater1_mp == true ? "On" : "Off",
                                            RDthm_stDefstHeater2_mp == true ? "On" : "Off",
                                            RDthm_stRedLinHeat1_mp == true ? "On" : "Off",
                                            RDthm_stRedLinHeat2_mp == true ? "On" : "Off",
                                            RDthm_stCoCtlVlvHeat_mp == true ? "On" : "Off");
        }
    }
}
