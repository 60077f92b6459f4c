/*
 * Keeps one lazily created Atol driver wrapper, so every getInstance caller shares the same driver
 * and the OFDInfo field that callers fill in.
 */
using driverKKM;

namespace RenraVik
{
    public class KKMAtol
    {
        private static KKMAtol instance;

        public ATOL driver;
        public AtolOFDInfo OFDInfo;

        private KKMAtol()
        {
            driver = new ATOL();
        }

        public static KKMAtol getInstance()
        {
            if (instance == null)
                instance = new KKMAtol();
            return instance;
        }
    }
}
