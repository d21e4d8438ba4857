/*
 * Builds a small help center by hand: a Content object holding a section panel with a Title child,
 * and a paragraph label template. PopulateArticle matches the article's sectionId against the
 * panel's id. It then adds two labels under that panel: the title wrapped in [u] tags, then the
 * body with its HTML tags removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenDeskLib;

// HelpCenterManager.PopulateArticle turns an article's HTML body into the text of a label.
public class HelpCenterTextTests : EngineTest
{
    /// <summary>
    /// Each row gives a body and the plain text expected from it; a nested span and a bare
    /// paragraph both reduce to their text.
    /// </summary>
    [Theory]
    [InlineData("<p><span class=\"x\">Hi</span></p>", "Hi")]
    [InlineData("<p>Text</p>", "Text")]
    public void ArticleBodyBecomesPlainText(string body, string text)
    {
        HelpCenterManager hc = new GameObject("HelpCenter").AddComponent<HelpCenterManager>();
        hc.Content = new GameObject("Content");
        SectionPanel panel = new GameObject("Costs").AddComponent<SectionPanel>();
        panel.transform.parent = hc.Content.transform;
        panel.type = ZenDeskType.Articles;
        // The id equals the article's sectionId, so this panel is where the labels go.
        panel.id = 11;
        new GameObject("Title").transform.parent = panel.transform;
        hc.faqParagraph = new GameObject("Paragraph").AddComponent<UILabel>();
        hc.faqParagraph.gameObject.AddComponent<UIAnchor>();

        hc.PopulateArticle(new List<Article> { new Article { sectionId = 11, title = "Price", body = body } });

        // The new labels are added after the Title child, so they are read from the end: title,
        // then body.
        int n = panel.transform.childCount;
        Assert.Equal("[u]Price[/u]", panel.transform.GetChild(n - 2).GetComponent<UILabel>().text);
        Assert.Equal(text, panel.transform.GetChild(n - 1).GetComponent<UILabel>().text);
    }
}
