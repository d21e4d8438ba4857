/*
 * On click, swaps the selected part's material while keeping its current color, then records the
 * change.
 */
using UnityEngine;

public class ChangeMat : MonoBehaviour
{
    public Material material;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        // The color is read before SetMat and reapplied after it, so the part keeps the color it
        // had before the swap.
        Color prevColor = ModelConfig.Instance.GetColor(ModelConfig.Instance.selectedPart);
        ModelConfig.Instance.SetMat(ModelConfig.Instance.selectedPart, material);
        ModelConfig.Instance.SetColor(ModelConfig.Instance.selectedPart, prevColor);
        ModelConfig.Instance.RememberChange();
    }
}
