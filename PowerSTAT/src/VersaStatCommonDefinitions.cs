/*
 * Shared enums and constants for the instrument code: file-folder kinds, flash data kinds, device
 * kinds, cycle-tracking states, AC calibration kinds, command IDs, data point and flash sizes,
 * capability bit flags and firmware versions. Every enum member carries a DescriptionAttribute
 * whose text can be read through reflection. The class is static and partial, so it holds no
 * state, and other partial declarations may add members to it.
 */
using System;
using System.ComponentModel;

public static partial class VersaStatCommonDefinitions
{
    #region Enums

    /// <summary>
    /// Folder Type to write the file into on the embedded Linux of 9750 device
    /// </summary>
    public enum DownloadFileFolderType
    {
        /// <summary>
        /// Invalid is -1, so the default value 0 of an unset field is Absolute, not Invalid; to
        /// detect an unset folder, Invalid has to be assigned explicitly.
        /// </summary>
        [Description("Download File Folder Type - Invalid")]    
        Invalid                                     = -1,

        /// <summary>
        /// With Absolute, the file name itself must carry the full path, while the other members
        /// each name a fixed folder.
        /// </summary>
        [Description("Download File Folder Type - Absolute - the filename provides the full path, /home/root/... is the same as RootFolderType")]
        Absolute                                    = 0,

        [Description("Download File Folder Type - Updates - updates/ folder")]
        Updates                                     = 1,

        [Description("Download File Folder Type - Config - config/ folder")]
        Config                                      = 2,

        [Description("Download File Folder Type - Root - / folder")]
        Root                                        = 3,
    };

    /// <summary>
    /// Flash Data Type of 9750 Device (each flash frame is 32-byte in length)
    /// </summary>
    public enum _9750_FlashDataType
    {
        /// <summary>
        /// Here Invalid is 0, so a default or zeroed value reads as Invalid, and the real kinds run
        /// from 1 to 6.
        /// </summary>
        [Description("9750 Flash Data Type - Invalid")]
        e9750FlashDataType_Invalid              = 0,

        /// <summary>
        /// Members come in E1/E2 pairs: 1-2 and 3-4 are AC calibration for PStat and GStat, and 5-6
        /// are DC gain calibration.
        /// </summary>
        [Description("9750 Flash Data Type - AC Calibration for E1 for PStat")]
        e9750FlashDataType_PSTAT_ACCalE1        = 1,
        
        [Description("9750 Flash Data Type - AC Calibration for E2 for PStat")]
        e9750FlashDataType_PSTAT_ACCalE2        = 2,
        
        [Description("9750 Flash Data Type - AC Calibration for E1 for GStat")]
        e9750FlashDataType_GSTAT_ACCalE1        = 3,

        [Description("9750 Flash Data Type - AC Calibration for E2 for GStat")]
        e9750FlashDataType_GSTAT_ACCalE2        = 4,

        [Description("9750 Flash Data Type - DC Gain Calibration for E1")]
        e9750FlashDataType_DCGainCalE1          = 5,

        [Description("9750 Flash Data Type - DC Gain Calibration for E2")]
        e9750FlashDataType_DCGainCalE2          = 6,
    };


    /// <summary>
    /// VersaSTAT & Potentiostat/Galvanostat/OEM Products
    /// VersaSTAT family supports plenty of methods to use the instrument
    /// Following DeviceType enum defines the device type associated with the method being used to interface with the device
    /// </summary>
    public enum DEVICETYPE
    {
        /// <summary>
        /// The default value 0 is VERSASTAT, so an unset device type reads as this family rather
        /// than UNKNOWN.
        /// </summary>
        [Description("Any device from VersaSTAT Family")]
        VERSASTAT                               = 0,

        [Description("FanController which drives the fan speed based on Temperature")]
        FANCONTROLLER                           = 1,

