// Stand-in for the interface MBusRacDCOM of the outside M-Bus ActiveX component MBusRacLib (members its callers use).
namespace MBusRacLib
{
    /// <summary>
    /// Declares the M-Bus master's port and timing settings, send calls, answer getters and hex
    /// conversions, which MBusRacDCOMClass implements.
    /// </summary>
    public interface MBusRacDCOM
    {
        int COMTimeout { get; set; }
        int COMTimeoutOffset { get; set; }
        int COMTimeoutByte { get; set; }
        int COMDeadtime { get; set; }
        int COMRetries { get; set; }
        int OPTFCBSNDUDOption { get; set; }
        int OPTFCBFCVoffat255 { get; set; }

        void APPInitCom(int port, int baud);
        void COMSetDTR();
        void COMSetRTS();
        void COMClose();
        int APPIsComOpen { get; }

        void APPREQUD2(int address);
        void APPSNDUDHex(int address, string hex);
        void APPSNDNKE(int address);
        void APPInterpretTelegramHex(string hex);

        int APPReceiveTest { get; }
        int APPReceiveError { get; }
        string APPRetrieveRawDataHex { get; }
        string APPRetrieveCookedDataHex { get; }
        string APPRetrieveCookedDataDec { get; }
        string ML2Data { get; }

        int APPAField { get; }
        int APPGenerationNo { get; }
        int APPMedium { get; }
        int APPManufacturerID { get; }
        string APPManufacturerIDAsc { get; }
        int APPDeviceID { get; }

        string get_APPLongToHexAsc(int value);
        string get_APPDateToHexAsc(string date);
        string get_APPFloatToHexAsc(string value);
    }
}
