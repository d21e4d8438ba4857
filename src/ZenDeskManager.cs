/*
 * Sends Help Center requests as coroutines on api and hands parsed replies to the
 * HelpCenterManager on the same GameObject. Every request sets isContacting. A reply clears it,
 * resets connectAttempts, parses the results by args.type, and caches categories together with
 * their sections and articles. Errors retry the category, section and article requests until the
 * shared attempt count reaches 4. Start issues a user lookup, subscribes the two handlers, then
 * requests categories.
 */
using UnityEngine;
using ZenDeskLib;
using SimpleJSON;
using System.Collections.Generic;
using System;
public class ZenDeskManager : MonoBehaviour {

	public ZDApi api;
	
    public ZDUser user;
	
	public List<Category> categories;
    
	/// <summary>
	/// Counts failures since the last success. A received reply or OnDisable sets it back to 0.
	/// </summary>
	public int connectAttempts;
    public bool isContacting;
	void Start () 
	{
        FindUserByEmailAsync("helpdesk@appuser.example");
        connectAttempts = 0;
        api.ZenDeskError += OnZenDeskError;
		api.ZenDeskRecieved += OnZenDeskRecieved;
		GetHelpCenterCategoriesAsync();
	}
	
	
	
    void OnEnable()
    {
        // Requests categories again only when none are cached and no request is marked in flight.
        if(!isContacting && categories == null)
        {
            GetHelpCenterCategoriesAsync();
            Debug.Log("Enabled Check");
        }
    }
    #region ZenDesk
	public void GetHelpCenterCategoriesAsync()
    {
        isContacting = true;
        StartCoroutine(api.HandleRequestAsync(api.admin, ZDHelpCenter.Categories.Value, ZDHelpCenter.Categories.Key, RequestMethod.GET, string.Empty));
    }

    
    public void GetSectionsByCategoryAsync(int id)
    {
        isContacting = true;
        StartCoroutine(api.HandleRequestAsync(api.admin, string.Format(ZDHelpCenter.Sections.Value,id ), ZDHelpCenter.Sections.Key, RequestMethod.GET, string.Empty));
    }
    /// <summary>
    /// Used for retries with args.path. It keeps the piece after the first "/v2":
    /// base/api/v2/help_center/x becomes /help_center/x. The path needs at least two non-empty
    /// pieces.
    /// </summary>
    public void GetSectionsByCategoryAsync(string path)
    {
        isContacting = true;
        string[] pathSplit = path.Split(new string[]{ "/v2" }, StringSplitOptions.RemoveEmptyEntries);
        StartCoroutine(api.HandleRequestAsync(api.admin, pathSplit[1], ZDHelpCenter.Sections.Key, RequestMethod.GET, string.Empty));
    }
    
    public void GetArticlesBySectionsAsync(int id)
    {
        isContacting = true;
        StartCoroutine(api.HandleRequestAsync(api.admin, string.Format(ZDHelpCenter.Articles.Value,id ), ZDHelpCenter.Articles.Key, RequestMethod.GET, string.Empty));
    }
    public void GetArticlesBySectionAsync(string path)
    {
        isContacting = true;
       string[] pathSplit = path.Split(new string[]{ "/v2" }, StringSplitOptions.RemoveEmptyEntries);
        StartCoroutine(api.HandleRequestAsync(api.admin, pathSplit[1], ZDHelpCenter.Articles.Key, RequestMethod.GET, string.Empty));
    }
    
    public void FindUserByEmailAsync(string email)
    {
        isContacting = true;
        StartCoroutine(api.HandleRequestAsync(api.admin, string.Format(ZenDeskCore.SearchUserByEmail,email), ZenDeskType.User, RequestMethod.GET, string.Empty));
    }
    
    public void CreateUserAsync(string name, string email, bool verify)
    {
        
    }
    
    /// <summary>
    /// Routes each reply by type. Sections and articles are attached to the cached tree before the
    /// UI is filled.
    /// </summary>
    public void OnZenDeskRecieved(object source, ZenDeskEventArgs args)
    {
		isContacting = false;
        connectAttempts = 0;
		switch(args.type)
        {
            case ZenDeskType.Categories:

                categories = ZDHelpCenter.GetCategories(args.results);
                GetComponent<HelpCenterManager>().PopulateCategories(categories);

            break;
            
            case ZenDeskType.Sections:
                List<Section> sections = FillSections(args.results);
                GetComponent<HelpCenterManager>().PopulateSections(sections);
            break;
            
            case ZenDeskType.Articles:
                List<Article> art = FillArticles(args.results);
                GetComponent<HelpCenterManager>().PopulateArticle(art);
            break;
            
          case ZenDeskType.User:
          
            // For a user search, the first element of "results" becomes a ZDUser whose name is
            // logged. Any exception while reading the result is caught and ignored.
            JSONNode dat = JSON.Parse(args.results);
                try
                {
                    if(dat["results"].Value != null)
                    {
                        JSONArray arr = dat["results"].AsArray;
                      
                            if(arr.Count > 0)
                            {
                                ZDUser foundUser = new ZDUser(arr[0].ToString());
                                Debug.Log(foundUser.name);
                            }
                    }
                }catch(Exception)
                {

                }
            break;
        }
    }
    
    public void OnZenDeskError(object source, ZenDeskEventArgs args)
    {
        isContacting = false;
        connectAttempts ++;
        // Failures 1 to 3 retry, and the fourth stops. The count is shared across all request
        // types.
        if(connectAttempts < 4)
        {
            switch(args.type)
            {
                case ZenDeskType.Categories:
                    Debug.Log("Unable to Retrieve Category Data. Retrying...");
                    GetHelpCenterCategoriesAsync();
                break;
                
                case ZenDeskType.Sections:
                    Debug.Log("Unable to Retrieve Section Data. Retrying...");
                    GetSectionsByCategoryAsync(args.path);
                break;
                
                case ZenDeskType.Articles:
                    Debug.Log("Unable to Retrieve Article Data. Retrying...");
                    GetArticlesBySectionAsync(args.path);
                break;
                case ZenDeskType.User:

                break;
            }
        }
    }

    #endregion
    #region MonoMethods
    void OnDisable()
    {
        connectAttempts = 0;
    }
    #endregion
    #region Private Methods
    
    /// <summary>
    /// Treats the list as belonging to one category: it is attached to the first cached category
    /// whose id equals the first section's categoryId. This needs categories loaded beforehand.
    /// </summary>
    List<Section> FillSections(string data)
    {
        List<Section> sections = ZDHelpCenter.GetSections(data);
        
        if(sections.Count == 0)
            return sections;
        
        foreach(Category cat in categories)
        {
            if(cat.id == sections[0].categoryId)
            {
                cat.sections = sections;
                break;
            }
        }
        return sections;
    }
    
    /// <summary>
    /// Searches every cached category's sections for the first article's sectionId. The success
    /// flag breaks out of both loops at the first match.
    /// </summary>
    List<Article> FillArticles(string data)
    {
        bool success = false;
        List<Article> articles = ZDHelpCenter.GetArticles(data);
        
        if( articles.Count == 0)
            return articles;
        
        foreach(Category cat in categories)
        {
            foreach(Section sect in cat.sections)
            {
                if(sect.id == articles[0].sectionId)
                {
                    sect.articles = articles;
                    success = true;
                    break;
                }
            }
            if(success)
                break;
        }
        return articles;
    }
    #endregion
}
