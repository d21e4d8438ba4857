/*
 * Records both ears, retries one take, checks a video and skips another check, then verifies the
 * two uploads on the server. It also checks the native camera launch and the video list under the
 * account screen. Time is moved forward with waits, and 5.5 seconds are enough to finish one
 * recording. The upload bytes are compared with a buffer built in the test.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Recording both ears, checking, retrying, the upload and the phone's camera.
public class ScanJobTests : JobTest
{
    [Fact]
    public void RecordBothEarsUploadAndListThem()
    {
        // Opening the recorder and backing out at once must hide the scan screen.
        Run(LogIn, "call UI UIManager.WelcomeToHelp|call UI UIManager.GoToRecordLeft|call UI UIManager.BackFromRecord");
        Assert.False(Shown("UI/Scan"));
        Run("call UI UIManager.GoToRecordLeft|call UI UIManager.StartVideoRecording");
        Assert.Equal("Record your left ear", Text("UI/Scan/Record/Title"));
        // The record button's collider stays off while recording and is switched on again once the
        // take ends.
        Assert.False(Get<BoxCollider>("UI/Scan/Record/Rec").enabled);
        Run("wait 2");
        // Two seconds into the take, the progress ring has to be between 0.43 and 0.45 full.
        Assert.InRange(Get<UISprite>("UI/Scan/Record/Ring/Progress").fillAmount, 0.43f, 0.45f);
        Run("wait 3.5");
        Assert.Equal(("LEFT EAR IS SCANNED", "GO TO RIGHT EAR"), (Text("UI/Scan/Nice/Text/Done"), Text("UI/Scan/Nice/Text/Next")));
        Assert.True(Get<BoxCollider>("UI/Scan/Record/Rec").enabled && !Shown("UI/Scan/Record"));

        // The left ear is recorded again after a retry, and when replay ends the check screen
        // shows its replay control.
        Run("call UI UIManager.GoToCheckVideo|call UI UIManager.RetryRecording|call UI UIManager.StartVideoRecording|wait 5.5",
            "call UI UIManager.GoToCheckVideo|call UI UIManager.VideoPlayBackEnds");
        Assert.True(Shown("UI/Scan/Check/Replay"));
        Run("call UI UIManager.VideoIsFine|wait 1");
        Assert.Equal("Record your right ear", Text("UI/Scan/Record/Title"));
        Run("call UI UIManager.StartVideoRecording|wait 5.5|call UI UIManager.DoNotCheckVideoGoNext|wait 1");
        Assert.True(Shown("UI/Collections") && !Shown("UI/Scan"));

        // The expected upload is five million bytes, where byte i is i times 31 cut to a byte.
        // Both stored videos must equal it.
        byte[] take = Enumerable.Range(0, 5000000).Select(i => (byte)(i * 31)).ToArray();
        JsonArray videos = ServerData("videos");
        // File names are sorted, so the left-ear file starting with L comes before the right-ear
        // file starting with R.
        string[] names = videos.Select(v => ((string)v["path"]).Split('/').Last()).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "L", "R" }, names.Select(n => n.Substring(0, 1)));
        Assert.All(videos, v => Assert.Equal("1", (string)v["user_id"]));
        Assert.All(names, n => Assert.Equal(take, File.ReadAllBytes(Path.Combine(server.DataDir, "videos", n))));

        Run("call UI UIManager.ToCapture");
        // ToCapture calls the native camera launcher, and its last argument is "1", the same user
        // id the uploads carry.
        Assert.Contains(EngineHost.Calls, c => c.Contains("OwnCameraUnityNativeActivity.CallStatic(launchOwnCamera, ") && c.EndsWith("\"1\")"));
        Run("call UI UIManager.CollectionsToWelcome|call UI UIManager.FromWelcomeToArchive|wait 1",
            "tap UI/Account/Tabs/Videos");
        Transform list = Commands.Find("UI/Account/Videos/List").transform;
        // The rows start at child 1, so child 0 of the list is skipped. The file name is the part
        // after the double space in each row's first label.
        string[] rows = Enumerable.Range(1, list.childCount - 1).Select(i => list.GetChild(i).GetChild(0).GetComponent<UILabel>().text).ToArray();
        Assert.Equal(names, rows.Select(r => r.Split("  ")[1]).OrderBy(n => n));
    }
}
