using System;

namespace Diagnosekommunikation.UDS;

/// <summary>
/// One snapshot of the ACU's sensor data, read over UDS.
/// </summary>
public class Acu
{
    /// <summary>
    /// Every sensor value defaults to 0 or false until it is set, so a zero cannot be told apart
    /// from a value that was never read. Each property is set on its own. Nothing in this class
    /// keeps a value consistent with its raw or alternative-input counterpart.
    /// </summary>
    public float GVfld_nEng_mp { get; set; }           // Engine speed [rpm]
    public float ICcnd_nEng_ip_mp { get; set; }        // Engine speed [rpm], alternative input
    public float GVfld_uBat_mp { get; set; }           // Battery voltage [V]
    public float ICcnd_uBat_ia_mp { get; set; }        // Battery voltage, alternative input
    public float ICcnd_uEHC_ia_mp { get; set; }        // EHC (heater) voltage

    /// <summary>
    /// This group has no unit stated. The class stores each number as it is given.
    /// </summary>
    public float lldo_periph_pwr_out_stat_vmon { get; set; }
    public float llai_psu1_volts { get; set; }
    public float llai_psu2_volts { get; set; }
    public float llai_psu3_volts { get; set; }
    public float llai_psu4_volts { get; set; }

    /// <summary>
    /// The comments give hours here and seconds on the next line. Comparing the two needs a factor
    /// of 3600, so 7200 s matches 2 h.
    /// </summary>
    public float CE_tiEngHrsRaw_mp { get; set; }       // Engine operating hours [h]
    public float LL_tiEngRunTot_mp { get; set; }       // Total engine running time [s]

    public float ICcnd_uHe2_ia_mp { get; set; }        // He2 voltage
    public float OBcre_tiHeOnTotal_mp { get; set; }    // Total He1 on time [h]
    public float OPstp_tiHe2OnTotal_mp { get; set; }   // Total He2 on time [h]
    /// <summary>
    /// Counts are held as float, which is exact for whole numbers only up to 16,777,216 (2^24).
    /// </summary>
    public float OBcre_cntHeOnTotal_mp { get; set; }   // He1 on count
    public float OPstp_cntHe2OnTotal_mp { get; set; }  // He2 on count

    /// <summary>
    /// The switch states are bool, and the two status monitors after them are float. The two kinds
    /// are stored side by side and neither is derived from the other.
    /// </summary>
    public bool GVfld_stHeSwt_mp { get; set; }         // Heater 1 switched on?
    public bool GVfld_stHe2Swt_mp { get; set; }        // Heater 2 switched on?
    public float llpo_rHeSwt_stat_imon { get; set; }
    public float llpo_rHeS2wt_stat_imon { get; set; }


    public float GVfld_mfRedAct_mp { get; set; }       // Reductant mass flow [g/h]

    public float SCams_smNh3StoBal_mp { get; set; }    // NH3 storage balance [g]
    public float SCagi_facEffAgiIrv_mp { get; set; }   // AGI (ammonia gap identification) efficiency
    public float SCagi_tiPfRgn_mp { get; set; }        // AGI purge time [s]
    public float SChcs_smHcSto_mp { get; set; }        // HC storage

    public bool GVinh_stTstReqEcm_mp { get; set; }     // Test request from ECM

    public float ICcnd_pUsMtr_ia_mp { get; set; }      // Pressure before flow meter [bar]
    public float ICcnd_pDsMtr_ia_mp { get; set; }      // Pressure after flow meter [bar]
    public float ICcnd_pUsDpf_ia_mp { get; set; }      // Pressure before diesel particulate filter (DPF) [bar]
    public float ICcnd_pDsDpf_ia_mp { get; set; }      // Pressure after DPF [bar]
    public float IA_pUsDpfRaw_mp { get; set; }         // Raw pressure before DPF
    public float IA_pDsDpfRaw_mp { get; set; }         // Raw pressure after DPF
    public float GVfld_pUsDpf_mp { get; set; }         // Pressure before DPF [bar]
    public float GVfld_pDsDpf_mp { get; set; }         // Pressure after DPF [bar]
    /// <summary>
    /// This value is stored, not computed. The class never derives it from the pressures before and
    /// after the DPF, so it need not equal their difference.
    /// </summary>
    public float TFprs_pDifDpfB1_mp { get; set; }      // DPF differential pressure bank 1 [bar]

