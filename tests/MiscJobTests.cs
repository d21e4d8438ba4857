/*
 * Drives the running app with command strings through Run from JobTest, then checks files on disk,
 * scene transforms, recorded engine calls and the captured log. The first test compares each
 * downloaded part image with the server's uploads folder, then deletes one upload and restarts the
 * app to check what happens when a download fails. The second test moves through the intro, login,
 * help centre, configurator and archive screens and checks state between steps. The third test
 * matches the catalogue dump and the item print in the log, by regex and by substring.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The part images, the small behaviours, the catalogue dump.
public class MiscJobTests : JobTest
{
    [Fact]
    public void PartImagesAreDownloadedIntoTheDataFolder()
    {
        // The four-second wait lets the downloads finish before the data folder is listed. Each
        // image must then equal, byte for byte, the upload with the same file name.
        Run("wait 4");
        string[] files = Directory.GetFiles(Application.dataPath, "File-*.png");
        Assert.Equal(76, files.Length);
        Assert.All(files, f => Assert.Equal(File.ReadAllBytes(Path.Combine(server.DataDir, "uploads", Path.GetFileName(f))), File.ReadAllBytes(f)));

        // A download that fails leaves the copy already there.
        string gone = Path.Combine(server.DataDir, "uploads", "File-1422364965.png");
        byte[] kept = File.ReadAllBytes(gone);
        // Deleting the server's copy and starting the app again makes this one download fail,
        // while the local copy from the first run stays in the data folder.
        File.Delete(gone);
        StartApp();
        Run("wait 4");
        Assert.Equal(kept, File.ReadAllBytes(Path.Combine(Application.dataPath, "File-1422364965.png")));
    }

    // GUIHack draws its button in every frame of every job; the stand-in GUI has nothing to show,
    // and Run fails on any error a script logs.
    [Fact]
    public void SmallBehaviours()
    {
        Transform plane = Commands.Find("CameraPlane").transform;
        Assert.Equal((new Vector3(0, 0, 270), Vector3.one), (plane.eulerAngles, plane.localScale));
        Transform logo = Commands.Find("UI/Intro/Logo").transform, hint = Commands.Find("UI/Intro/Hint").transform;
        // The logo's angle is taken before the wait, so the turn can be checked as a difference of
        // 30 degrees to two decimal places.
        float turned = logo.eulerAngles.x;
        Assert.Equal(Vector3.zero, hint.localPosition);
        Run("wait 3");
        Assert.Equal(new Vector3(0, 288, 0), hint.localPosition);
        Assert.Equal(turned + 30, logo.eulerAngles.x, 2);
        Camera preview = Get<Camera>("PreviewCam");
        // The x and width values are rounded to three decimals before the comparison, while y and
        // height are compared as they are.
        Assert.Equal((0.322f, 0.4f, 0.356f, 0.2f), ((float)System.Math.Round(preview.rect.x, 3), preview.rect.y, (float)System.Math.Round(preview.rect.width, 3), preview.rect.height));
        // The preview camera's orthographic size has to equal the height of its viewport rect.
        Assert.Equal(preview.rect.height, preview.orthographicSize);

        Run("call UI UIManager.ShowLoginWindow");
        Assert.True(Shown("UI/Wait"));
        Assert.Equal(330, Commands.Find("UI/Wait/Spinner").transform.eulerAngles.z);
        // Two seconds must be enough to hide the wait overlay. The terms link is checked through
        // the OpenURL call it leaves in EngineHost.Calls.
        Run("wait 2|call UI/Login/Form SetFocus.SetFocusToElement|tap UI/Login/TermsLink");
        Assert.False(Shown("UI/Wait"));
        Assert.True(Get<UIInput>("UI/Login/Form/Email").isSelected);
        Assert.Contains("Application.OpenURL(https://shop.example/terms)", EngineHost.Calls);

        Run(LogIn, "call UI UIManager.WelcomeToHelpCenter");
        Assert.Equal(60, Commands.Find("UI/HelpCenter/Loader").transform.eulerAngles.z);
        Run("call UI UIManager.HelpCenterToWelcome|call UI UIManager.WelcomeToCollections|tap UI/Collections/Simplefit|wait 1",
            "tap UI/Models/Scroll/Grid/Item(Clone)|wait 1|tap UI/Config/Menu/More");
        Assert.True(Shown("UI/Config/Dropdown"));
        Assert.Equal("menu_on", Get<UIButton>("UI/Config/Menu/More").normalSprite);
        // Hovering over the colour panel must block camera rotation until the hover ends.
        Run("tap UI/Config/Tabs/Colour|tap UI/Config/Parts/Grid/Part(Clone)#1|hover UI/Config/Colors true");
        Assert.True(Shown("UI/Config/Colors"));
        Assert.False(AppRoot.Instance.canRotateCamera);
        // After the hover ends, rotation is allowed again, but a drag that starts on the panel
        // must still leave the main camera unrotated.
        Run("hover UI/Config/Colors false|drag UI/Config/Colors 10 0");
        Assert.True(AppRoot.Instance.canRotateCamera);
        Assert.Equal(Vector3.zero, Camera.main.transform.eulerAngles);

        Run("call UI UIManager.ToArchive|wait 1");
        Assert.False(Commands.Find("UI/Config/Dropdown").activeSelf || Commands.Find("UI/Config/Colors").activeSelf);
        Assert.True(Commands.Find("UI/Config/Footer").activeSelf);
        Transform item = Commands.Find("UI/Account/Designs/Grid/1").transform;
        // The design item is moved out of place, and the grid is then switched off and on, so the
        // zero position afterwards shows that re-enabling the grid lays its items out again.
        item.localPosition = new Vector3(500, 500, 0);
        Run("call UI/Account/Designs/Grid GameObject.SetActive false|call UI/Account/Designs/Grid GameObject.SetActive true");
        Assert.Equal(Vector3.zero, item.localPosition);
    }

    [Fact]
    public void CatalogueDumpAndItemPrint()
    {
        // The argument is two spaces, and the regex expects exactly that indent before each name
        // line, so the argument works as the line prefix.
        Run("call AppRoot AppRoot.listModels \"  \"");
        Assert.Equal(new[] { "Fit", "Sport", "Storm", "Galaxy", "Art Novo", "Blossom", "StarTrek" },
            Regex.Matches(log.ToString(), @"^  name: \|(.*)\|$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
        // Carriage returns are removed so that the multi-line substring matches whichever line
        // endings the log uses.
        Assert.Contains("  price: |379|\n  modelPath: | Models/StarTrek|", log.ToString().Replace("\r", ""));

        Run(LogIn, "call UI UIManager.WelcomeToCollections|tap UI/Collections/Smartfit|wait 1|tap UI/Models/Scroll/Grid/Item(Clone)#1|wait 1");
        string printed = log.ToString().Replace("\r", "");
        // Printing the second Smartfit item logs the out-of-range warning for partIndex 3 directly
        // before the item's collection line.
        Assert.Contains("Warning: FATAL: partIndex = 3: out of range\n2\tCollection: |Smartfit|", printed);
        Assert.Contains("\tName: |Sport|\n\tPrice: 349\n", printed);
        Assert.Contains("\tpartsImages: # = 3\n", printed);
    }
}
