/*
 * The Shtrih counterpart of KKMAtol: getInstance creates the wrapper and its driver once, and
 * callers then share that driver and its OFDInfo field.
 */
using driverKKM;

namespace RenraVik
{
    public class KKMShtrih
    {
        private static KKMShtrih instance;

        public SHTRIH driver;
        public ShtrihOFDInfo OFDInfo;

        private KKMShtrih()
        {
            driver = new SHTRIH();
        }

        public static KKMShtrih getInstance()
        {
            if (instance == null)
                instance = new KKMShtrih();
            return instance;
        }
    }
}
