using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills the colour panel's swatch grids: configWindow child 1, its child 0 for the model's parts
/// and its child 2 for the back part's silicone.
/// </summary>
public class PaletteManager : MonoBehaviour
{
    public Palette currentPalette;
    public bool backSelected;
    public GameObject swatchTemplate; // UISprite + ChooseColor, cloned when a grid lacks items

    // CMK plus white and black; each colour lists the inks it is mixed from.
    static readonly Color[] cmkColors =
    {
        new Color(1f, 1f, 1f),
        new Color(0f, 0f, 0f),
        new Color(0f, 1f, 1f),
        new Color(1f, 0f, 1f),
        new Color(1f, 1f, 0f),
        new Color(1f, 0f, 0f),
        new Color(0f, 1f, 0f),
        new Color(0f, 0f, 1f),
        new Color(0.5f, 0.5f, 0.5f),
    };

    static readonly AppRoot.Colors[][] cmkInks =
    {
        new AppRoot.Colors[] { AppRoot.Colors.White },
        new AppRoot.Colors[] { AppRoot.Colors.Black },
        new AppRoot.Colors[] { AppRoot.Colors.Cyan },
        new AppRoot.Colors[] { AppRoot.Colors.Magenta },
        new AppRoot.Colors[] { AppRoot.Colors.Yellow },
        new AppRoot.Colors[] { AppRoot.Colors.Magenta, AppRoot.Colors.Yellow },
        new AppRoot.Colors[] { AppRoot.Colors.Cyan, AppRoot.Colors.Yellow },
        new AppRoot.Colors[] { AppRoot.Colors.Cyan, AppRoot.Colors.Magenta },
        new AppRoot.Colors[] { AppRoot.Colors.White, AppRoot.Colors.Black },
    };

    // Silicone needs no inks.
    static readonly Color[] siliconColors =
    {
        new Color(0.95f, 0.95f, 0.95f),
        new Color(0.1f, 0.1f, 0.1f),
        new Color(0.96f, 0.8f, 0.69f),
        new Color(0.55f, 0.6f, 0.65f),
    };

    /// <summary>
    /// ModelConfig reads both grids by index before any model loads; CMK is built last so
    /// backSelected ends false.
    /// </summary>
    void Start()
    {
        BuildSiliconItemGrid();
        BuildPalItemGrid(Palette.CMK);
    }

    public void BuildPalItemGrid(Palette palette)
    {
        FillGrid(UIManager.Instance.configWindow.transform.GetChild(1).GetChild(0), cmkColors, cmkInks, false);
        currentPalette = palette;
        backSelected = false;
    }

    public void BuildSiliconItemGrid()
    {
        FillGrid(UIManager.Instance.configWindow.transform.GetChild(1).GetChild(2), siliconColors, null, true);
        backSelected = true;
    }

    public void ShowPalPanel()
    {
        UIManager.Instance.configWindow.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void ShowPalItemGrid()
    {
        int gridIndex = backSelected ? 2 : 0;
        UIManager.Instance.configWindow.transform.GetChild(1).GetChild(gridIndex).GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the grid's children are reused in
    /// place and missing ones are cloned from the template.
    /// </summary>
    void FillGrid(Transform grid, Color[] colors, AppRoot.Colors[][] inks, bool forBackPart)
    {
        for (int i = 0; i < colors.Length; i++)
        {
            Transform item;
            if (i < grid.childCount)
            {
                item = grid.GetChild(i);
            }
            else
            {
                item = (Instantiate(swatchTemplate) as GameObject).transform;
                item.parent = grid;
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
            }
            item.name = "" + i;
            item.gameObject.SetActive(true);

            ChooseColor cc = item.GetComponent<ChooseColor>();
            cc.c = colors[i];
            cc.colorsNeeded = inks == null ? new List<AppRoot.Colors>() : new List<AppRoot.Colors>(inks[i]);
            cc.forBackPart = forBackPart;
            item.GetComponent<UISprite>().color = colors[i];
        }
        grid.GetComponent<UIGrid>().Reposition();
    }
}
