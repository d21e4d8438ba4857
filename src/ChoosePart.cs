/*
 * Part-selection buttons. A click makes this button's part the selected part, switches the config
 * window between the back-part panel and the color panel, and toggles this button on or off.
 * Turning a button on turns off every sibling, recolors its background and number child, and
 * prepares the palette manager's grid: silicon items for the back part, otherwise items of the
 * first model palette. LoadIcon is a coroutine that checks a product id and this button's
 * partIndex against AppRoot's model table before starting the two-argument icon loader for child
 * 0's texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChoosePart : IconManager
{
    /// <summary>
    /// Background colors for the two states; the number colors apply to the sprite on child index
    /// 1.
    /// </summary>
    public Color inactiveColor;
    public Color activeColor;
    public Color numberInactive;
    public Color numberActive;
    /// <summary>
    /// The model part this button selects; its name decides whether the back-part path is taken.
    /// </summary>
    public Transform part;
    /// <summary>
    /// Index into the product's partsImages array that LoadIcon uses.
    /// </summary>
    public int partIndex;
    private string[] imgNames;
    string imagepath;
    public GameObject colors;
    public GameObject footer;
    public GameObject palettePanel;
    /// <summary>
    /// Tracks whether this button is on, so a second click on it turns it off.
    /// </summary>
    bool isSelected;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetButtonActive()
    {
        GetComponent<UISprite>().color = activeColor;
        transform.GetChild(1).GetComponent<UISprite>().color = numberActive;

        if (part.name == "RallaNia_Back")
        {
            // The back part uses the silicon grid instead of a color palette.
            ModelConfig.Instance.paletteManager.BuildSiliconItemGrid();
        }
        else
        {
            // Only the first model palette is consulted; a Value of 0 shows the palette panel.
            if (ModelConfig.Instance.modelPalettes[0].Value == 0)
            {
                ModelConfig.Instance.paletteManager.ShowPalPanel();
            }

            // The grid is rebuilt when leaving the back part or when the shown palette differs
            // from the first model palette's Key, and left as is otherwise.
            if (ModelConfig.Instance.paletteManager.backSelected ||
                ModelConfig.Instance.paletteManager.currentPalette != ModelConfig.Instance.modelPalettes[0].Key)
            {
                ModelConfig.Instance.paletteManager.BuildPalItemGrid(ModelConfig.Instance.modelPalettes[0].Key);
            }
        }

        ModelConfig.Instance.paletteManager.gameObject.SetActive(true);
        ModelConfig.Instance.paletteManager.ShowPalItemGrid();

        colors.SetActive(true);
        palettePanel.SetActive(true);

        isSelected = true;
    }

    public void SetButtonInactive()
    {
        GetComponent<UISprite>().color = inactiveColor;
        transform.GetChild(1).GetComponent<UISprite>().color = numberInactive;

        ModelConfig.Instance.paletteManager.gameObject.SetActive(false);
        footer.SetActive(true);
        colors.SetActive(false);
        palettePanel.SetActive(false);

        isSelected = false;
    }

    void OnClick()
    {
        ModelConfig.Instance.selectedPart = part;

        if (part.name == "RallaNia_Back")
        {
            // Children 0 and 2 of the config window's second child are toggled opposite each
            // other: child 0 for ordinary parts, child 2 for the back part.
            UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            UIManager.Instance.configWindow.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            UIManager.Instance.configWindow.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
            // ChangeColorsUsed runs only for parts other than the back part.
            ModelConfig.Instance.ChangeColorsUsed();
        }

        // The sibling loop runs only when turning this button on; clicking an active button just
        // turns it off.
        if (!isSelected)
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                // Each child of the parent must have a ChoosePart component, or this call throws.
                if (transform.parent.GetChild(i).GetComponent<ChoosePart>() != this)
                {
                    transform.parent.GetChild(i).GetComponent<ChoosePart>().SetButtonInactive();
                }
                else
                {
                    // The stored index is the sibling index minus one, e.g. the child at i = 2
                    // stores 1.
                    ModelConfig.Instance.partIndex = i - 1;
                }
            }
            SetButtonActive();
        }
        else
        {
            SetButtonInactive();
        }
    }

    public IEnumerator LoadIcon(int productId)
    {
        // These guards log and end the coroutine without loading anything.
        if (productId <= 0)
        {
            Debug.LogWarning("FATAL: productId = " + productId + ": should be positive");
            yield break;
        }

        if (!AppRoot.Instance.model_d.ContainsKey(productId))
        {
            Debug.LogWarning("FATAL: no model for productId = " + productId);
            yield break;
        }

        AppRoot.theItem ti = AppRoot.Instance.model_d[productId];

        // An out-of-range partIndex logs a warning and dumps the item through print instead of
        // loading.
        if (partIndex < 0 || partIndex >= ti.partsImages.Length)
        {
            Debug.LogWarning("FATAL: partIndex = " + partIndex + ": out of range");
            ti.print(productId.ToString(), "\t");
        }
        else
        {
            // Starts the two-argument LoadIcon, which is not defined in this class, without
            // waiting for it to finish.
            StartCoroutine(LoadIcon(transform.GetChild(0).GetComponent<UITexture>(), ti.partsImages[partIndex]));
        }

        yield return null;
    }

}
