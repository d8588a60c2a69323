/*
 * A module has a type and an array of channels; Init allocates n default channels and resets the
 * type to NotAvailable.
 */
namespace MatrixAdministrator{
    public enum ModulTyp { NotAvailable, Input, Output, Pt100, Bus };

	public struct Modul{
		public ModulTyp typ;
		public Kanal[] kanal;
		public Modul( ushort n ) {
			typ   = ModulTyp.NotAvailable;
			kanal = null;
			Init( n );
		}
		public void Init( ushort n ) {
			typ   = ModulTyp.NotAvailable;
			kanal = new Kanal[ n ];
		}
	}
}
