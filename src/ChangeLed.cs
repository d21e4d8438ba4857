/*
 * On click, sets the color of the Light on the first child of the model's LED object to this
 * component's color.
 */
using UnityEngine;

public class ChangeLed : MonoBehaviour
{
    public Color color;
	
    void OnClick()
    {
        ModelConfig.Instance.led.transform.GetChild(0).GetComponent<Light>().color = color;
    }
}
