using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using ShopServer;
using UnityEngine;
using Xunit;

// A job as the app runs it: the server in-process on a free port with its own data folder, the
// example's scene pointed at it, and the user's typed commands through the example's Commands.
public abstract class JobTest : EngineTest
{
    protected const string ShowLogin = "call UI UIManager.ShowLoginWindow|wait 2";
    protected const string LogIn = ShowLogin + "|type UI/Login/Form/Email demo@shop.example|" +
        "type UI/Login/Form/Password demo1234|tap UI/Login/Form/Terms|call UI UIManager.Login|wait 1";
    static readonly Regex Refused = new Regex(@"^(error: |unknown |not shown: |nothing to |usage: |no \S+ (at|taking) )");

    protected readonly ServerHandle server;
    protected readonly StringBuilder log = new StringBuilder();
    Commands commands;

    protected JobTest()
    {
        server = ServerHost.Start(0, Path.Combine(dir, "server"));
        Program.Configure(server.BaseUrl, Path.Combine(dir, "app"));
        StartApp();
    }

    // The app started (again) on the same folders.
    protected void StartApp()
    {
        Scene.Build();
        EngineHost.Log = text => log.AppendLine(text);
        commands = new Commands();
        EngineHost.Run(0.5f);
    }

    // Runs command lines (a line may hold several joined by '|') and gives their output; a command
    // the host refuses, or an error the scripts raise, fails the test.
    protected string Run(params string[] lines)
    {
        StringBuilder output = new StringBuilder();
        foreach (string line in lines.SelectMany(l => l.Split('|')))
        {
            string o = commands.Execute(line);
            Assert.False(Refused.IsMatch(o), line + " -> " + o);
            Assert.DoesNotContain("Error: ", log.ToString());
            if (o.Length > 0) output.AppendLine(o);
        }
        return output.ToString().TrimEnd('\n');
    }

    protected static T Get<T>(string path) where T : Component
    {
        return Commands.Find(path).GetComponent<T>();
    }

    // The children of an object that are switched on and carry a T.
    protected static T[] Children<T>(string path) where T : Component
    {
        Transform t = Commands.Find(path).transform;
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf)
            .Select(c => c.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    protected static string Text(string path)
    {
        return Get<UILabel>(path).text;
    }

    protected static bool Shown(string path)
    {
        GameObject go = Commands.Find(path);
        return go != null && go.activeInHierarchy;
    }

    // What the server keeps in one of its files, e.g. "orders".
    protected JsonArray ServerData(string name)
    {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, name + ".json"))).AsArray();
    }

    public override void Dispose()
    {
        foreach (GameObject root in EngineHost.Roots) root.SetActive(false);
        server.Dispose();
        base.Dispose();
    }
}
