/*
 * Holds one lazily created, process-wide object for session data: an auth token, a service, and
 * lists of repairs and sells that other code sets and reads through Instance.
 */
using System.Collections.Generic;

namespace RenraVik.Data
{
    public class SingletonData
    {
        private static SingletonData instance;

        private SingletonData()
        {

        }

        public static SingletonData Instance
        {
            get
            {
                if (instance == null)
                    instance = new SingletonData();
                return instance;
            }
        }

        public string AuthToken { get; set; }
        public Service Service { get; set; }
        public List<Repair> repairs { get; set; }
        public List<Sell.Sell> sells { get; set; }
    }
}
