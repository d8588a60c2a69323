/*
 * Mutable holder that pairs a module number with a ClambNumber string and a free-text description,
 * with no checks; both strings stay null until assigned.
 */
namespace MatrixAdministrator
{
    public class ConnectionDiagramModule
    {
        private int _intModulNumber;
        public int ModulNumber
        {
            get { return _intModulNumber; }
            set { _intModulNumber = value; }
        }

        private string _strClambNumber;
        public string ClambNumber
        {
            get { return _strClambNumber; }
            set { _strClambNumber = value; }
        }

        private string _strDescription;
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }
    }
}
