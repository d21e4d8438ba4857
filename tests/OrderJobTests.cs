/*
 * Tests buying, the order status screen and the back key as a logged-in user. The server's stored
 * JSON is read back through ServerData. The constructor logs in, and Stages reads which of the
 * four tracker frames are lit. One test also posts to the order status endpoint directly with
 * HttpClient, without a token. Most tests compare label texts, camera state and server records
 * after each Run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Buying, order status, the back key.
public class OrderJobTests : JobTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with a fresh login.
    /// </summary>
    public OrderJobTests()
    {
        Run(LogIn);
    }

    static bool[] Stages()
    {
        // Returns one flag per stage in the order Ordered, Printing, Shipped, Delivered. A frame
        // counts as lit when its sprite is "frame_on", so {true, true, false, false} means the
        // first two stages are lit.
        return new[] { "Ordered", "Printing", "Shipped", "Delivered" }.Select(s => Get<UISprite>("UI/Orders/Tracker/" + s + "/Frame").spriteName == "frame_on").ToArray();
    }

    [Fact]
    public void BuyNeedsTheBoxAndPlacesAnUnpaidOrder()
    {
        Run("call UI UIManager.WelcomeToCollections|tap UI/Collections/Brand|wait 1|tap UI/Models/Scroll/Grid/Item(Clone)|wait 1",
            "call UI UIManager.ShowBuyWindow");
        Assert.Equal(("StarTrek", "StarTrek", "$ 379"), (Text("UI/Buy/Panel/Header/Title"), Text("UI/Buy/Panel/Body/Info/Name"), Text("UI/Buy/Panel/Body/Info/Price")));
        Assert.Same(Camera.main.targetTexture, Get<UITexture>("UI/Buy/Panel/Body/Preview/Image").mainTexture);
        Assert.True(Camera.main.orthographic && !Shown("UI/Config"));

        // The first Buy, with the terms not yet accepted, only plays the terms tween forward once
        // and adds no order, so the server still holds three.
        Run("call UI UIManager.Buy");
        Assert.Equal(1, Get<TweenScale>("UI/Buy/Panel/Terms").timesPlayedForward);
        Assert.Equal(3, ServerData("orders").Count);
        // Accepting the terms and calling Buy again places order 3003 after half a second.
        Run("tap UI/Buy/Panel/Terms|call UI UIManager.Buy|wait 0.5");
        Assert.Equal("Order 3003 placed", Text("UI/Message"));
        JsonNode order = ServerData("orders").Single(o => (int)o["order_number"] == 3003);
        // The new order is stored as pending for user "1", with the product id of the chosen
        // model.
        Assert.Equal(("1", "pending", 7), ((string)order["user_id"], (string)order["status"], (int)order["models"][0]["product_id"]));

        Run("call UI UIManager.BackFromBuy");
        // Leaving the buy window turns the main camera back to perspective and removes its render
        // texture, which the preview image was showing.
        Assert.True(!Camera.main.orthographic && Camera.main.targetTexture == null);
        Assert.True(Shown("UI/Config") && !Shown("UI/Buy"));
    }

    [Fact]
    public void OrderRowsTrackerAndCustomisingAnOrder()
    {
        Run("call UI UIManager.WelcomeToOrderStatus|wait 0.5");
        Assert.Equal(6, Commands.Find("UI/Orders/Models/Grid").transform.childCount);
        // The user's id without their login's access token gets none of their orders.
        using HttpClient http = new HttpClient();
        HttpResponseMessage noTokenReply = http.Send(new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + "/OrderStatus/order_status_ex.php") {
            Content = new FormUrlEncodedContent(new Dictionary<string, string> { ["user_id"] = "1" }) });
        Assert.DoesNotContain("Harbour Road", new StreamReader(noTokenReply.Content.ReadAsStream()).ReadToEnd());
        // No row has been tapped yet, but the labels already show the backer order, so opening the
        // screen selects an order.
        Assert.Equal(("Order as Backer", "1001"), (Text("UI/Orders/Status"), Text("UI/Orders/Number")));
        Run("tap UI/Orders/Models/Grid/2");
        Assert.Equal("Not Customized Yet", Text("UI/Orders/Message"));
        // Backer and processing orders light two stages, while a pending order lights only the
        // first.
        Assert.Equal(new[] { true, true, false, false }, Stages());
        Run("tap UI/Orders/Models/Grid/4");
        Assert.Equal(("Online Order", "processing"), (Text("UI/Orders/Status"), Text("UI/Orders/Number")));
        Assert.Equal(new[] { true, true, false, false }, Stages());
        Run("tap UI/Orders/Models/Grid/5");
        Assert.Equal(("Online Order", "pending"), (Text("UI/Orders/Status"), Text("UI/Orders/Number")));
        Assert.Equal(new[] { true, false, false, false }, Stages());

        // Tapping row 2 before going to the collections makes the next model chosen a
        // customisation of that order.
        Run("tap UI/Orders/Models/Grid/2|call UI UIManager.OrderStatusToCollections|wait 1");
        Assert.Equal("JEWELRY [909090]$349 & up", Text("UI/Models/Header/Title"));
        Run("tap UI/Models/Scroll/Grid/Item(Clone)#1|wait 1");
        Assert.Equal("Art Novo(Clone)", ModelConfig.Instance.currentModel.name);
        // While an order is being customised, the footer button reads Customize instead of Buy.
        Assert.Equal("Customize", Text("UI/Config/Footer/Buy/Label"));
        // Buying while customising an order saves the changed part and colour to the order, which
        // is reported as "Order design updated".
        Run("tap UI/Config/Parts/Grid/Part(Clone)#1|tap UI/Config/Colors/Swatches/3|call UI UIManager.ShowBuyWindow");
        Assert.Equal("Order design updated", Text("UI/Message"));
        string look = Run("call UI/Orders/Models/Grid/2 OrderStatusView.getConfigJson");
        Assert.StartsWith("{\"materials\":[\"Plastic_Matte\"", look);
        Assert.Contains("\"colors\":[{\"r\":1,\"g\":0,\"b\":1}", look);
        // The order row's config JSON and config id must match the record the server stores for
        // the backer's second model, so the update was saved under the same config.
        Assert.Equal("4", Run("call UI/Orders/Models/Grid/2 OrderStatusView.getConfigId"));
        JsonNode model = ServerData("backers")[0]["models"][1];
        Assert.Equal((4, 5, look), ((int)model["config_id"], (int)model["product_id"], (string)model["config_json"]));

        Run("call UI UIManager.BackToModelChoose|call UI UIManager.ModelsToCollections");
        // Backing out of the models list while customising returns to the order status screen, not
        // to the collections.
        Assert.True(Shown("UI/Orders") && !Shown("UI/Models"));
        // Left for the welcome screen, the order is customised no more.
        Run("call UI UIManager.OrderStatusToWelcome|call UI UIManager.WelcomeToHelp|call UI UIManager.EndRecordingPartOfUI",
            "tap UI/Collections/Simplefit|wait 1|tap UI/Models/Scroll/Grid/Item(Clone)|wait 1");
        // Leaving through the welcome screen ends customising, so the footer shows Buy again.
        Assert.Equal("Buy", Text("UI/Config/Footer/Buy/Label"));
        Run("call UI UIManager.WelcomeToOrderStatus|tap UI/Orders/Models/Grid/2|call UI UIManager.OrderStatusToCollections|call UI UIManager.CollectionsToWelcome",
            "call UI UIManager.WelcomeToHelp|call UI UIManager.EndRecordingPartOfUI|tap UI/Collections/Simplefit|wait 1|tap UI/Models/Scroll/Grid/Item(Clone)|wait 1");
        // The second route goes through the collections and the welcome screen, and it must also
        // end customising.
        Assert.Equal("Buy", Text("UI/Config/Footer/Buy/Label"));
    }

    [Fact]
    public void TheNextUserSeesTheirOwnOrders()
    {
        // Fills in the registration form and ends with the email field, so each use appends its
        // own address before Orders submits.
        const string Register = "type UI/Login/Register/Password pass1234|type UI/Login/Register/FirstName Robin|type UI/Login/Register/LastName Lee|" +
            "tap UI/Login/Register/Terms|type UI/Login/Register/Email ";
        const string Orders = "|call UI UIManager.Register|call UI UIManager.RegisterWithSubscription|wait 1|call UI UIManager.WelcomeToOrderStatus|wait 0.5";
        // The first user selects order 5 and logs out, and a second account then registers. The
        // orders screen must show the second user's own backer order, not the first user's
        // selection.
        Run("call UI UIManager.WelcomeToOrderStatus|wait 0.5|tap UI/Orders/Models/Grid/5|call UI UIManager.ArchiveToWelcome|call UI UIManager.LogOut|wait 1",
            ShowLogin, "call UI UIManager.SwitchToLoginOrRegister", Register + "backer2@shop.example" + Orders);
        Assert.Equal(("Order as Backer", "1002"), (Text("UI/Orders/Status"), Text("UI/Orders/Number")));
        // The register panel stays chosen.
        Run("call UI UIManager.ArchiveToWelcome|call UI UIManager.LogOut|wait 1", ShowLogin, Register + "new@shop.example" + Orders);
        // An account registered just now gets an empty notice on the orders screen.
        Assert.Equal("", Text("UI/Orders/Notice"));
    }

    [Fact]
    public void BackKeyLeavesOrderStatusAndCompare()
    {
        // Escape on the order status screen returns to the welcome screen, and on the compare
        // screen it returns to the collections.
        Run("call UI UIManager.WelcomeToOrderStatus|wait 0.5|key Escape");
        Assert.True(Shown("UI/Welcome") && !Shown("UI/Orders"));
        Run("call UI UIManager.WelcomeToCollections|call UI UIManager.CollectionsToCompare|key Escape");
        Assert.True(Shown("UI/Collections") && !Shown("UI/Compare"));
    }
}
