/*
 * Holds the sixteen values decoded from one actuator-current reply: fifteen 16-bit unsigned
 * readings and one float. ActuatorCurrentsReadService creates it once per reply through the
 * constructor, and the private setters keep the values fixed after that. CopyValuesToAcuModel
 * pushes every value onto the Acu member of the same name, and ToString renders all sixteen as
 * labelled lines of text.
 */
namespace Diagnosekommunikation.UDS.DynamicData
{
    public class ActuatorCurrentsReadResponse : DynamicDataResponse
    {
        /// <summary>
        /// The fifteen UInt16 readings are declared in wire order and keep the raw decoded integer
        /// with no scaling, so a decoded 300 is shown by ToString as 300 mA.
        /// </summary>
        public UInt16 LL_iHci_mp { get; private set; }
        public UInt16 LL_iVentVlv_mp { get; private set; }
        public UInt16 LL_iSftyVlv_mp { get; private set; }
        public UInt16 LL_iAdbInj_mp { get; private set; }
        public UInt16 LL_iDosPmp_mp { get; private set; }
        public UInt16 LL_iDefHeat1_mp { get; private set; }
        public UInt16 LL_iDefHeat2_mp { get; private set; }
        public UInt16 LL_iFrProVlv_mp { get; private set; }
        public UInt16 LL_iLiHeat1_mp { get; private set; }
        public UInt16 LL_iLiHeat2_mp { get; private set; }
        public UInt16 LL_iCoCtrlVlvHeat_mp { get; private set; }
        public UInt16 LL_iFuPmp_mp { get; private set; }
        public UInt16 LL_iFuSftyVlv_mp { get; private set; }
        public UInt16 LL_iCoCtrlVlvCool_mp { get; private set; }
        public UInt16 LL_iCoPmp_mp { get; private set; }
        /// <summary>
        /// The only float in the set. The decoder leaves it at 0 when the reply ends before its
        /// four bytes, so a 0 here can mean either a real reading or an absent one.
        /// </summary>
        public float lldo_periph_pwr_out_stat_imon { get; private set; }

        /// <summary>
        /// Parameters are positional: the Nth argument lands in the Nth property in declaration
        /// order. Fifteen arguments share the UInt16 type, so swapping two of them still compiles
        /// but stores readings under the wrong names. The decoder passes them in byte-offset order,
        /// 3 through 31 and then 33.
        /// </summary>
        public ActuatorCurrentsReadResponse(UInt16 meteringUnitDosingValveCurrent, UInt16 meteringUnitVentilationValveCurrent, UInt16 meteringUnitSafetyValveCurrent, UInt16 dosingUnitDosingValveCurrent,
            UInt16 dosingUnitDeliveryPumpCurrent, UInt16 dosingUnitDefrostHeater1Current, UInt16 dosingUnitDefrostHeater2Current, UInt16 dosingUnitFrostProtectionValveCurrent,
            UInt16 ureaLineHeating1Current, UInt16 ureaLineHeating2Current, UInt16 coolantControlValveHeatingCurrent, UInt16 fuelPumpCurrent, UInt16 fuelSafetyValveCurrent,
            UInt16 coolantControlValveCoolingCurrent, UInt16 coolantPumpCurrent, float peripheralPowerOutCurrent)
        {
            LL_iHci_mp = meteringUnitDosingValveCurrent;
            LL_iVentVlv_mp = meteringUnitVentilationValveCurrent;
            LL_iSftyVlv_mp = meteringUnitSafetyValveCurrent;
            LL_iAdbInj_mp = dosingUnitDosingValveCurrent;
            LL_iDosPmp_mp = dosingUnitDeliveryPumpCurrent;
            LL_iDefHeat1_mp = dosingUnitDefrostHeater1Current;
            LL_iDefHeat2_mp = dosingUnitDefrostHeater2Current;
            LL_iFrProVlv_mp = dosingUnitFrostProtectionValveCurrent;
            LL_iLiHeat1_mp = ureaLineHeating1Current;
            LL_iLiHeat2_mp = ureaLineHeating2Current;
            LL_iCoCtrlVlvHeat_mp = coolantControlValveHeatingCurrent;
            LL_iFuPmp_mp = fuelPumpCurrent;
            LL_iFuSftyVlv_mp = fuelSafetyValveCurrent;
            LL_iCoCtrlVlvCool_mp = coolantControlValveCoolingCurrent;
            LL_iCoPmp_mp = coolantPumpCurrent;
            lldo_periph_pwr_out_stat_imon = peripheralPowerOutCurrent;
        }

