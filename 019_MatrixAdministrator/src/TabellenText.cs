/*
 * Set of public text fields with placeholder defaults, plus a uint sprache starting at 0; every
 * field can be overwritten freely.
 */
namespace MatrixAdministrator {
    public class TabellenText {
        public string klemmen;
		public string eingang;
		public string ausgang;
		public string pt100;
		public string bus;
		public string typ;
		public string FabNr;
		public uint sprache;
		public TabellenText() {
            klemmen = "xx-xx-xx";
            eingang = "input";
            ausgang = "output";
            pt100 = "sensor";
            bus = "bus";
            typ = "typ";
            FabNr = "xxxxxxx";
			sprache = 0;
        }
	}
}
