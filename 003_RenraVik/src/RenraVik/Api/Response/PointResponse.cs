/*
 * Deserialization shape for a service point. toPoint keeps only id, name and prefix, so Title,
 * address, cash, phone, color, type and enabled are not copied into Data.Point; RepairResponse
 * calls it for both acceptPoint and currentPoint.
 */
namespace RenraVik.Api.Response
{
    public class PointResponse
    {
        public string Title { get; set; }
        public int id { get; set; }
        public string prefix { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public int type { get; set; }
        public int enabled { get; set; }
        public string cash { get; set; }
        public string phone { get; set; }
        public string color { get; set; }
        public Data.Point toPoint()
        {
            Data.Point point = new Data.Point();
            point.id = id;
            point.name = name;
            point.prefix = prefix;
            return point;
        }
    }
}
