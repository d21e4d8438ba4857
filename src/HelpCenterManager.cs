/*
 * Builds a drill-down help browser under Content: category buttons go in CategoryPanel, and each
 * opened category or section gets its own SectionPanel child, named after the pressed button's
 * label. A press creates the panel if it is missing and asks the sibling ZenDeskManager to fetch
 * data. ZenDeskManager then calls PopulateSections or PopulateArticle, which find the target panel
 * by matching ids. ShowContentChild keeps only the named child active, and NavigateBack climbs one
 * level. Panel names are the lookup keys, so two buttons with the same label share one panel.
 */
using UnityEngine;
using SimpleJSON;
using ZenDeskLib;
using System.Collections.Generic;
using System;

public class HelpCenterManager : MonoBehaviour {

	public GameObject Content;
    public UILabel userLabel;
	public GameObject CategoryPanel;

    public SectionPanel subPanelTemplate;
    public CollapseFAQ faqButtonTemplate;
    public UILabel faqParagraph;
    public HelpCenterInteractive buttonTemplate;

	// Use this for initialization
	void Start () 
	{
        // Reads AppRoot.Instance.user, so that user must be set before this component starts.
        userLabel.text =  "Hello, " + AppRoot.Instance.user.first_name + "!";
	}
    
    /// <summary>
    /// Looks at the first active Content child only. "Categories" returns to the welcome screen, an
    /// Articles panel reopens its section list, and a Sections panel returns to Categories. A
    /// Categories-typed panel does nothing.
    /// </summary>
    public void NavigateBack()
    {
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            if(Content.transform.GetChild(i).gameObject.activeSelf)
            {
                if(Content.transform.GetChild(i).gameObject.name == "Categories")
                {
                    UIManager.Instance.HelpCenterToWelcome();
                }else
                {
                    SectionPanel panel = Content.transform.GetChild(i).gameObject.GetComponent<SectionPanel>();
                    
                    switch(panel.type)
                    {
                        case ZenDeskType.Articles:
                            // A Sections panel lists one category's sections and carries that
                            // category's id. An Articles panel's parentId is copied from the
                            // section button, whose parentId is the category id. So this match
                            // finds the list the articles were opened from.
                            for(int j = 0; j < Content.transform.childCount; j++)
                            {
                                SectionPanel nSection = Content.transform.GetChild(j).gameObject.GetComponent<SectionPanel>();
                                if(nSection!= null && nSection.type == ZenDeskType.Sections)
                                {
                                    if(nSection.id == panel.parentId)
                                    {
                                        ShowContentChild(nSection.gameObject.name);
                                    }
                                }
                            }
                            break;

                        case ZenDeskType.Sections:
                            ShowContentChild("Categories");

                            break;

                        case ZenDeskType.Categories:
                            break;
                    }
                }
                // Stops after the first active child, so one call moves back exactly one step.
                break;
            }
        }
    }

    /// <summary>
    /// Activates every child with this name and deactivates the rest. An unknown name leaves all
    /// children hidden, and duplicate names stay active together.
    /// </summary>
    public void ShowContentChild(string name)
    {
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            if(Content.transform.GetChild(i).gameObject.name == name)
            {
                if(!Content.transform.GetChild(i).gameObject.activeSelf)
                Content.transform.GetChild(i).gameObject.SetActive(true);
            }else
            {
                Content.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Matches by GameObject name, which BuildSubpanel sets from the button label.
    /// </summary>
    public bool HasSubPanel(string name)
    {
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            if(Content.transform.GetChild(i).gameObject.name == name)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first child with that name, or null when there is none.
    /// </summary>
    public Transform GetSubPanel(string name)
    {
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            if(Content.transform.GetChild(i).gameObject.name == name)
            {
                return Content.transform.GetChild(i);
            }
        }
        return null;
    }
    
    /// <summary>
    /// Expects the sender to be a HelpCenterInteractive. The sections panel is built and fetched
    /// only on the first press; later presses show the existing panel.
    /// </summary>
    public void CategoryButtonPress( object source, System.EventArgs e)
    {
        HelpCenterInteractive help = (source as HelpCenterInteractive);

        if(!HasSubPanel(help.label.text))
        {
            BuildSubpanel(help.label.text,ZenDeskType.Sections,help.id,help.parentId);
            GetComponent<ZenDeskManager>().GetSectionsByCategoryAsync(help.id);
        }
        
        ShowContentChild(help.label.text);
    }
    
    void SectionButtonPressed(object source, System.EventArgs args)
    {
        HelpCenterInteractive help = (source as HelpCenterInteractive);
        
        if(!HasSubPanel(help.label.text))
        {
            BuildSubpanel(help.label.text,ZenDeskType.Articles,help.id,help.parentId);
            GetComponent<ZenDeskManager>().GetArticlesBySectionsAsync(help.id);
        }else
        {
            // PopulateArticle adds a spacer plus two labels per article. A panel with fewer than
            // two children has therefore received no articles yet, so they are requested again.
            if(GetSubPanel(help.label.text).childCount < 2)
            {
                GetComponent<ZenDeskManager>().GetArticlesBySectionsAsync(help.id);
            }
        }
        ShowContentChild(help.label.text);
    }
    
    /// <summary>
    /// Top-level buttons get -1 as parent id. Each one forwards presses to CategoryButtonPress.
    /// </summary>
    public void PopulateCategories( List<ZenDeskLib.Category> categories)
    {
        foreach(ZenDeskLib.Category cats in categories)
        {
            HelpCenterInteractive HCI = BuildHelpInteractive(cats.id,-1,cats.name,ZenDeskType.Categories,CategoryPanel.transform);
            // Only the first button is anchored below the greeting label; later buttons keep the
            // template's anchor.
            if(categories.IndexOf(cats) == 0)
            {
                HCI.GetComponent<UIAnchor>().container = userLabel.gameObject;
            }
            HCI.Pressed += CategoryButtonPress;
        }
    }
    
    /// <summary>
    /// Treats the whole list as one category: the target panel is the first Content child whose id
    /// equals the first section's categoryId. An empty list, or no matching panel, adds nothing.
    /// </summary>
    public void PopulateSections(List<Section> sections)
    {
        SectionPanel panel = null;
        
        if(sections.Count == 0)
            return;
        
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            SectionPanel child = Content.transform.GetChild(i).GetComponent<SectionPanel>();
            if(child != null && child.id == sections[0].categoryId)
            {
                panel = child;
                break;
            }
        }
        if(panel != null)
        {
            foreach(Section sec in sections)
            {
                HelpCenterInteractive sect = BuildHelpInteractive(sec.id,sec.categoryId,sec.name,ZenDeskType.Sections,panel.transform);
                UIAnchor anchor = sect.GetComponent<UIAnchor>();
                // The new button is already the last child, so childCount-2 is the element just
                // before it. This chains buttons downward; for example, a panel holding one child
                // plus the new button anchors to child 0.
                sect.GetComponent<UIAnchor>().container = panel.transform.GetChild(panel.transform.childCount-2).gameObject;
                anchor.side = UIAnchor.Side.Bottom;
                // runOnlyOnce positions the button a single time rather than re-anchoring every
                // frame.
                anchor.runOnlyOnce = true;
                sect.Pressed += SectionButtonPressed;
            }
        }
    }
    
    /// <summary>
    /// Finds the Articles panel whose id is the section id taken from the section button. The first
    /// article's sectionId decides the target for the whole list.
    /// </summary>
    public void PopulateArticle( List<ZenDeskLib.Article> articles)
    {
        SectionPanel panel = null;
        
        if(articles.Count > 0)
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            SectionPanel child = Content.transform.GetChild(i).GetComponent<SectionPanel>();
            if( child != null && child.id == articles[0].sectionId)
            {
                panel = child;
                break;
            }
        }
        if(panel != null)
        {
            // An empty label anchored to the panel's first child leads the article list.
            UILabel space = Instantiate(faqParagraph) as UILabel;
            space.transform.parent = panel.transform;
            space.transform.localScale = Vector3.one;
            space.transform.localPosition = Vector3.zero;
            UIAnchor spaceAnchor = space.GetComponent<UIAnchor>();
            spaceAnchor.container = panel.transform.GetChild(0).gameObject;
            spaceAnchor.runOnlyOnce = true;
            space.text = string.Empty;
            foreach(Article art in articles)
            {
                UILabel titleLabel = BuildFAQLabel("[u]"+art.title+"[/u]", 16, panel.transform);
                UIAnchor titleAnchor = titleLabel.GetComponent<UIAnchor>();
                titleAnchor.pixelOffset.y = -10f;
                // The first title anchors to child 0. Later titles anchor to the previous
                // article's body label, which is at childCount-2 once the new title is last.
                if(articles.IndexOf(art) == 0)
                {
                    titleAnchor.container = panel.transform.GetChild(0).gameObject;
                }else
                {
                    titleAnchor.container = panel.transform.GetChild(panel.transform.childCount-2).gameObject;
                }
                // Strips paragraph tags, splits on angle brackets, and keeps the first piece that
                // has neither "class=" nor "span". For example, <span class="x">Hello</span> world
                // gives "Hello", and the rest is dropped. If every piece is rejected, the whole
                // stripped text is used.
                string text = art.body.Replace("<p>", string.Empty);
                text = text.Replace("</p>",string.Empty);
                string[] pieces = text.Split(new string[]{"<",">"}, StringSplitOptions.RemoveEmptyEntries);
                string insert = text;
                foreach(string str in pieces)
                {
                    if(!str.Contains("class=") && !str.Contains("span"))
                    {
                        insert = str;
                        break;
                    }
                }
                UILabel bodyLabel = BuildFAQLabel(insert, 16, panel.transform);
                UIAnchor bodyAnchor = bodyLabel.GetComponent<UIAnchor>();
                // Anchors the body under the title created just before it.
                bodyAnchor.container = panel.transform.GetChild(panel.transform.childCount-2).gameObject;
            }
        }

    }
    /// <summary>
    /// Each clone is reparented with zero position and unit scale so that its UIAnchor alone
    /// decides placement.
    /// </summary>
    public UILabel BuildFAQLabel(string text, int size, Transform parent)
    {
        UILabel ret = Instantiate(faqParagraph) as UILabel;
        ret.text = text;
        ret.fontSize = size;
        ret.transform.parent = parent;
        
        ret.transform.localScale = Vector3.one;
        ret.transform.localPosition = Vector3.zero;
        return ret;
    }
    /// <summary>
    /// The name is used as both the object name and the label text. CategoryButtonPress and
    /// SectionButtonPressed key subpanels by that label text.
    /// </summary>
    public HelpCenterInteractive BuildHelpInteractive(int id,int idParent, string name, ZenDeskType type, Transform parent)
    {
        HelpCenterInteractive HCI = Instantiate(buttonTemplate) as HelpCenterInteractive;
        HCI.name = name;
        HCI.label.text = name;
        HCI.zenDeskType = type;
        HCI.id = id;
        HCI.parentId = idParent;
        HCI.transform.parent = parent;
        HCI.gameObject.transform.localPosition = Vector3.zero;
        HCI.gameObject.transform.localScale = Vector3.one;
        return HCI;
    }
    
    public CollapseFAQ BuildFAQButton(string title, string body, Transform parent)
    {
        CollapseFAQ cFAQ = Instantiate(faqButtonTemplate) as CollapseFAQ;
        
        cFAQ.name = title;
        cFAQ.QuestionText.text = title;
        cFAQ.answerText.text = body;
        
        cFAQ.transform.parent = parent;
        cFAQ.transform.localPosition = Vector3.zero;
        cFAQ.transform.localScale = Vector3.one;
        
        return cFAQ;
    }
    
    /// <summary>
    /// The panel fills Content with zero anchor offsets. Its name, type, id and parentId are the
    /// values NavigateBack, HasSubPanel and the Populate methods match on.
    /// </summary>
    public void BuildSubpanel(string name, ZenDeskType type, int id, int parentId)
    {
        SectionPanel panel = Instantiate(subPanelTemplate) as SectionPanel;
        panel.name = name;
        panel.transform.parent = Content.transform;
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        panel.type = type;
        UIPanel p = panel.GetComponent<UIPanel>();
        p.SetAnchor(Content,0,0,0,0);
        panel.label.text = name;
        panel.parentId = parentId;
        panel.id = id;
    }
    void OnDisable()
    {
        // Returns to the top-level list, so the next time this is enabled it opens at Categories.
        ShowContentChild("Categories");
    }
}
