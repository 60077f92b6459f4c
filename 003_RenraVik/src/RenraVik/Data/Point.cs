/*
 * Plain record of a service point: id, name and a prefix string.
 */
namespace RenraVik.Data
{
    public class Point
    {
        public int id { get; set; }
        public string name { get; set; }
        public string prefix { get; set; }
    }
}
