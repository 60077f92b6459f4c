/*
 * Plain staff record; Service and Point here hold numeric ids, not the Service and Point objects.
 */
namespace RenraVik.Data
{
    public class User
    {
        public int id { get; set; }
        public int Service { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string middleName { get; set; }
        public int Point { get; set; }
        public string rights { get; set; }
        public string post { get; set; }
        public string phone { get; set; }
    }
}