        /// <summary>
        /// UNKNOWN sits at 9999, well apart from 0 and 1, so it cannot collide with the sequential
        /// members.
        /// </summary>
        [Description("Device with unknown VID & PID Combination")]
        UNKNOWN                                 = 9999,
    }

    /// <summary>
    /// Defines the Different State while traking the cycle.
    /// </summary>
    public enum CYCLETRACKINGSTATE
    {
        /// <summary>
        /// Values follow a cycle in order: charge begin, in progress and end (0 to 2), then
        /// discharge begin, in progress and end (3 to 5). A value below 3 is therefore a charge
        /// state.
        /// </summary>
        [Description("Begining of a charge phase in a cycle")]
        CHARGEPHASEBEGIN						= 0,

        [Description("Charge phase in a cycle is in progress")]
        CHARGEPHASEINPROGRESS                   = 1,

        [Description("End of a charge phase in a cycle")]
        CHARGEPHASEEND							= 2,

        [Description("Begining of a discharge phase in a cycle")]
        DISCHARGEPHASEBEGIN						= 3,

        [Description("Disharge phase in a cycle is in progress")]
        DISCHARGEPHASEINPROGRESS                = 4,

        [Description("End of a discharge phase in a cycle")]
        DISCHARGEPHASEEND						= 5,

        /// <summary>
        /// INVALIDCYCLE (6) lies outside both phases and marks a cycle that lacks either its charge
        /// phase or its discharge phase.
        /// </summary>
        [Description("Not a proper cycle. A proper cycle will have ChargePhase & DischargePhase")]
        INVALIDCYCLE                            = 6,
    }

    /// <summary>
    /// The different types of AC Calibration available in VersaSTAT Instruments
    /// </summary>
    public enum ACCalType
    {
        /// <summary>
        /// Invalid is -1, so the default 0 is V3V4Rev3Base. Values are grouped by tens: 0 to 2 for
        /// board revisions, 10 and 11 for two model families, 20 for the technique-based type and
        /// 30 for no calibration.
        /// </summary>
        [Description("AC Calibration Type - Invalid")]
        Invalid                     = -1,

        /// <summary>
        /// Each Description lists the boards of its type and, where one applies, the name of the
        /// calibration routine.
        /// </summary>
        [Description("AC Calibration Type - Original V3, V3F, V4 Rev 3 Board - CalibrateR3()")]
        V3V4Rev3Base                = 0,

        [Description("AC Calibration Type - V3, V3F, V4 Rev 4 Board with 2 Amp - Calibrate2A()")]
        V3V4Rev4Base2A              = 1,

        [Description("AC Calibration Type - V3, V3F, V4 Rev 4 Board - Calibrate()")]
        V3V4Rev4Base                = 2,

        [Description("AC Calibration Type - BRILAVEL4000, BRILAVEL4000Plus, BRILAVEL4000A - Calibrate4000HF()")]
        BRILAVEL4000Base             = 10,

        [Description("AC Calibration Type - PMC-1000, PMC-500, PMC-500/LO, PMC-500/HI, P3KADXCH1 - CalibratePMC1000()")]
        PMC1000Base                 = 11,

        [Description("AC Calibration Type - PMC-2000, PMC-2000A, BRILAVEL3000, BRILAVEL3000A, P3KADXCH2 - ACCalibrationTechniqueType2()")]
        TechniqueType2              = 20,

        /// <summary>
        /// NoCalibration marks a type that needs no AC calibration, kept distinct from Invalid.
        /// </summary>
        [Description("AC Calibration Type - No Calibration Required")]
        NoCalibration               = 30,
    }

    /// <summary>
    /// All encompassing Macro Commands ID definition (basically all commands available in VersaSTAT & all released Potentiostats, OEMs)
    /// </summary>
    public enum ACTIONID
    {
        /// <summary>
        /// Every Description here repeats its member name, so reading the DescriptionAttribute and
        /// calling ToString() give the same text; keep the two equal when adding a member.
        /// </summary>
        [Description("AUTOCR")]
        AUTOCR		                            =0,

