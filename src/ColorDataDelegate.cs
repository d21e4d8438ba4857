/*
 * Declares a static, parameterless colorChange event that subscribers can attach to.
 */
using UnityEngine;

public class ColorDataDelegate : MonoBehaviour
{
    public delegate void ColorDataEvent();
    public static event ColorDataEvent colorChange;
}