    public float CE_pAirRaw_mp { get; set; }           // Raw compressed-air pressure [bar]
    public float GVfld_pAir_mp { get; set; }           // Compressed-air pressure [bar]
    public float CE_pAmbRaw_mp { get; set; }           // Raw ambient pressure [bar]
    public float ICcnd_pAmb_ia_mp { get; set; }        // Ambient pressure [bar]
    public float GVfld_pRedDosUnt_mp { get; set; }     // Pressure at reductant dosing unit (RDU) [bar]
    public float GVfld_pDsSCR_mp { get; set; }         // Pressure downstream of selective catalytic reduction (SCR) [bar]
    public float GVfld_pDsScrSen_mp { get; set; }      // Pressure downstream of SCR, sensor [bar]

    public float GVfld_mfAirEng_mp { get; set; }       // Air mass entering engine [g/s]
    public float ICcnd_mfAir_pIm_ip_mp { get; set; }   // Air mass in intake manifold, alternative input [g/s]
    public float ICcnd_mfAir_pIm_ia_mp { get; set; }   // Air mass in intake manifold, alternative input [g/s]
    public float GVfld_mfFuEng_mp { get; set; }        // Fuel mass entering engine [g/s]
    public float GVfld_mfHcUsScr_mp { get; set; }      // HC upstream of SCR [g/s]
    public float CA_mfRedFb_mp { get; set; }           // Reductant mass flow feedback [g/s]
    public float GVfld_mfRedReqEcm_mp { get; set; }    // Reductant mass flow requested by ECM [g/s]
    public float ORoss_mfRedDesAlw_mp { get; set; }    // Desired/allowed reductant mass flow [g/s]
    public float GVfld_volfUsDpf_mp { get; set; }      // Exhaust gas volume flow upstream of DPF [m³/s]

    /// <summary>
    /// The range 0..1 comes from the comment only. The setter accepts any float.
    /// </summary>
    public float EgtPositionRatioAnalogInput { get; set; } // Exhaust gas throttle position ratio, analog input [0..1]
    public float CE_vVehRaw_mp { get; set; }           // Raw vehicle speed [m/s]
    public float ICcnd_vVeh_ip_mp { get; set; }        // Vehicle speed [m/s]
    public float ICcnd_vVeh_ia_mp { get; set; }        // Vehicle speed, alternative input [m/s]
    public float CE_rAgrActRaw_mp { get; set; }        // Raw actual EGR rate
    public float ICcnd_rAgrAct_ia_mp { get; set; }     // Actual EGR rate, alternative input
    public float ICcnd_facEgr_ip_mp { get; set; }      // EGR factor

    public float ICcnd_nPmp_ip_mp { get; set; }        // Reductant pump speed [rpm]
    public float CA_stDosUntPmpFb_mp { get; set; }     // Dosing unit/pump state feedback

    /// <summary>
    /// A byte, so it holds whole values 0..255 only.
    /// </summary>
    public byte LL_stHeater_mp { get; set; }           // Heater state