        [Description("AUXINTERFACE")]
        AUXINTERFACE	                        =1,

        [Description("CCCV")]
        CCCV		                            =2,

        [Description("CHRONOAMP")]
        CHRONOAMP		                        =3,

        [Description("CHRONOCOULOMETRY")]
        CHRONOCOULOMETRY                        =4,

        [Description("CHRONOPOT")]
        CHRONOPOT		                        =5,

        [Description("COMMON")]
        COMMON  		                        =6,

        [Description("CONDITION")]
        CONDITION		                        =7,

        [Description("CONSTANTCURRENT")]
        CONSTANTCURRENT		                    =8,

        [Description("CONSTANTPOTENTIAL")]
        CONSTANTPOTENTIAL		                =9,

        [Description("CONSTANTPOWER")]
        CONSTANTPOWER		                    =10,

        [Description("CONSTANTRESISTANCE")]
        CONSTANTRESISTANCE		                =11,

        [Description("CORROSIONOPENCIRCUIT")]
        CORROSIONOPENCIRCUIT	                =12,

        [Description("CYCLICPOLARIZATION")]
        CYCLICPOLARIZATION	                    =13,

        [Description("CYCLICVOLTAMMETRY")]
        CYCLICVOLTAMMETRY	                    =14,

        [Description("DAC")]
        DAC		                                =15,

        [Description("DEPOSITION")]
        DEPOSITION		                        =16,

        [Description("DIFFPULSEVOLTAMMETRY")]
        DIFFPULSEVOLTAMMETRY	                =17,

        [Description("DISPLAYMESSAGE")]
        DISPLAYMESSAGE		                    =18,

        [Description("ECN")]
        ECN		                                =19,

        [Description("EISGALVANOSTATIC")]
        EISGALVANOSTATIC	                    =20,

        [Description("EISPOTENTIOSTATIC")]
        EISPOTENTIOSTATIC                       =21,

        [Description("EMAIL")]
        EMAIL		                            =22,

        [Description("ENERGYOPENCIRCUIT")]
        ENERGYOPENCIRCUIT		                =23,

        [Description("EQUILIBRATION")]
        EQUILIBRATION		                    =24,

        [Description("FASTGALPULSES")]
        FASTGALPULSES		                    =25,

        [Description("FASTPOTPULSES")]
        FASTPOTPULSES		                    =26,

        [Description("GALVANICCONTROLLINEARPOLARIZATION")]
        GALVANICCONTROLLINEARPOLARIZATION       =27,

        [Description("GALVANICCORROSION")]
        GALVANICCORROSION		                =28,

        [Description("GALVANODYNAMIC")]
        GALVANODYNAMIC		                    =29,

        [Description("GALVANOSTATIC")]
        GALVANOSTATIC		                    =30,

        [Description("IRDETERMINATION")]
        IRDETERMINATION		                    =31,

        [Description("LINEARPOLARIZATION")]
        LINEARPOLARIZATION		                =32,

        [Description("LINEARSCANVOLTAMMETRY")]
        LINEARSCANVOLTAMMETRY	                =33,

        [Description("LOOP")]
        LOOP		                            =34,

        [Description("MEASUREOC")]
        MEASUREOC		                        =35,

        [Description("MESSAGEPROMPT")]
        MESSAGEPROMPT		                    =36,

        [Description("MOTTSCHOTTKY")]
        MOTTSCHOTTKY		                    =37,

        [Description("MULTICYCLICVOLTAMMETRY")]
        MULTICYCLICVOLTAMMETRY	                =38,

        [Description("MULTIVERTEXSCAN")]
        MULTIVERTEXSCAN		                    =39,

        [Description("NORMALPULSEVOLTAMMETRY")]
        NORMALPULSEVOLTAMMETRY	                =40,

        [Description("OPENCIRCUIT")]
        OPENCIRCUIT		                        =41,

