/*
 * Holds the login reply. loadSingletone stores access_token and the converted service in the
 * shared SingletonData and returns true, throwing instead when service is null; user is not read.
 */
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    class AuthResponse
    {
        public string access_token { get; set; }
        public UserResponse user { get; set; }
        public ServiceResponse service { get; set; }

        public bool loadSingletone()
        {
            SingletonData obj = SingletonData.Instance;
            obj.AuthToken = access_token;
            obj.Service = service.toService();
            return true;
        }
    }
}
