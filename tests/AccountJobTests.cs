using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Start, log in, register, log out, the backer greeting.
public class AccountJobTests : JobTest
{
    string UserFile => Path.Combine(Application.persistentDataPath, "userinfo.json");

    // Also: the product list through RequestSender fills model_d.
    [Fact]
    public void StartSlidesThenLoginOrSavedUsersWelcome()
    {
        // model_d is keyed rather than indexed from zero: with seven entries, key 7 still gives
        // StarTrek at 379.
        Assert.Equal(7, AppRoot.Instance.model_d.Count);
        Assert.Equal(("StarTrek", 379f), (AppRoot.Instance.model_d[7].name, AppRoot.Instance.model_d[7].price));
        Assert.Equal("True", Run("call AppRoot RequestSender.allUserDataDone"));
        Assert.Contains("1: (dot_on)", Run("screen"));
        Assert.Contains("2: (dot_on)", Run("swipe -300", "swipe 200", "screen"));
        // The 200 swipe back does not undo the -300 one, so the panel still aims one screen width
        // left, at the second slide.
        Assert.Equal(-Screen.width, Get<SpringPanel>("UI/Intro/Slides").target.x);
        Run("call UI/Intro/Slides SliderController.PlayVideo");
        Assert.Contains(EngineHost.Calls, c => c.StartsWith("Handheld.PlayFullScreenMovie(intro.mp4"));

        // The login window shows the wait box first; the form appears only after the wait.
        Assert.Contains("Wait: Please wait", Run("call UI UIManager.ShowLoginWindow", "screen"));
        Run("wait 2");
        Assert.True(Shown("UI/Login/Form") && !Shown("UI/Wait") && !Shown("UI/Intro"));

        // After a login and a restart, the saved user skips the login window and goes straight to
        // the welcome.
        Run(LogIn);
        StartApp();
        Run(ShowLogin);
        Assert.False(Shown("UI/Login"));
        Assert.Equal("Welcome Backer Demo", Text("UI/Welcome/Greeting"));
        string orders = Run("call UI UIManager.WelcomeToOrderStatus", "wait 0.5", "screen");
        Assert.Contains("Status: Order as Backer", orders);
        Assert.Contains("Number: 1001", orders);
        Assert.Equal(5, Commands.Find("UI/Orders/Models/Grid").transform.childCount - 1);
    }

    // A wrong password raises RequestSender.LoginFailed (its one
    // listener writes loginError), the right one logs the seeded user in.
    [Fact]
    public void LogInNeedsTheBoxAndTheRightPassword()
    {
        // The Terms box is not ticked yet, so Login only plays the box's tween once and logs no
        // one in.
        Run(ShowLogin, "type UI/Login/Form/Email demo@shop.example",
            "type UI/Login/Form/Password demo1234|call UI UIManager.Login|wait 1");
        Assert.Equal(1, Get<TweenScale>("UI/Login/Form/Terms").timesPlayedForward);
        Assert.Null(AppRoot.Instance.user.id);

        // The tap ticks Terms. A wrong password then shows the error, keeps the tick and writes no
        // user file.
        Run("tap UI/Login/Form/Terms|type UI/Login/Form/Password wrong|call UI UIManager.Login|wait 1");
        Assert.Equal("Login failed. There are no user with such password", Text("UI/Login/Form/Error"));
        Assert.True(Shown("UI/Login/Form/Terms/Tick"));
        Assert.False(File.Exists(UserFile));

        Run("type UI/Login/Form/Password demo1234|call UI UIManager.Login|wait 1");
        Assert.True(Shown("UI/Welcome") && !Shown("UI/Login"));
        Assert.Equal("Welcome Backer Demo", Text("UI/Welcome/Greeting"));
        Assert.Equal(("1", "Demo"), (AppRoot.Instance.user.id, AppRoot.Instance.user.first_name));
        Assert.Contains("\"mail\":\"demo@shop.example\"", File.ReadAllText(UserFile));
    }