        [Description("POTENTIODYNAMIC")]
        POTENTIODYNAMIC		                    =42,

        [Description("POTENTIOSTATIC")]
        POTENTIOSTATIC		                    =43,

        [Description("PURGE")]
        PURGE		                            =44,

        [Description("RECURRENTGALPULSES")]
        RECURRENTGALPULSES		                =45,

        [Description("RECURRENTPOTPULSES")]
        RECURRENTPOTPULSES		                =46,

        [Description("REVERSEPULSEVOLTAMMETRY")]
        REVERSEPULSEVOLTAMMETRY	                =47,

        [Description("RUNAPP")]
        RUNAPP		                            =48,

        [Description("SPLITLINEARPOLARIZATION")]
        SPLITLINEARPOLARIZATION	                =49,

        [Description("SQUAREWAVEVOLTAMMETRY")]
        SQUAREWAVEVOLTAMMETRY	                =50,

        [Description("STAIRCASECYCLICVOLTAMMETRY")]
        STAIRCASECYCLICVOLTAMMETRY	            =51,

        [Description("STAIRCASELINEARSCANVOLTAMMETRY")]
        STAIRCASELINEARSCANVOLTAMMETRY	        =52,

        [Description("STAIRCASEMULTICYCLICVOLTAMMETRY")]
        STAIRCASEMULTICYCLICVOLTAMMETRY	        =53,

        [Description("TAFEL")]
        TAFEL		                            =54,

        [Description("TIMEDELAY")]
        TIMEDELAY		                        =55,

        [Description("UNCOMPRESISTANCE")]
        UNCOMPRESISTANCE		                =56,

        [Description("ZRA")]
        ZRA		                                =57,

        /// <summary>
        /// RRDE at 58 is the last valid command, so the IDs run from 0 to 58 without gaps.
        /// </summary>
        [Description("RRDE")]
        RRDE		                            =58,

        /// <summary>
        /// INVALID is 0xFF (255), above the 0 to 58 range and still within one byte.
        /// </summary>
        [Description("INVALID")]
        INVALID                                 =0xFF,
    }
    #endregion
  
    #region Constants
    /// <summary>
    /// Includes the leading dot, in the same form Path.GetExtension returns, so the two can be
    /// compared directly.
    /// </summary>
    public const string BinaryDataFileExtension                 = ".psbd";

    #region Common & Send All Data & 9750
    
    /// <summary>
    /// 0xFFFF is 65535, one less than 64 KiB.
    /// </summary>
    public const uint _9750_UsbDataOutBufferSize                = 0xFFFF;   // Represents Output Communication Buffer Count in Either Embedded Linux or VersaSTAT_WinUSB.exe

    #region 9750 Datapoint & Flash Data Sizes
    public const uint _9750_DCData_DataPointSize                = 48;           // Represents DataPoint Size of DCDataPoint structure
    public const uint _9750_ACData_DataPointSize                = 92;           // Represents DataPoint Size of ACDataPoint structure
    /// <summary>
    /// If either structure changes size, this must still equal the larger of the two, which today
    /// is 92.
    /// </summary>
    public const uint _9750_Max_DataPointSize                   = 92;           // Max of DCDataPoint & ACDataPoint structure sizes

    /// <summary>
    /// 131072 bytes is 128 × 1024; with 32-byte frames, one sector holds 4096 frames.
    /// </summary>
    public const uint _9750_FlashSectorSize                     = 131072;       // 128 KB
    /// <summary>
    /// The header takes exactly one 32-byte flash frame.
    /// </summary>
    public const uint _9750_FlashDataTypeHeaderSize             = 32;           // Each datatype (AC, DC Calibration Data) will be allocated 32-byte header to store information content & format version of actual calibration data in a flash sector

    #endregion
    #endregion