        /// <summary>
        /// Overrides the DynamicDataResponse hook by writing each value into the given Acu model
        /// under the identical member name. The model is changed in place and nothing is returned.
        /// Any property added here needs a matching, assignable member on Acu, and every call
        /// overwrites all sixteen model values, including a 0 float from a short reply.
        /// </summary>
        public override void CopyValuesToAcuModel(Acu acuModel)
        {
            acuModel.LL_iHci_mp = LL_iHci_mp;
            acuModel.LL_iVentVlv_mp = LL_iVentVlv_mp;
            acuModel.LL_iSftyVlv_mp = LL_iSftyVlv_mp;
            acuModel.LL_iAdbInj_mp = LL_iAdbInj_mp;
            acuModel.LL_iDosPmp_mp = LL_iDosPmp_mp;
            acuModel.LL_iDefHeat1_mp = LL_iDefHeat1_mp;
            acuModel.LL_iDefHeat2_mp = LL_iDefHeat2_mp;
            acuModel.LL_iFrProVlv_mp = LL_iFrProVlv_mp;
            acuModel.LL_iLiHeat1_mp = LL_iLiHeat1_mp;
            acuModel.LL_iLiHeat2_mp = LL_iLiHeat2_mp;
            acuModel.LL_iCoCtrlVlvHeat_mp = LL_iCoCtrlVlvHeat_mp;
            acuModel.LL_iFuPmp_mp = LL_iFuPmp_mp;
            acuModel.LL_iFuSftyVlv_mp = LL_iFuSftyVlv_mp;
            acuModel.LL_iCoCtrlVlvCool_mp = LL_iCoCtrlVlvCool_mp;
            acuModel.LL_iCoPmp_mp = LL_iCoPmp_mp;
            acuModel.lldo_periph_pwr_out_stat_imon = lldo_periph_pwr_out_stat_imon;
        }

        public override string ToString()
        {
            // Composite-format template whose indices 0 to 15 follow the argument order of the
            // string.Format call below. Adding a reading means adding both a line here and a
            // trailing argument; an index beyond the argument count makes string.Format throw
            // FormatException.
            string str = "ActuatorCurrentsRead positive response:\n" +
                "Metering unit dosing valve current = {0} mA\n" +
                "Metering unit ventilation valve current = {1} mA\n" +
                "Metering unit safety valve current = {2} mA\n" +
                "Dosing unit dosing valve current = {3} mA\n" +
                "Dosing unit delivery pump current = {4} mA\n" +
                "Dosing unit defrost heater 1 current = {5} mA\n" +
                "Dosing unit defrost heater 2 current = {6} mA\n" +
                "Dosing unit frost protection valve current = {7} mA\n" +
                "Urea line heating 1 current = {8} mA\n" +
                "Urea line heating 2 current = {9} mA\n" +
                "Coolant control valve heating current = {10} mA\n" +
                "Fuel pump current = {11} mA\n" +
                "Fuel Safety valve current = {12} mA\n" +
                "Coolant control valve cooling current = {13} mA\n" +
                "Coolant pump current = {14} mA\n" +
                "Peripheral Power Output current = {15} mA";
            // No format provider is passed, so the current culture decides how the float is
            // printed, for example its decimal separator.
            return string.Format(str, LL_iHci_mp, LL_iVentVlv_mp, LL_iSftyVlv_mp, LL_iAdbInj_mp, LL_iDosPmp_mp, LL_iDefHeat1_mp, LL_iDefHeat2_mp, LL_iFrProVlv_mp, LL_iLiHeat1_mp, LL_iLiHeat2_mp,
                LL_iCoCtrlVlvHeat_mp, LL_iFuPmp_mp, LL_iFuSftyVlv_mp, LL_iCoCtrlVlvCool_mp, LL_iCoPmp_mp, lldo_periph_pwr_out_stat_imon);
        }
    }
}
