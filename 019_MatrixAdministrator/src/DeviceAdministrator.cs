/*
 * Static bridge to a native connection library. Each entry point reports failure through a ref
 * error code, and getLastErrorMessage fetches the text for the most recent failure.
 * MacroAdministrator sets the code to 0 before each LLWrite and treats any nonzero result as an
 * error.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

namespace MatrixAdministrator
{
    static class DeviceAdministrator            //'Public Module' from vb
    {
        [DllImport("DeviceConnection.dll", CharSet = CharSet.Ansi)]
        public static extern void initConnection(ref int intErrorCode, int intConnectionCategory, int intConnectionType,
            string chrDeviceName, int intBaudRate, int intPrimaryAddress, int intSecondaryAddress); //void

        [DllImport("DeviceConnection.dll", CharSet = CharSet.Ansi)]
        public static extern void closeConnection(ref int intErrorCode); //void

        /// <summary>
        /// lpcAnswer is allocated by the caller and passed to the native side as a pointer to that
        /// array, which the native call fills.
        /// </summary>
        [DllImport("DeviceConnection.dll", CharSet = CharSet.Ansi)]
        public static extern void LLRead(ref int intErrorCode, [MarshalAs(UnmanagedType.LPArray)] byte[] lpcAnswer, int intMatrix, int intChannel, int intColumn, int intRow); //void

        [DllImport("DeviceConnection.dll", CharSet = CharSet.Ansi)]
        public static extern void LLWrite(ref int intErrorCode, int intChannel, int intColumn, int intRow,
            string chrData, int intDataLength);//void

        [DllImport("DeviceConnection.dll", CharSet = CharSet.Ansi)]
        public static extern void LLFunction(ref int intErrorCode, [MarshalAs(UnmanagedType.LPArray)] byte[] lpcAswer,
            byte bytCommand, [MarshalAs(UnmanagedType.LPArray)] byte[] chrData, int intDataLength); //void

        [DllImport("DeviceConnection.dll", CharSet = CharSet.Ansi)]
        private static extern void getLastErrorMessage([MarshalAs(UnmanagedType.LPArray)] byte[] lpcErrorMessage);

        /// <summary>
        /// Supplies a 256-byte buffer to the native call and decodes all 256 bytes into a managed
        /// string.
        /// </summary>
        public static string getLastErrorMessage()
        {
            byte[] errorByteArray = new byte[256];
            getLastErrorMessage(errorByteArray);
            //the last byte is a '\0'
            return UTF8Encoding.Default.GetString(errorByteArray);
        }
    }
}
