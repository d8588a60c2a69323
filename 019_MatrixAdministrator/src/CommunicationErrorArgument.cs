/*
 * Carries the details of one failed device communication as event data: the place (matrix,
 * channel, row, column), the payload sent, and an error number with its text. All values are set
 * at construction and can only be read afterwards.
 */
using System;

namespace MatrixAdministrator
{
    public class CommunicationErrorArgument : EventArgs
    {
        /// <summary>
        /// This form fills every position and the error number with -1, so a record that was never
        /// filled in can be recognised.
        /// </summary>
        public CommunicationErrorArgument()
        {
            _intMatrix = -1;
            _intChannel = -1;
            _intRow = -1;
            _intColumn = -1;
            _strMBusData = "";
            _intErrorNumber = -1;
            _strErrorDescription = "";
        }

        /// <summary>
        /// MacroAdministrator passes matrix 0 for failed writes, and -1 positions with error number
        /// 4000 for exceptions.
        /// </summary>
        public CommunicationErrorArgument( int intMatrix, int intChannel, int intRow, int intColumn,
            string strMBusData, int ErrorNumber, string ErrorDescription)
        {
            _intMatrix = intMatrix;
            _intChannel = intChannel;
            _intRow = intRow;
            _intColumn = intColumn;
            _strMBusData = strMBusData;
            _intErrorNumber = ErrorNumber;
            _strErrorDescription = ErrorDescription;
        }

        private int _intMatrix;
        public int Matrix
        {
            get{ return _intMatrix; }
        }

        private int _intChannel;
        public int Channel
        {
            get { return _intChannel; }
        }

        private int _intRow;
        public int Row
        {
            get { return _intRow; }
        }

        private int _intColumn;
        public int Column
        {
            get { return _intColumn; }
        }

        private string _strMBusData;
        public string MBusData
        {
            get { return _strMBusData; }
        }

        private int _intErrorNumber;
        public int ErrorNumber
        {
            get { return _intErrorNumber; }
        }

        private string _strErrorDescription;
        public string ErrorDescription
        {
            get { return _strErrorDescription; }
        }
    }
}
