/*
 * Tests that BackEnd.json_decode fills each of an OrderStatus's backer, celery and online parts
 * only when the reply carries it as an object. It also checks that getLogStr can describe a reply
 * that lacks some parts. Even text that isn't JSON must still give an OrderStatus, because the
 * first test reads its parts straight away.
 */
using Xunit;

// BackEnd.json_decode reads the order status reply part by part.
public class BackEndDecodeTests
{
    /// <summary>
    /// Each row gives a reply, whether backer should be set and whether online should be set. No
    /// row carries a celery object, so celery is expected to be null every time.
    /// </summary>
    [Theory]
    [InlineData("{\"backer\":{\"backer_number\":7}}", true, false)]
    [InlineData("{\"online\":{\"orders\":[]}}", false, true)]
    [InlineData("{\"backer\":null,\"celery\":null,\"online\":null}", false, false)]
    [InlineData("not json", false, false)]
    public void MissingOrNullPartsStayNull(string reply, bool backer, bool online)
    {
        // The returned object is dereferenced below, so json_decode must not return null even for
        // the "not json" row.
        BackEnd.OrderStatus os = BackEnd.json_decode(reply);
        Assert.Equal(backer, os.backer != null);
        Assert.Null(os.celery);
        Assert.Equal(online, os.online != null);
    }

    [Fact]
    public void AllThreePartsAndModelFieldsAreRead()
    {
        // One reply holding all three parts, with every model field filled in. It includes
        // shipping_country0, a key only the celery part has.
        BackEnd.OrderStatus os = BackEnd.json_decode(
            "{\"backer\":{\"message\":\"hi\",\"backer_number\":12,\"shipping_country\":\"DE\",\"shipping_amount\":\"5\"," +
            "\"models\":[{\"category\":\"Smartfit\",\"shipping_address\":\"A st\",\"config_id\":4,\"product_id\":9," +
            "\"config_json\":\"{}\",\"config_image_guid\":\"g1\"}]}," +
            "\"celery\":{\"order_number\":33,\"shipping_country0\":\"FR\",\"shipping_amount\":\"6\"}," +
            "\"online\":{\"warning\":\"w\",\"message\":\"m\",\"orders\":[{\"order_number\":44,\"status\":\"processing\"," +
            "\"shipping_description\":\"post\",\"shipping_address\":\"B st\",\"models\":[{\"product_id\":2}]}]}}");

        Assert.Equal(12, os.backer.backer_number);
        Assert.Equal("hi", os.backer.message);
        Assert.Equal("DE", os.backer.shipping_country);
        BackEnd.Model m = Assert.Single(os.backer.models);
        Assert.Equal(("Smartfit", "A st", 4, 9, "{}", "g1"),
            (m.category, m.shipping_address, m.config_id, m.product_id, m.config_json, m.config_image_guid));
        Assert.Equal((33, "FR", "6"), (os.celery.order_number, os.celery.shipping_country0, os.celery.shipping_amount));
        // The celery part has no models key, yet its list comes back empty rather than null.
        Assert.Empty(os.celery.models);
        Assert.Equal(("w", "m"), (os.online.warning, os.online.message));
        BackEnd.OnlineOrder o = Assert.Single(os.online.orders);
        Assert.Equal((44, "processing", "post", "B st"), (o.order_number, o.status, o.shipping_description, o.shipping_address));
        Assert.Equal(2, o.models[0].product_id);
        // That online model gave only product_id, so its string fields stay null. This differs
        // from lists, which become empty.
        Assert.Null(o.models[0].config_json);
    }

    // OrderStatusBackend logs every decoded reply, so a partial one must not break the log line.
    [Fact]
    public void LogOfPartialReplyDoesNotThrow()
    {
        // The celery part is absent and online has no orders key, so the log has to report both
        // without a null list.
        string log = BackEnd.getLogStr(BackEnd.json_decode("{\"backer\":{\"backer_number\":1},\"online\":{\"message\":\"m\"}}"));
        Assert.Contains("Backer #1", log);
        Assert.Contains("Celery: none", log);
        Assert.Contains("Online: 0 order(s)", log);
    }
}