    public float CE_tEngRaw_mp { get; set; }           // Raw engine temperature [°C]
    public float GVfld_tAmb_mp { get; set; }           // Ambient temperature [°C]
    /// <summary>
    /// An int, unlike the other temperatures, so it holds whole degrees only.
    /// </summary>
    public int llai_internal_temp { get; set; }        // Internal temperature [°C]
    public float ICcnd_tMtr_ia_mp { get; set; }        // Engine coolant temperature [°C]
    public float GVfld_tUsDpf_mp { get; set; }         // Temperature upstream of DPF [°C]
    public float ICcnd_tUsDpf_ia_mp { get; set; }      // Temperature upstream of DPF, alternative input [°C]
    public float GVfld_tDsDpf_mp { get; set; }         // Temperature downstream of DPF [°C]
    public float GVfld_tAir_mp { get; set; }           // Compressed-air temperature [°C]
    public float ICcnd_tIm_ia_mp { get; set; }         // Intake manifold temperature [°C]
    public float GVfld_tUsDoc_mp { get; set; }         // Temperature upstream of diesel oxidation catalyst (DOC) [°C]
    public float ICcnd_tUsDoc_ia_mp { get; set; }      // Temperature upstream of DOC, alternative input [°C]
    public float GVfld_tUsScr_mp { get; set; }         // Temperature upstream of SCR [°C]
    public float ICcnd_tUsScr_ia_mp { get; set; }      // Temperature upstream of SCR, alternative input [°C]
    public float GVfld_tDsScr_mp { get; set; }         // Temperature downstream of SCR [°C]
    public float ICcnd_tDsScr_ia_mp { get; set; }      // Temperature downstream of SCR, alternative input [°C]
    /// <summary>
    /// A ushort, so it holds whole values 0..65535 only.
    /// </summary>
    public ushort LL_tFu_mp { get; set; }              // Fuel temperature [°C]
    public float GVfld_tRedDosUnt_mp { get; set; }     // Reductant dosing unit temperature [°C]
    public float GVfld_tRedTnk_mp { get; set; }        // Reductant tank temperature [°C]
    public float GVfld_tDsTrb_mp { get; set; }         // Temperature downstream of turbine [°C]
    public float TemperatureAfterEhc { get; set; }     // Temperature after ehc [°C]

    /// <summary>
    /// The currents are ushort, so each spans 0..65535 mA (about 65.5 A) in 1 mA steps.
    /// </summary>
    public ushort LL_iHci_mp { get; set; }             // Reductant cooling crossing valve current [mA]
    public ushort LL_iVentVlv_mp { get; set; }         // Vent valve current [mA]
    public ushort LL_iSftyVlv_mp { get; set; }         // Safety valve current [mA]
    public ushort LL_iAdbInj_mp { get; set; }          // Dosing unit injector current [mA]
    public ushort LL_iDosPmp_mp { get; set; }          // Dosing unit pump current [mA]
    public ushort LL_iDefHeat1_mp { get; set; }        // Defrost heater 1 current [mA]
    public ushort LL_iDefHeat2_mp { get; set; }        // Defrost heater 2 current [mA]
    public ushort LL_iFrProVlv_mp { get; set; }        // Forward-proportional valve current [mA]
    public ushort LL_iLiHeat1_mp { get; set; }         // Line heater 1 current [mA]
    public ushort LL_iLiHeat2_mp { get; set; }         // Line heater 2 current [mA]
    public ushort LL_iCoCtrlVlvHeat_mp { get; set; }   // Control valve current, heating [mA]
    public ushort LL_iFuPmp_mp { get; set; }           // Fuel pump current [mA]
    public ushort LL_iFuSftyVlv_mp { get; set; }       // Fuel safety valve current [mA]
    public ushort LL_iCoCtrlVlvCool_mp { get; set; }   // Control valve current, cooling [mA]
    public ushort LL_iCoPmp_mp { get; set; }           // Coolant pump current [mA]
    /// <summary>
    /// A float, unlike the ushort currents above.
    /// </summary>
    public float lldo_periph_pwr_out_stat_imon { get; set; }

    public float CE_rFuTnkRaw_mp { get; set; }         // Raw fuel tank fill ratio
    public float GVfld_lvRedTnk_mp { get; set; }       // Reductant tank fill volume [l]
    public float ICcnd_lvAdb_ia_mp { get; set; }       // Reductant tank fill volume, alternative input [l]

    public float CA_Urea_Concentration_mp { get; set; } // AdBlue concentration [%]
    /// <summary>
    /// A uint code. This class does not interpret its value.
    /// </summary>
    public uint CA_Urea_Type_mp { get; set; }          // AdBlue type
    public float CA_Urea_Temperature_mp { get; set; }  // AdBlue temperature