    [Fact]
    public void RegisterChecksEmailBoxAndServerThenLogsIn()
    {
        Run(ShowLogin, "call UI UIManager.SwitchToLoginOrRegister");
        Assert.True(Shown("UI/Login/Register") && !Shown("UI/Login/Form"));
        Run("type UI/Login/Register/Email not-an-email|call UI UIManager.Register");
        Assert.Equal("Oops, something has gone wrong", Text("UI/Login/Register/Error"));

        // With valid fields but no tick, Register plays the tween and clears the earlier error.
        Run("type UI/Login/Register/Email demo@shop.example|type UI/Login/Register/Password pass1234",
            "type UI/Login/Register/FirstName Ann|type UI/Login/Register/LastName Lee|call UI UIManager.Register");
        Assert.Equal(1, Get<TweenScale>("UI/Login/Register/Terms").timesPlayedForward);
        Assert.Equal("", Text("UI/Login/Register/Error"));
        // The demo address is already registered, and the server's refusal shows as the generic
        // error.
        Run("tap UI/Login/Register/Terms|call UI UIManager.Register|call UI UIManager.RegisterWithSubscription|wait 1");
        Assert.Equal("Oops, something has gone wrong", Text("UI/Login/Register/Error"));
        Assert.Null(AppRoot.Instance.user.id);

        // A new address first brings up the subscribe choice, and no user exists until a choice is
        // made.
        Run("type UI/Login/Register/Email ann@shop.example|call UI UIManager.Register|wait 1");
        Assert.True(Shown("UI/Login/Subscribe") && AppRoot.Instance.user.id == null);
        Run("call UI UIManager.RegisterWithoutSubscription|wait 1");
        Assert.True(Shown("UI/Welcome") && !Shown("UI/Login"));
        Assert.Equal("Welcome", Text("UI/Welcome/Greeting"));
        // Ann gets id 2 because the server gives the highest id plus one and the seeded demo user
        // is 1.
        Assert.Equal(("2", "Ann", "ann@shop.example"), (AppRoot.Instance.user.id, AppRoot.Instance.user.first_name, AppRoot.Instance.user.mail));
        JsonNode ann = ServerData("users").Single(u => (string)u["id"] == "2");
        // subscribe is false because registration went through RegisterWithoutSubscription.
        Assert.Equal(("ann@shop.example", "Lee", false), ((string)ann["mail"], (string)ann["last_name"], (bool)ann["subscribe"]));
        Assert.Contains("\"id\":\"2\"", File.ReadAllText(UserFile));

        Run("call UI UIManager.SwitchToLoginOrRegister");
        Assert.True(Commands.Find("UI/Login/Form").activeSelf && !Commands.Find("UI/Login/Register").activeSelf);
        Assert.Equal("1", Run("call UI UIManager.SubscribeSocial|call AppRoot AppRoot.wantToSubscribe"));
        Assert.Equal("0", Run("call UI UIManager.DoNotSubscribeSocial|call AppRoot AppRoot.wantToSubscribe"));
    }

    [Fact]
    public void LogOutLetsTheModelGoAndResetsTheInputs()
    {
        Run(LogIn, "call UI UIManager.WelcomeToCollections|tap UI/Collections/Simplefit|wait 1|tap UI/Models/Scroll/Grid/Item(Clone)|wait 1");
        Assert.Equal("Fit(Clone)", ModelConfig.Instance.currentModel.name);
        Assert.True(File.Exists(UserFile));

        // Logging out drops the model, resets the inputs to their placeholder and deletes the
        // saved user file.
        Run("call UI UIManager.LogOut|wait 0.5");
        Assert.True(ModelConfig.Instance.currentModel == null);
        Assert.Null(Commands.Find("OwnFones_Back").transform.parent);
        Assert.True(Shown("UI/Login/Form") && !Shown("UI/Config") && !Shown("UI/Welcome"));
        Assert.Equal(("", "Email address"), (Get<UIInput>("UI/Login/Form/Email").value, Text("UI/Login/Form/Email/Label")));
        Assert.Equal("", Get<UIInput>("UI/Login/Form/Password").value);
        Assert.False(File.Exists(UserFile));
        // With no saved user, opening the window again ends on the login form, and the greeting is
        // back to plain "Welcome".
        Run("call UI UIManager.HideLoginWindow|call UI UIManager.ShowLoginWindow|wait 2");
        Assert.True(Shown("UI/Login") && !Shown("UI/Welcome"));
        Assert.Equal("Welcome", Text("UI/Welcome/Greeting"));
    }

    [Fact]
    public void BackerGreetingNamesTheBacker()
    {
        // Before any login the greeting has no name; only a backer's login adds it.
        Assert.Equal("Welcome", Text("UI/Welcome/Greeting"));
        Run(LogIn);
        Assert.Equal("Welcome Backer Demo", Run("call UI/Welcome/Greeting UILabel.text"));
    }
}
