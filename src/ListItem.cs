/*
 * One catalogue entry in the models list. It holds a productId, loads its preview icon from
 * model_d, and loads that product when clicked. setProductId must be called before LoadIcon or
 * OnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListItem : IconManager {
	
    [HideInInspector]
    public string collection;
    [HideInInspector]
    int productId; // id

    public void setProductId(int productId)
    {
        this.productId = productId;
    }

    public int getProductId()
    {
        return productId;
    }

    public void OnClick()
    {
        UIManager.Instance.setProductId(productId);

        // The palettes are reset to two CMK entries with value 0 before the id check, so they are
        // cleared even when the product is unknown and loading is skipped.
        ModelConfig.Instance.modelPalettes = new List<KeyValuePair<Palette, int>>(2) { new KeyValuePair<Palette, int>(Palette.CMK, 0), new KeyValuePair<Palette, int>(Palette.CMK, 0) };

        if (!AppRoot.Instance.model_d.ContainsKey(productId))
        {
            Debug.LogWarning("FATAL: no model for productId = " + productId);
            return;
        }

        StartCoroutine(RequestSender.Instance.LoadModel(productId, false));
    }

    public void LoadIcon()
    {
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

        StartCoroutine(LoadIcon(gameObject.transform.GetComponent<UITexture>(), item.previewImage));
    }
}
