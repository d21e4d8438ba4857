/*
 * Runs help desk API GET requests as Unity coroutines and reports each outcome through one of two
 * events. HandleRequestAsync yields on a WWW, so it has to be run through StartCoroutine. When the
 * reply arrives it raises ZenDeskError with the error text or ZenDeskRecieved with the body, each
 * carrying the request type and the full URL.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ZenDeskLib
{
    public enum ZenDeskType
    {
        Categories,
        Sections,
        Articles,
        User
    }

    public enum RequestMethod
    {
        GET
    }

    public class ZenDeskEventArgs : EventArgs
    {
        public ZenDeskType type;
        // The reply body, or the error.
        public string results;
        // The whole URL that was requested.
        public string path;

        public ZenDeskEventArgs(ZenDeskType type, string results, string path)
        {
            this.type = type;
            this.results = results;
            this.path = path;
        }
    }

    /// <summary>
    /// Sends help desk API requests and raises ZenDeskRecieved or ZenDeskError with the reply.
    /// </summary>
    public class ZDApi : MonoBehaviour
    {
        public string url = "https://helpdesk.example/api/v2";
        // "<agent email>/token:<api token>"
        public string admin;

        public event EventHandler<ZenDeskEventArgs> ZenDeskRecieved;
        public event EventHandler<ZenDeskEventArgs> ZenDeskError;

        public IEnumerator HandleRequestAsync(string credentials, string path, ZenDeskType type, RequestMethod method, string body)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The credentials are UTF-8 encoded and Base64'd unchanged, so they must already be in
            // user:password form, with the colon in them.
            headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));
            // path is appended with no separator, so it has to start with '/', as the ZDHelpCenter
            // paths do.
            string whole = url + path;
            WWW www = new WWW(whole, null, headers);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                if (ZenDeskError != null)
                    ZenDeskError(this, new ZenDeskEventArgs(type, www.error, whole));
            }
            else if (ZenDeskRecieved != null)
            {
                ZenDeskRecieved(this, new ZenDeskEventArgs(type, www.text, whole));
            }
            www.Dispose();
        }
    }
}