    public float GVfld_concNoxUsScr_mp { get; set; }   // NOx concentration upstream of SCR [ppm]
    public uint CA_stByteS2NoxVldInlet_mp { get; set; } // ARS (aftertreatment reporting system) status: NOx inlet valid
    /// <summary>
    /// A signed 16-bit raw value in the range -32768..32767. The class applies no scaling to it.
    /// </summary>
    public short LL_O2UsScrRaw_mp { get; set; }        // Raw O2 upstream of SCR
    public uint CA_stByteS3O2VldInlet_mp { get; set; } // ARS status: O2 inlet valid
    public byte LL_stByteS0Inlet_mp { get; set; }      // ARS status byte 0: inlet
    public uint CA_stHeatSigUsScrFb_mp { get; set; }   // Heating signal upstream of SCR, feedback
    public byte LL_StatusHeaterModeInlet_mp { get; set; } // Heater mode upstream of SCR

    public float GVfld_concNoxDsScr_mp { get; set; }   // NOx concentration downstream of SCR [ppm]
    public uint CA_stByteS2NoxVldOutlet_mp { get; set; } // Outlet variant of the same ARS status bytes
    /// <summary>
    /// These match the inlet group above in type, one for one.
    /// </summary>
    public short LL_O2DsScrRaw_mp { get; set; }
    public uint CA_stByteS3O2VldOutlet_mp { get; set; }
    public byte LL_stByteS0Outlet_mp { get; set; }
    public uint CA_stHeatSigDsScrFb_mp { get; set; }
    public byte LL_StatusHeaterModeOutlet_mp { get; set; }

    /// <summary>
    /// A byte, so it holds whole values 0..255 only.
    /// </summary>
    public byte GVfld_rNo2UsScr_mp { get; set; }       // NO2/NOx ratio upstream of SCR

    public byte GVfld_stCoCtlVlvCool_mp { get; set; }  // Control valve cooling state

    public bool exec_ignition_sw_on { get; set; }      // Ignition switched on

    public bool GVfld_stAftRunTrig_mp { get; set; }    // After-run triggered
    public bool GVfld_stRedInj_mp { get; set; }        // Reductant injection active
    public bool RDthm_stDefstHeater1_mp { get; set; }  // Defrost heater 1 on
    public bool RDthm_stDefstHeater2_mp { get; set; }  // Defrost heater 2 on
    public bool RDthm_stRedLinHeat1_mp { get; set; }   // Line heater 1 on
    public bool RDthm_stRedLinHeat2_mp { get; set; }   // Line heater 2 on
    public bool RDthm_stCoCtlVlvHeat_mp { get; set; }  // Control valve heating on

    /// <summary>ECU identification (ISO-14229 0xF1xx on ACU).</summary>
    public string? ArticleNumber { get; set; }
    /// <summary>
    /// The identification strings stay null until set. A snapshot can carry sensor values while
    /// these are still null.
    /// </summary>
    public string? ProgrammingDate { get; set; }
    public string? SerialNumber { get; set; }
    public string? HardwareVersion { get; set; }
    public string? SoftwareBuild { get; set; }
    public string? ApplicationSoftwareVersion { get; set; }
    public string? CalibrationIdentification { get; set; }
    public string? CalibrationDate { get; set; }
    public string? ProjectIdentification { get; set; }
    /// <summary>VehicleManufacturerSparePartNumber = project variant.</summary>
    public string? ProjectVariant { get; set; }
    /// <summary>
    /// Defaults to 0 until set.
    /// </summary>
    public byte VariantId { get; set; }
    public string? VariantString { get; set; }

    /// <summary>When this snapshot was taken. Stamped to UtcNow at construction.</summary>
    public DateTimeOffset RetrievedAt { get; set; } = DateTimeOffset.UtcNow;

    /// <summary>
    /// Shallow memberwise copy — the new instance is independent (Acu has only value-type/string members),
    /// including the same <see cref="RetrievedAt"/> as the original.
    /// </summary>
    public Acu Clone() => (Acu)MemberwiseClone();
}
