/*
 * Defines the callbacks a plug-in uses to report an error with itself as sender, or a meter change
 * given as old and new addresses, manufacturer code and version.
 */
namespace PluginInterface
{
    public interface IPluginHost
    {
        void Error(int intErrorCode, string strErrorMessage, IPlugin Plugin);
        void MeterChanged(int intOldPrimaryAddress, int intOldSecondaryAddress, string strOldManufacturerCode,
                          string strOldVersion, int intNewPrimaryAddress, int intNewSecondaryAddress,
                          string strNewManufacturerCode, string strNewVersion);
    }
}
