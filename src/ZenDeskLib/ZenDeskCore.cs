using SimpleJSON;

namespace ZenDeskLib
{
    public static class ZenDeskCore
    {
        public const string SearchUserByEmail = "/users/search.json?query={0}";
    }

    public class ZDUser
    {
        public int id;
        public string name;
        public string email;

        // json: one user object of the help desk API.
        public ZDUser(string json)
        {
            JSONNode data = JSON.Parse(json);
            id = data["id"].AsInt;
            name = data["name"];
            email = data["email"];
        }
    }
}
