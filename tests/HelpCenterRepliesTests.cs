/*
 * Tests how ZDHelpCenter reads the help desk's categories, sections and articles replies into
 * lists, including the snake_case keys category_id and section_id. It also checks that ZDUser
 * reads a user from the JSON text of one object.
 */
using System.Linq;
using SimpleJSON;
using Xunit;
using ZenDeskLib;

// The help desk replies as ZenDeskManager reads them.
public class HelpCenterRepliesTests
{
    [Fact]
    public void CategoriesSectionsArticlesAndUserAreRead()
    {
        // The reply's "count" key is not needed for the list; two categories are read in order.
        var cats = ZDHelpCenter.GetCategories("{\"categories\":[{\"id\":1,\"name\":\"Ordering\"},{\"id\":2,\"name\":\"Shipping\"}],\"count\":2}");
        Assert.Equal(new[] { "1 Ordering", "2 Shipping" }, cats.Select(c => c.id + " " + c.name));

        var secs = ZDHelpCenter.GetSections("{\"sections\":[{\"id\":11,\"category_id\":2,\"name\":\"Costs\"}],\"count\":1}");
        Section s = Assert.Single(secs);
        Assert.Equal((11, 2, "Costs"), (s.id, s.categoryId, s.name));

        var arts = ZDHelpCenter.GetArticles("{\"articles\":[{\"id\":111,\"section_id\":11,\"title\":\"Price\",\"body\":\"<p>Free</p>\"}]}");
        Article a = Assert.Single(arts);
        Assert.Equal((11, "Price", "<p>Free</p>"), (a.sectionId, a.title, a.body));

        JSONNode found = JSON.Parse("{\"results\":[{\"id\":5,\"name\":\"Ann\",\"email\":\"ann@example.com\"}],\"count\":1}");
        // ZDUser takes a single user object's text, so the first search result is picked out and
        // turned back into JSON.
        var user = new ZDUser(found["results"][0].ToString());
        Assert.Equal("Ann", user.name);
    }
}
