using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Designs kept on the phone: ModelConfig.SaveData, LoadData and the saved file list.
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
    public void SavedDesignLoadsBackAndIsListed()
    {
        var data = new ModelData();
        data.colors.Add(new ModelConfig.Vec3 { r = 0.1f, g = 0.2f, b = 0.3f });
        data.materials.Add("Plastic_Matt");
        data.item.name = "Storm";
        data.item.price = 199.5f;
        data.item.partsImages = new[] { "p1.png" };
        config.SaveData(data, "first");
        config.SaveData(new ModelData(), "second");

        ModelData back = config.LoadData("first.dat");
        Assert.Equal((0.1f, 0.2f, 0.3f), (back.colors[0].r, back.colors[0].g, back.colors[0].b));
        Assert.Equal("Plastic_Matt", Assert.Single(back.materials));
        Assert.Equal(("Storm", 199.5f, "p1.png"), (back.item.name, back.item.price, back.item.partsImages[0]));
        Assert.Equal(new[] { "first.dat", "second.dat" }, config.GetNamesOfSavedFiles());
    }

    [Fact]
    public void SavedListDropsEdgeAndDoubledSeparators()
    {
        PlayerPrefs.SetString("files", "||a.dat||b.dat|||c.dat|");
        Assert.Equal(new[] { "a.dat", "b.dat", "c.dat" }, config.GetNamesOfSavedFiles());
    }
}
