/*
 * Converts a storage record to Storage, copying id and name and treating any non-zero enabled
 * value as true; pointId is not carried over.
 */
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class StorageResponse
    {
        public int id { get; set; }
        public string name { get; set; }
        public int? pointId { get; set; }
        public int enabled { get; set; }

        public Storage toStorage()
        {
            Storage storage = new Storage();
            storage.id = id;
            storage.name = name;
            storage.enabled = enabled != 0;
            return storage;
        }
    }
}
