/*
 * Logs in, then records the type of each ZenDeskRecieved and ZenDeskError event that ZDApi on
 * UI/HelpCenter raises. The first test connects with bad admin credentials until the attempts
 * stop. It then sets good credentials, loads the categories again, and walks from categories to
 * sections to an article. NavigateBack then climbs those levels back to the Welcome screen. The
 * second test fills the FAQ and opens and closes one entry.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenDeskLib;

// The help center and the FAQ.
public class HelpJobTests : JobTest
{
    /// <summary>
    /// Filled by the two handlers, in the order the events arrive.
    /// </summary>
    readonly List<ZenDeskType> replies = new List<ZenDeskType>(), errors = new List<ZenDeskType>();

    public HelpJobTests()
    {
        Run(LogIn);
        ZDApi api = Get<ZDApi>("UI/HelpCenter");
        api.ZenDeskRecieved += (s, e) => replies.Add(e.type);
        api.ZenDeskError += (s, e) => errors.Add(e.type);
    }

    static string[] Buttons(string path)
    {
        // Labels of the active help center buttons under a path.
        return Children<HelpCenterInteractive>(path).Select(b => b.label.text).ToArray();
    }

    // Also: ZDApi's ZenDeskRecieved brings the categories (and the
    // levels below them) from the server.
    [Fact]
    public void HelpCenterRetriesThenWalksTheLevelsAndBack()
    {
        // The admin login is set wrong before opening the help center. The wait covers every
        // retry.
        Run("call UI/HelpCenter ZDApi.admin nobody/token:bad|call UI UIManager.WelcomeToHelpCenter|wait 2");
        // The greeting comes from the app's own login, so it shows even though the help desk calls
        // fail.
        Assert.Equal("Hello, Demo!", Text("UI/HelpCenter/Greeting"));
        Assert.Equal("4", Run("call UI/HelpCenter ZenDeskManager.connectAttempts"));
        // A user request fails once; the category request then fails three times, making four
        // attempts in all.
        Assert.Equal(new[] { ZenDeskType.User, ZenDeskType.Categories, ZenDeskType.Categories, ZenDeskType.Categories }, errors);
        Assert.Empty(Buttons("UI/HelpCenter/Content/Categories"));

        // With the scene's admin credentials, calling GetHelpCenterCategoriesAsync again resets
        // connectAttempts to 0 and fills the first level.
        Run("call UI/HelpCenter ZDApi.admin " + Scene.HelpDeskAdmin + "|call UI/HelpCenter ZenDeskManager.GetHelpCenterCategoriesAsync|wait 1");
        Assert.Equal("0", Run("call UI/HelpCenter ZenDeskManager.connectAttempts"));
        Assert.Equal(new[] { "Ordering", "Your earphones", "Ear scans" }, Buttons("UI/HelpCenter/Content/Categories"));
        Run("tap UI/HelpCenter/Content/Categories/Ordering|wait 1");
        Assert.Equal(new[] { "Payment", "Shipping" }, Buttons("UI/HelpCenter/Content/Ordering"));
        // Opening a category hides the category list.
        Assert.False(Shown("UI/HelpCenter/Content/Categories"));
        string article = Run("tap UI/HelpCenter/Content/Ordering/Payment|wait 1|screen");
        // The article's title and body are built from cloned paragraph labels, and the title is
        // underlined.
        Assert.Contains("Paragraph(Clone)#2: [u]Which cards do you take?[/u]", article);
        Assert.Contains("Paragraph(Clone)#5: Your card is charged when the order ships.", article);
        // Only the three successful requests raise ZenDeskRecieved.
        Assert.Equal(new[] { ZenDeskType.Categories, ZenDeskType.Sections, ZenDeskType.Articles }, replies);

        // Each NavigateBack shows the level above; from the categories it leaves the help center
        // for Welcome.
        Run("call UI/HelpCenter HelpCenterManager.NavigateBack");
        Assert.True(Shown("UI/HelpCenter/Content/Ordering") && !Shown("UI/HelpCenter/Content/Payment"));
        Run("call UI/HelpCenter HelpCenterManager.NavigateBack");
        Assert.True(Shown("UI/HelpCenter/Content/Categories") && !Shown("UI/HelpCenter/Content/Ordering"));
        Run("call UI/HelpCenter HelpCenterManager.NavigateBack");
        Assert.True(Shown("UI/Welcome") && !Shown("UI/HelpCenter"));
    }

    [Fact]
    public void FaqEntriesOpenAndClose()
    {
        // PopulateFAQ builds five entries, all with the same question text.
        Run("call UI UIManager.WelcomeToHelp|call UI/Help/FAQ FAQManager.PopulateFAQ");
        CollapseFAQ[] entries = Children<CollapseFAQ>("UI/Help/FAQ");
        Assert.Equal(5, entries.Length);
        Assert.All(entries, e => Assert.Equal("How long does a scan take?", e.QuestionText.text));
        // Each entry is anchored to the answer of the one before it, so entries stack below opened
        // answers.
        Assert.Equal(entries[0].Answer.gameObject, entries[1].GetComponent<UIAnchor>().container);
        Assert.False(Shown("UI/Help/FAQ/Question(Clone)#1/Answer"));
        // Tapping a question toggles its own answer and no other.
        Run("tap UI/Help/FAQ/Question(Clone)#1");
        Assert.True(Shown("UI/Help/FAQ/Question(Clone)#1/Answer") && !Shown("UI/Help/FAQ/Question(Clone)#2/Answer"));
        Run("tap UI/Help/FAQ/Question(Clone)#1");
        Assert.False(Shown("UI/Help/FAQ/Question(Clone)#1/Answer"));
    }
}