    #region Boosters
    /// <summary>
    /// Fixed absolute Windows path written with escaped backslashes; it does not depend on the user
    /// or the install folder.
    /// </summary>
    public const string BoostersConfigurationFile               = "C:\\My Data\\VersaStudio\\Settings\\Boosters.ini";
    #endregion

    #region Capabilities
    /// <summary>
    /// Each capability flag occupies one bit, bits 0 to 29 of a uint, so flags combine with | and
    /// are tested with &amp;. For example, 0x00000050 is CAPABILITIES_FRA | CAPABILITIES_2AMP, and
    /// (caps &amp; CAPABILITIES_FRA) != 0 checks for FRA. Bits 30 and 31 have no flag here.
    /// </summary>
    public const uint CAPABILITIES_MODEL_100                    = 0x00000001;
    public const uint CAPABILITIES_MODEL_200                    = 0x00000002;
    public const uint CAPABILITIES_MODEL_300                    = 0x00000004;
    public const uint CAPABILITIES_MODEL_400                    = 0x00000008;
    public const uint CAPABILITIES_FRA                          = 0x00000010;
    public const uint CAPABILITIES_LOW_CURRENT                  = 0x00000020;
    public const uint CAPABILITIES_2AMP                         = 0x00000040;
    public const uint CAPABILITIES_AAI                          = 0x00000080;
    public const uint CAPABILITIES_BOOSTER                      = 0x00000100;
    public const uint CAPABILITIES_FLOAT                        = 0x00000200;
    public const uint CAPABILITIES_V4                           = 0x00000400;
    public const uint CAPABILITIES_P4K                          = 0x00000800;
    public const uint CAPABILITIES_MODEL_450                    = 0x00001000;
    public const uint CAPABILITIES_MODEL_500                    = 0x00002000;
    public const uint CAPABILITIES_DAI                          = 0x00004000;
    public const uint CAPABILITIES_PMC1000                      = 0x00008000;   // for 3K-DX & FRA32M
    public const uint CAPABILITIES_PMC2000                      = 0x00010000;
    public const uint CAPABILITIES_PMC500                       = 0x00020000;
    public const uint CAPABILITIES_PMC500LO                     = 0x00040000;
    public const uint CAPABILITIES_PMC500HI                     = 0x00080000;
    public const uint CAPABILITIES_P4KPLUS                      = 0x00100000;
    public const uint CAPABILITIES_P3K                          = 0x00200000;
    public const uint CAPABILITIES_PMC2000A                     = 0x00400000;
    public const uint CAPABILITIES_P4KA                         = 0x00800000;
    public const uint CAPABILITIES_P3KA                         = 0x01000000;
    public const uint CAPABILITIES_P3KA_DX_CH1                  = 0x02000000;   // 2 Channel
    public const uint CAPABILITIES_P3KA_DX_CH2                  = 0x04000000;   // 2 Channel
    public const uint CAPABILITIES_PMC200                       = 0x08000000;	// PMC-200
    public const uint CAPABILITIES_PMCSOMDB3                    = 0x10000000;	// PMC-SOM-DB3
    public const uint CAPABILITIES_SI6200                       = 0x20000000;	// SI-6200
    #endregion

    #region Versions
    /// <summary>
    /// Each device has a pair of values: a major.minor number held as one double, such as 2.63, and
    /// a separate build number. Being const, these values are copied into every assembly that uses
    /// them, so such an assembly must be rebuilt to see a change.
    /// </summary>
    public const double FirmwareMajorMinorVersionIncluded_9750              = 2.63;
    public const double FirmwareBuildVersionIncluded_9750                   = 1.0;

    public const double FirmwareMajorMinorVersionIncluded_PMC200            = 2.62;
    public const double FirmwareBuildVersionIncluded_PMC200                 = 2.0;

    public const double FirmwareMajorMinorVersionIncluded_PMCSOMDB3         = 2.63;
    public const double FirmwareBuildVersionIncluded_PMCSOMDB3              = 2.0;
    #endregion
    #endregion
}
