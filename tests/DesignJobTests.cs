/*
 * Drives the app through typed command lines: collections, opening a model in the configurator,
 * designing, saving, My Account and designs saved on the phone. The constructor logs in as the
 * demo user and moves to the collections screen, so every test starts there. Each test then checks
 * scene objects, materials, colours, the camera, ModelConfig's undo state or the server's saved
 * configs. Open, ColorOf and ShownSwatches wrap the command paths and lookups the tests repeat.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Collections, a model in the configurator, designing, saving, My Account, the
// designs kept on the phone.
public class DesignJobTests : JobTest
{
    /// <summary>
    /// Path prefix of the configurator's part buttons; a test appends the part's number, as in Part
    /// + 1.
    /// </summary>
    const string Part = "UI/Config/Parts/Grid/Part(Clone)#";
    /// <summary>
    /// Path prefix of the colour swatches; a test appends the swatch's name, which is a number.
    /// </summary>
    const string Swatches = "UI/Config/Colors/Swatches/";

    /// <summary>
    /// Logs in with JobTest's LogIn line, then calls WelcomeToCollections so each test begins on
    /// the collections screen.
    /// </summary>
    public DesignJobTests()
    {
        Run(LogIn, "call UI UIManager.WelcomeToCollections");
    }

    /// <summary>
    /// The item argument is appended to "Item(Clone)" as it stands: "#2" picks the second item, and
    /// "" is used for a collection's only item. The waits give the grid and then the model time to
    /// load.
    /// </summary>
    void Open(string collection, string item)
    {
        Run("tap UI/Collections/" + collection + "|wait 1|tap UI/Models/Scroll/Grid/Item(Clone)" + item + "|wait 1");
    }

    /// <summary>
    /// Reads the colour ModelConfig.GetColor reports for the object found at the path.
    /// </summary>
    static Color ColorOf(string path)
    {
        return ModelConfig.Instance.GetColor(Commands.Find(path).transform);
    }

    /// <summary>
    /// Only active swatches are returned, so the result shows which colours the configurator still
    /// offers.
    /// </summary>
    static string[] ShownSwatches()
    {
        return Children<ChooseColor>("UI/Config/Colors/Swatches").Select(c => c.name).ToArray();
    }

    [Fact]
    public void CollectionListsItsModelsAndCompare()
    {
        string models = Run("tap UI/Collections/Smartfit|wait 1|screen");
        // The screen dump shows the header text with its colour tag and price.
        Assert.Contains("Title: SMART FIT [909090]$349", models);
        Assert.Contains("Item(Clone)#2: <image 8x8>\n          Name: Storm", models);
        Assert.Equal(new[] { "Sport", "Storm", "Galaxy" }, Enumerable.Range(1, 3).Select(i => Text("UI/Models/Scroll/Grid/#" + i + "/Name")));
        // Opening the collection leaves a model icon in the images folder under
        // persistentDataPath.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "images", "File-1422543167.png")));

        Run("call UI UIManager.ModelsToCollections|wait 0.5");
        // After leaving the models screen, its grid is down to a single child.
        Assert.Equal(1, Commands.Find("UI/Models/Scroll/Grid").transform.childCount);
        Run("tap UI/Collections/Jewelry|wait 1");
        Assert.Equal("JEWELRY [909090]$349 & up", Text("UI/Models/Header/Title"));
        Assert.Equal(new[] { "Art Novo", "Blossom" }, Enumerable.Range(1, 2).Select(i => Text("UI/Models/Scroll/Grid/#" + i + "/Name")));

        // Collections and the compare screen replace each other in both directions.
        Run("call UI UIManager.ModelsToCollections|call UI UIManager.CollectionsToCompare");
        Assert.True(Shown("UI/Compare/Table") && !Shown("UI/Collections"));
        Run("call UI UIManager.CompareToCollections");
        Assert.True(Shown("UI/Collections") && !Shown("UI/Compare"));
        // A call's array result comes back joined by ", ". Jewelry lists three names, but only the
        // first two grid names are checked above.
        Assert.Equal("Art Novo, FlowerTree, Blossom", Run("call Collection.getArray Jewelry"));
        // The previous call left Jewelry's array in collectionItems, so index 2 is its last name.
        Assert.Equal("Blossom", Run("call Collection.getArrayNameIndex 2"));
    }

    [Fact]
    public void OpenModelPlacesPartsAndConfigurator()
    {
        // The second Smartfit item is Storm; its clone becomes ModelConfig's current model.
        Open("Smartfit", "#2");
        Assert.Equal("Storm(Clone)", ModelConfig.Instance.currentModel.name);
        Assert.Equal("OwnFones_Back", Run("call Storm(Clone)/OwnFones_Back GameObject.name"));
        Assert.Equal("Plastic_Matte (Instance)", Run("call ModelConfig ModelConfig.GetMat Storm(Clone)/Shell"));
        // The LED is moved to the model's position.
        Assert.Equal(ModelConfig.Instance.currentModel.transform.position, ModelConfig.Instance.led.transform.position);
        Assert.Equal("True", Run("call \"Main Camera\" CameraCustomiseIt.enabled"));
        // While the configurator is open, the camera script is enabled and the top bar is hidden.
        Assert.True(Shown("UI/Config") && !Shown("UI/TopBar"));
        // The Storm model gets four part buttons, numbered 1 to 4, each with an icon texture.
        for (int i = 1; i <= 4; i++)
        {
            Assert.Equal("" + i, Text(Part + i + "/Number/Text"));
            Assert.NotNull(Get<UITexture>(Part + i + "/Icon").mainTexture);
        }

        // Going back to the model list destroys the current model and turns the camera script off
        // again.
        Run("call UI UIManager.BackToModelChoose|wait 0.5");
        Assert.True(ModelConfig.Instance.currentModel == null);
        Assert.True(Shown("UI/Models") && !Shown("UI/Config"));
        Assert.Equal("False", Run("call \"Main Camera\" CameraCustomiseIt.enabled"));
        // Opening another model afterwards works, and the LED again carries a Light.
        Run("tap UI/Models/Scroll/Grid/Item(Clone)#1|wait 1");
        Assert.Equal("Sport(Clone)", ModelConfig.Instance.currentModel.name);
        Assert.NotNull(ModelConfig.Instance.led.transform.GetChild(0).GetComponent<Light>());
    }

    [Fact]
    public void DesignPartsColoursMaterialLedSlidersAndCamera()
    {
        Open("Smartfit", "#2");
        // Part 1 is Storm's Shell, and swatch 2 paints it (0, 1, 1).
        Run("tap " + Part + "1", "tap " + Swatches + "2");
        Assert.Equal(new Color(0, 1, 1), ColorOf("Storm(Clone)/Shell"));
        // Changing the material keeps the colour already set on the part.
        Run("tap UI/Config/Materials/Plastic/Glossy");
        Assert.Equal("Plastic_Glossy (Instance)", Run("call ModelConfig ModelConfig.GetMat Storm(Clone)/Shell"));
        Assert.Equal(new Color(0, 1, 1), ColorOf("Storm(Clone)/Shell"));
        Run("tap UI/Config/Led/Red");
        Assert.Equal(Color.red, Commands.Find("LED/Light").GetComponent<Light>().color);
        // Part 3 is RallaNia_Back, which takes its colour from the silicone palette.
        Run("tap " + Part + "3", "tap UI/Config/Colors/Silicone/2");
        Assert.Equal(new Color(0.96f, 0.8f, 0.69f), ColorOf("Storm(Clone)/RallaNia_Back"));
        // currentOperation counts undo steps, and these changes leave it at 3.
        Assert.Equal(3, ModelConfig.Instance.currentOperation);

        // Saturation and value are set to 1 before the hue, so the colour depends on hue alone;
        // HueChange applies the sliders to part 1.
        Run("tap " + Part + "1", "call UI/Config/Colors/HSV/Saturation UISlider.value 1", "call UI/Config/Colors/HSV/Value UISlider.value 1",
            "call UI/Config/Colors/HSV/Hue UISlider.value 0.6", "call UI UIManager.HueChange");
        // UIManager.hue keeps the slider's raw value, not degrees.
        Assert.Equal("0.6", Run("call UI UIManager.hue"));
        // The sliders tint the selected part's material colour.
        Assert.Equal(ModelConfig.ColorFromHSV(0.6f * 360 - 1f / 360, 1, 1, 1),
            Commands.Find("Storm(Clone)/Shell").GetComponent<MeshRenderer>().material.color);
        // A drag on the hue slider adds one more undo step and leaves camera rotation allowed.
        Run("drag UI/Config/Colors/HSV/Hue 40 0");
        Assert.Equal(4, ModelConfig.Instance.currentOperation);
        Assert.True(AppRoot.Instance.canRotateCamera);

        // The swipe turns the camera's yaw to 330, which is 30 degrees the other way from 0. The
        // drag on the Turn control then leaves that angle as it is.
        Run("swipe -100");
        Assert.Equal(new Vector3(0, 330, 0), Camera.main.transform.eulerAngles);
        Run("drag UI/Config/Turn 100 0");
        Assert.Equal(new Vector3(0, 330, 0), Camera.main.transform.eulerAngles);
    }

    // ModelConfig's three-ink rule and undo/redo, as the configurator's swatches drive them.
    [Fact]
    public void ThreeInkRuleAndUndoRedoReplayColours()
    {
        Open("Smartfit", "#2");
        // This paints Shell cyan, then Cover with swatch 3, then selects part 1 again. The wait
        // lets the swatch panel refresh.
        Run("tap " + Part + "1", "tap " + Swatches + "2", "tap " + Part + "2", "tap " + Swatches + "3", "tap " + Part + "1", "wait 0.5");
        // The inks in use are the two chosen colours plus the black of the untouched parts, three
        // in all.
        Assert.Equal("Cyan, Magenta, Black", Run("call ModelConfig ModelConfig.colorsUsed"));
        // With three inks in use, only four swatches stay selectable.
        Assert.Equal(new[] { "1", "2", "3", "7" }, ShownSwatches());

        // Undo returns Cover to black, which frees an ink, so more swatches are offered again.
        Run("call ModelConfig ModelConfig.Undo");
        Assert.Equal(Color.black, ColorOf("Storm(Clone)/Cover"));
        Assert.Equal(new[] { "0", "1", "2", "3", "4", "6", "7", "8" }, ShownSwatches());
        // Redo replays Cover's colour, (1, 0, 1), and the swatches shrink back to four.
        Run("call ModelConfig ModelConfig.Redo");
        Assert.Equal(new Color(1, 0, 1), ColorOf("Storm(Clone)/Cover"));
        Assert.Equal(new[] { "1", "2", "3", "7" }, ShownSwatches());

        // A new change after an undo cuts the redo tail (the part list hid the panel: tap a part).
        Run("call ModelConfig ModelConfig.Undo", "tap " + Part + "1", "tap " + Swatches + "4", "call ModelConfig ModelConfig.Redo");
        // The new yellow change on Shell dropped the redo step, so Redo did nothing and Cover
        // stays black.
        Assert.Equal((new Color(1, 1, 0), Color.black), (ColorOf("Storm(Clone)/Shell"), ColorOf("Storm(Clone)/Cover")));
        // Two steps remain in changesNew: Shell cyan, then Shell yellow.
        Assert.Equal((2, 2), (ModelConfig.Instance.currentOperation, ModelConfig.Instance.changesNew.Count));
        // Each Undo replays the previous colour: first cyan, then the starting black.
        Run("call ModelConfig ModelConfig.Undo");
        Assert.Equal(new Color(0, 1, 1), ColorOf("Storm(Clone)/Shell"));
        Run("call ModelConfig ModelConfig.Undo");
        Assert.Equal(Color.black, ColorOf("Storm(Clone)/Shell"));

        // Opening a different model starts an empty history.
        Run("call ModelConfig ModelConfig.Redo|call UI UIManager.BackToModelChoose|tap UI/Models/Scroll/Grid/Item(Clone)#1|wait 1");
        Assert.Equal((0, 0), (ModelConfig.Instance.currentOperation, ModelConfig.Instance.changesNew.Count));
    }

    [Fact]
    public void SaveNewDesignThenUpdateItFromMyAccount()
    {
        // Simplefit's only item is opened by passing an empty suffix.
        Open("Simplefit", "");
        Run("tap " + Part + "1", "tap " + Swatches + "5", "call UI UIManager.GoToSave");
        Assert.True(Shown("UI/Save") && !Shown("UI/Config"));
        // A new design's save panel offers "Save" with the name "OwnName".
        Assert.Equal(("Save", "OwnName"), (Text("UI/Save/Button/Label"), Text("UI/Save/Name/Label")));
        Run("call UI/Save/Name SaveData.Cancel");
        Assert.True(Shown("UI/Config") && !Shown("UI/Save"));

        Run("call UI UIManager.GoToSave", "type UI/Save/Name Red Fit", "call UI/Save/Name SaveData.SaveConfig");
        Assert.Equal("Saved", Text("UI/Message"));
        // The demo account starts with one saved design at index 0, so the new one is at index 1.
        JsonNode saved = ServerData("configs")[1];
        Assert.Equal(("Red Fit", 1, false), ((string)saved["name"], (int)saved["product_id"], (bool)saved["purchased"]));
        // The config JSON stores swatch 5's colour as r 1, g 0, b 0.
        Assert.Contains("\"colors\":[{\"r\":1,\"g\":0,\"b\":0}", (string)saved["config_json"]);

        // The saved design is the second entry in My Account's grid. Opening it restores red and
        // switches the footer button to "Update".
        Run("call UI UIManager.ToArchive|wait 1|tap UI/Account/Designs/Grid/2|wait 1");
        Assert.Equal(Color.red, ColorOf("Fit(Clone)/Shell"));
        Assert.Equal("Update", Text("UI/Config/Footer/Save/Label"));
        Run("tap " + Part + "2", "tap " + Swatches + "3", "call UI UIManager.GoToSave");
        // For a design already saved, the panel shows "Update" with its stored name.
        Assert.Equal(("Update", "Red Fit"), (Text("UI/Save/Button/Label"), Text("UI/Save/Name/Label")));
        Run("type UI/Save/Name Red Magenta Fit", "call UI/Save/Name SaveData.SaveConfig");
        // Updating renames the grid entry in place.
        Assert.Equal("Red Magenta Fit", Text("UI/Account/Designs/Grid/2/Name"));
        JsonArray configs = ServerData("configs");
        // The server still holds two configs, so the update replaced the design and did not add
        // one.
        Assert.Equal(2, configs.Count);
        Assert.Equal("Red Magenta Fit", (string)configs[1]["name"]);
        // The second part's magenta now appears in the stored colours.
        Assert.Contains("{\"r\":1,\"g\":0,\"b\":1}", (string)configs[1]["config_json"]);
    }

    [Fact]
    public void MyAccountOpensAndDeletesDesignsAndShowsVideos()
    {
        // The demo account's saved design, "Blue Sport", is listed first.
        Run("call UI UIManager.CollectionsToWelcome|call UI UIManager.FromWelcomeToArchive|wait 1");
        Assert.Contains("1: <image 8x8>\n          Name: Blue Sport", Run("screen"));
        // Opening it rebuilds the Sport model with its saved material, shell colour and blue LED,
        // and shows its name in the header.
        Run("tap UI/Account/Designs/Grid/1|wait 1");
        Assert.Equal("Sport(Clone)", ModelConfig.Instance.currentModel.name);
        Assert.Equal("Blue Sport", Text("UI/Account/Header"));
        Assert.Equal("Plastic_Glossy (Instance)", Run("call ModelConfig ModelConfig.GetMat Sport(Clone)/Shell"));
        Assert.Equal(new Color(0.1f, 0.3f, 0.9f), ColorOf("Sport(Clone)/Shell"));
        Assert.Equal(new Color(0, 0, 1), Commands.Find("LED/Light").GetComponent<Light>().color);

        // DeleteItem removes the design from both the grid and the server's configs.
        Run("call UI UIManager.ToArchive|wait 1|call UI/Account/Designs/Grid/1 ArchiveItem.DeleteItem|wait 1");
        Assert.Equal(1, Commands.Find("UI/Account/Designs/Grid").transform.childCount);
        Assert.Empty(ServerData("configs"));

        // The Videos tab shows its list, hides the designs and takes the "tab_on" sprite.
        Run("tap UI/Account/Tabs/Videos");
        Assert.True(Shown("UI/Account/Videos/List") && !Shown("UI/Account/Designs"));
        Assert.Equal("tab_on", Get<UIButton>("UI/Account/Tabs/Videos").normalSprite);
        // Leaving My Account puts the Designs tab back as the active one.
        Run("call UI UIManager.ArchiveToWelcome");
        Assert.True(Shown("UI/Welcome") && !Shown("UI/Account"));
        Assert.True(Get<ShowHide>("UI/Account/Tabs/Designs").isActive && Commands.Find("UI/Account/Designs").activeSelf);
    }

    [Fact]
    public void DesignsKeptOnThePhone()
    {
        // Two designs are saved on the phone under the names red and blank; the second one's JSON
        // is just {}.
        Run("call ModelConfig ModelConfig.SaveData {\"materials\":[\"Plastic_Glossy\"],\"colors\":[{\"r\":1,\"g\":0,\"b\":0}],\"item\":{\"name\":\"Fit\",\"price\":299}} red",
            "call ModelConfig ModelConfig.SaveData {} blank");
        // Names come back with ".dat" added, in the order the designs were saved.
        Assert.Equal("red.dat, blank.dat", Run("call ModelConfig ModelConfig.GetNamesOfSavedFiles"));
        ModelData red = ModelConfig.Instance.LoadData("red.dat");
        Assert.Equal(("Plastic_Glossy", 1f, "Fit", 299f), (red.materials.Single(), red.colors.Single().r, red.item.name, red.item.price));
        // Loading a file that doesn't exist gives an empty colour list and an item without a name,
        // not null.
        ModelData missing = ModelConfig.Instance.LoadData("missing.dat");
        Assert.Empty(missing.colors);
        Assert.Null(missing.item.name);
    }
}
