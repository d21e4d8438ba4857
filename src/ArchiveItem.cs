/*
 * Represents one saved configuration in the account archive grid. The setters fill in its ids,
 * JSON, image guid and hash, and display name. Start then loads its icon: the product's preview
 * image, or a per-config PNG when a config image guid is set. updateTexture caches the downloaded
 * image via SaveIcon and shows a trilinear-filtered copy. Clicking the item selects it in
 * ArchiveManager and reloads the product with the stored JSON. DeleteItem destroys it and asks the
 * server to delete the config, and OnDestroy removes it from its parent UIGrid.
 */
using UnityEngine;

public class ArchiveItem : IconManager
{

    int index;
    int configId;
    int productId;
    string configJson;
    string configImageGuid;
    string configImageSha1;
    string userIconName;
    bool purchased;

    public void setIndex(int index)
    {
        this.index = index;
    }

    public int getIndex()
    {
        return index;
    }

    public void setConfigId(int configId)
    {
        this.configId = configId;
    }

    public int getConfigId()
    {
        return configId;
    }

    public void setProductId(int productId)
    {
        this.productId = productId;
    }

    public int getProductId()
    {
        return productId;
    }

    public void setConfigJson(string configJson)
    {
        this.configJson = configJson;
    }

    public string getConfigJson()
    {
        return configJson;
    }

    public void setConfigImageGuid(string configImageGuid)
    {
        this.configImageGuid = configImageGuid;
    }

    public string getConfigImageGuid()
    {
        return configImageGuid;
    }

    public void setConfigImageSha1(string configImageSha1)
    {
        this.configImageSha1 = configImageSha1;
    }

    public string getConfigImageSha1()
    {
        return configImageSha1;
    }

    public void setUserIconName(string userIconName)
    {
        this.userIconName = userIconName;
    }

    public string getUserIconName()
    {
        return userIconName;
    }

    public void setPurchased(bool purchased)
    {
        this.purchased = purchased;
    }

    public bool getPurchased()
    {
        return purchased;
    }

    public void Start()
    {
        // Start reads productId, so setProductId must be called before the first frame. A zero or
        // negative id, or an id missing from model_d, logs a warning and leaves the icon unloaded.
        if (productId <= 0)
        {
            Debug.LogWarning("FATAL: productId = " + productId + ": should be positive");
            return;
        }

        if (!AppRoot.Instance.model_d.ContainsKey(productId))
        {
            Debug.LogWarning("FATAL: no model for productId = " + productId);
            return;
        }

        AppRoot.theItem item = AppRoot.Instance.model_d[productId];

        string url = item.previewImage;

        // A stored config image overrides the catalogue preview. The same guid names the cached
        // PNG in updateTexture, and configImageSha1 is handed to LoadIcon together with the URL.
        if (configImageGuid != null)
        {
            url = "https://mirilia.com/my_account_config_images_in_png_format/" + configImageGuid + ".png";
        }

        StartCoroutine(LoadIcon(gameObject.transform.GetComponent<UITexture>(), url, configImageSha1));
    }

    public void updateTexture(Texture2D t)
    {
        UITexture texture = gameObject.transform.GetComponent<UITexture>();

        SaveIcon(t.EncodeToPNG(), configImageGuid + ".png");

        int w = t.width;
        int h = t.height;

        // The pixels are copied into a new Texture2D before display, so the UITexture holds its
        // own texture rather than the one passed in.
        Color[] pixels = t.GetPixels(0, 0, w, h);
        Texture2D copy = new Texture2D(w, h);
        copy.SetPixels(pixels);
        copy.Apply();

        copy.filterMode = FilterMode.Trilinear;

        texture.mainTexture = copy;
        texture.width = 100;
        texture.height = 100;
        texture.MakePixelPerfect();
    }

    public void OnDestroy()
    {
        // This assumes the parent carries a UIGrid; removing the child and calling Reposition
        // closes the gap it leaves.
        UIGrid grid = transform.parent.gameObject.GetComponent<UIGrid>();
        grid.RemoveChild(transform);
        grid.Reposition();
    }

    public void DeleteItem()
    {
        // The row is removed locally without waiting for the server's delete request to finish.
        Destroy(gameObject);
        StartCoroutine(RequestSender.Instance.DeleteConfig(configId));
    }

    public void OnClick()
    {
        UIManager.Instance.setProductId(productId);

        ArchiveManager archiveManager = UIManager.Instance.archiveWindow.GetComponent<ArchiveManager>();
        // The selected index is what SaveData later reads through getSelectIndex to find the row
        // to overwrite.
        archiveManager.setSelectIndex(index);

        // Unlike ListItem, this passes the stored configJson to LoadModel.
        StartCoroutine(RequestSender.Instance.LoadModel(productId, false, configJson));

        ArchiveManager.Instance.header.text = userIconName;
    }
}
