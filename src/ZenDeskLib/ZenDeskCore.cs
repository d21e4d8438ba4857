using SimpleJSON;

namespace ZenDeskLib
{
    public static class ZenDeskCore
    {
        public const string SearchUserByEmail = "/users/search.json?query={0}";
    }

    public class ZDUser
    {
        public string name;

        // json: one user object of the help desk API.
        public ZDUser(string json)
        {
            JSONNode data = JSON.Parse(json);
            name = data["name"];
        }
    }
}
