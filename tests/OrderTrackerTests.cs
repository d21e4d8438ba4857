/*
 * Builds an OrderStatusManager scene by hand, without the app: a template and one order row under
 * Models/Grid, four tracking items and three joints. One engine step is then run before the
 * checks. Each case sets the row's type, status and order id and gives the number of lit stages
 * and the labels it expects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// OrderStatusManager lights the tracker stage and fills the labels for the selected order.
public class OrderTrackerTests : EngineTest
{
    /// <summary>
    /// The colours are given to the manager and then used to tell lit joints from unlit ones.
    /// </summary>
    static readonly Color Active = new Color(0, 1, 0), Passive = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Creates a named object with the component, and the object is attached under the parent only
    /// when a parent is given.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static TrackingItem Item(int i)
    {
        TrackingItem t = Make<TrackingItem>("Stage" + i);
        t.frame = Make<UISprite>("Frame", t.transform);
        t.icon = Make<UISprite>("Icon", t.transform);
        t.label = Make<UILabel>("Label", t.transform);
        // Each tracking item gets two frame sprite names to choose from.
        t.FrameSpriteNames = new List<string> { "on", "off" };
        return t;
    }

    [Theory]
    [InlineData("backer", null, 2, "Order as Backer", "B-7")]
    [InlineData("celery", null, 2, "Order in TryCelery", "B-7")]
    [InlineData("online", "processing", 2, "Online Order", "processing")]
    [InlineData("online", "pending", 1, "Online Order", "pending")]
    public void SelectedOrderSetsStageAndLabels(string type, string status, int stage, string title, string number)
    {
        EngineHost.BeginScene();
        OrderStatusManager osm = Make<OrderStatusManager>("OrderStatus");
        osm.models = new GameObject("Models");
        Transform grid = new GameObject("Grid").transform;
        grid.parent = osm.models.transform;
        // The template row comes first in the grid, ahead of the row that holds the order's data.
        Make<OrderStatusView>("Template", grid);
        OrderStatusView row = Make<OrderStatusView>("Row", grid);
        row.setConfigType(type);
        row.setOrderStatus(status);
        row.setOrder("B-7");
        osm.StatusGameObject = Make<UILabel>("Status").gameObject;
        osm.idemNumber = Make<UILabel>("Number").gameObject;
        osm.MessageGameObject = Make<UILabel>("Message").gameObject;
        osm.trackingItems = Enumerable.Range(0, 4).Select(Item).ToList();
        osm.joints = Enumerable.Range(0, 3).Select(i => Make<UISprite>("Joint" + i)).ToList();
        osm.ActiveColor = Active;
        osm.PassiveColor = Passive;
        // The scene is closed before one step is run, so the manager's setup and its first frame
        // have run before the checks.
        EngineHost.EndScene();
        EngineHost.Step();

        // Items below the stage count are active, and joints below the stage count minus one are
        // lit. With stage 2, items 0 and 1 are active and only joint 0 is lit. With stage 1, no
        // joint is lit.
        Assert.Equal(Enumerable.Range(0, 4).Select(i => i < stage), osm.trackingItems.Select(t => t.isActive));
        Assert.Equal(Enumerable.Range(0, 3).Select(i => i < stage - 1 ? Active : Passive), osm.joints.Select(j => j.color));
        Assert.Equal(title, osm.StatusGameObject.GetComponent<UILabel>().text);
        // Backer and celery rows show the order id "B-7", while online rows show their status in
        // the number label.
        Assert.Equal(number, osm.idemNumber.GetComponent<UILabel>().text);
    }
}
