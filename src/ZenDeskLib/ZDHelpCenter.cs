/*
 * Turns help center JSON replies into lists of Category, Section and Article. It also keeps the
 * request type and API path for each of these three lists, to be sent through ZDApi. Each reader
 * parses the whole reply, walks the array under its top-level key and copies a few fields per
 * entry.
 */
using SimpleJSON;
using System.Collections.Generic;

namespace ZenDeskLib
{
    public class Category
    {
        public int id;
        public string name;
        /// <summary>
        /// GetCategories leaves this null; nothing in these readers attaches sections to their
        /// category.
        /// </summary>
        public List<Section> sections;
    }

    public class Section
    {
        public int id;
        public int categoryId;
        public string name;
        public List<Article> articles;
    }

    public class Article
    {
        public int sectionId;
        public string title;
        public string body;
    }

    /// <summary>
    /// Help center requests (type and path) and the readers of their replies.
    /// </summary>
    public static class ZDHelpCenter
    {
        public static readonly KeyValuePair<ZenDeskType, string> Categories = new KeyValuePair<ZenDeskType, string>(ZenDeskType.Categories, "/help_center/categories.json");
        /// <summary>
        /// The {0} takes a category id: for category 42, string.Format(Sections.Value, 42) gives
        /// "/help_center/categories/42/sections.json", which ZDApi appends to its url.
        /// </summary>
        public static readonly KeyValuePair<ZenDeskType, string> Sections = new KeyValuePair<ZenDeskType, string>(ZenDeskType.Sections, "/help_center/categories/{0}/sections.json");
        public static readonly KeyValuePair<ZenDeskType, string> Articles = new KeyValuePair<ZenDeskType, string>(ZenDeskType.Articles, "/help_center/sections/{0}/articles.json");

        public static List<Category> GetCategories(string json)
        {
            List<Category> list = new List<Category>();
            foreach (JSONNode n in JSON.Parse(json)["categories"].AsArray)
            {
                Category c = new Category();
                c.id = n["id"].AsInt;
                c.name = n["name"];
                list.Add(c);
            }
            return list;
        }

        public static List<Section> GetSections(string json)
        {
            List<Section> list = new List<Section>();
            foreach (JSONNode n in JSON.Parse(json)["sections"].AsArray)
            {
                Section s = new Section();
                s.id = n["id"].AsInt;
                // category_id is the only link from a section back to its category, so callers can
                // group sections by it.
                s.categoryId = n["category_id"].AsInt;
                s.name = n["name"];
                list.Add(s);
            }
            return list;
        }

        public static List<Article> GetArticles(string json)
        {
            List<Article> list = new List<Article>();
            foreach (JSONNode n in JSON.Parse(json)["articles"].AsArray)
            {
                Article a = new Article();
                // section_id plays the same part for articles, whose Section.articles list is
                // likewise left null here.
                a.sectionId = n["section_id"].AsInt;
                a.title = n["title"];
                a.body = n["body"];
                list.Add(a);
            }
            return list;
        }
    }
}
