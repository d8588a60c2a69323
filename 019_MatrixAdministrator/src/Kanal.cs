/*
 * Value type that bundles an active flag with two strings for one channel.
 */
namespace MatrixAdministrator
{
    public struct Kanal {
        public bool activ;
        public string klemmen;
        public string signal;
    }
}
