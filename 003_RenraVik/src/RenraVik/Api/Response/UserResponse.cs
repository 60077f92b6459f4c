/*
 * Receives a user record from the API and maps it into Data.User.
 */
namespace RenraVik.Api.Response
{
    class UserResponse
    {
        public int id {get; set;}
        public int serviceid {get; set;}
        public string firstName {get; set;}
        public string lastName {get; set;}
        public string middleName {get; set;}
        public int pointid {get; set;}
        public string rights {get; set;}
        public string post {get; set;}
        public string phone {get; set;}

        /// <summary>
        /// Copies id, names, rights, post and phone; serviceid and pointid are read from the
        /// response but not passed on to the user.
        /// </summary>
        public Data.User toUser()
        {
            Data.User user = new Data.User();

            user.id = id;
            user.firstName = firstName;
            user.lastName = lastName;
            user.middleName = middleName;
            user.rights = rights;
            user.post = post;
            user.phone = phone;

            return user;
        }
    }
}
