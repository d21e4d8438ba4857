using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Designs kept on the phone: LoadData's binder and the saved file list (the round trip is in DesignJobTests).
public class SavedDesignsTests : EngineTest
{
    readonly ModelConfig config = new GameObject("ModelConfig").AddComponent<ModelConfig>();

    [Fact]
    public void LoadRefusesTypeTheBinderDoesNotAllow()
    {
        using (FileStream fs = File.Create(Application.persistentDataPath + "/evil.dat"))
            new BinaryFormatter().Serialize(fs, new Hashtable { { "a", 1 } });
        Assert.Throws<SerializationException>(() => config.LoadData("evil.dat"));
    }

    [Fact]
    public void SavedListDropsEdgeAndDoubledSeparators()
    {
        PlayerPrefs.SetString("files", "||a.dat||b.dat|||c.dat|");
        Assert.Equal(new[] { "a.dat", "b.dat", "c.dat" }, config.GetNamesOfSavedFiles());
    }
}
