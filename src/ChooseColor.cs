/*
 * On click, applies this swatch's color to the selected part and records which sibling swatch
 * indices matched the part's color before and after, then records the change.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseColor : MonoBehaviour
{
    public bool forBackPart;
    public Color c;
    public List<AppRoot.Colors> colorsNeeded;

    void Start()
    { }
    
    void OnClick()
    {
        // Every sibling must carry a ChooseColor. The match uses exact Color equality, and if
        // several swatches share a color, the last one wins.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).GetComponent<ChooseColor>().c == ModelConfig.Instance.GetColor(ModelConfig.Instance.selectedPart))
            {
                Debug.Log("ColorIndex = " + i);
                ModelConfig.Instance.colorIndex_prev = i;
            }
        }

        ModelConfig.Instance.SetColor(ModelConfig.Instance.selectedPart, c);

        // The index is found again after SetColor from the part's actual color, not taken to be
        // this swatch's own index.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).GetComponent<ChooseColor>().c == ModelConfig.Instance.GetColor(ModelConfig.Instance.selectedPart))
            {
                ModelConfig.Instance.colorIndex_curr = i;
            }
        }

        ModelConfig.Instance.RememberChange();
    }
}
