/*
 * Plain storage record: name, enabled flag and the point it belongs to.
 */
namespace RenraVik.Data
{
    public class Storage
    {
        public int id { get; set; }
        public string name { get; set; }
        public Point point { get; set; }
        public bool enabled { get; set; }
    }
}
