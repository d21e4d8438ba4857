/*
 * Tests IconManager's icon cache under persistentDataPath/images. LoadWithCachedAbc puts an
 * icon.png holding "abc" in the cache and a different "new" file in a local remote folder. It runs
 * LoadIcon with the given expected hash for 0.2 seconds of engine time. It then returns what the
 * cached file holds: "abc" if the hash matched, or "new" if it was downloaded again.
 */
using System.IO;
using UnityEngine;
using Xunit;

// IconManager.LoadIcon keeps icons under persistentDataPath/images and checks them by SHA-1.
public class IconCacheTests : EngineTest
{
    /// <summary>
    /// The hash sha1_file reports for a file holding "abc", as Sha1IsLowercaseHex checks.
    /// </summary>
    const string AbcSha1 = "a9993e364706816aba3e25717850c26c9cd0d89d";

    string LoadWithCachedAbc(string sha1)
    {
        string cache = Path.Combine(Application.persistentDataPath, "images");
        Directory.CreateDirectory(cache);
        File.WriteAllText(Path.Combine(cache, "icon.png"), "abc");
        string remote = Path.Combine(dir, "remote");
        Directory.CreateDirectory(remote);
        File.WriteAllText(Path.Combine(remote, "icon.png"), "new");

        var icons = new GameObject("Icons").AddComponent<IconManager>();
        var texture = new GameObject("Icon").AddComponent<UITexture>();
        icons.StartCoroutine(icons.LoadIcon(texture, "file://" + remote + "/icon.png", sha1));
        EngineHost.Run(0.2f);
        Assert.NotNull(texture.mainTexture);
        return File.ReadAllText(Path.Combine(cache, "icon.png"));
    }

    [Fact]
    public void MatchingCachedFileIsUsedWithoutDownload()
    {
        Assert.Equal("abc", LoadWithCachedAbc(AbcSha1));
    }

    [Fact]
    public void MismatchingCachedFileIsDownloadedAgain()
    {
        // A hash that differs from the cached file's makes LoadIcon fetch the remote copy and
        // overwrite the cache.
        Assert.Equal("new", LoadWithCachedAbc("0000000000000000000000000000000000000000"));
    }

    [Fact]
    public void Sha1IsLowercaseHex()
    {
        string file = Path.Combine(dir, "abc.txt");
        // EngineTest only names dir, so it has to be created before writing into it.
        Directory.CreateDirectory(dir);
        File.WriteAllText(file, "abc");
        Assert.Equal(AbcSha1, IconManager.sha1_file(file));
    }
}
