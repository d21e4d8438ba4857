/*
 * Switches a tracking step widget between an active and an inactive look, and Start shows it
 * inactive. FrameSpriteNames needs at least two entries: index 0 is the active frame and index 1
 * the inactive one.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackingItem : MonoBehaviour
{
    public Color MainActiveColor;
    public Color AltActiveColor;
    public Color MainInactiveColor;
    public Color AltInactiveColor;

    public List<string> FrameSpriteNames;

    public UISprite frame;
    public UISprite icon;
    public UILabel label;

    public bool isActive;
    
    private void Start()
    {
        SetActivity(false);
    }

    public void SetActivity(bool isActivating)
    {
        isActive = isActivating;

        if (isActivating)
        {
            frame.spriteName = FrameSpriteNames[0];
            // In both states the frame and label share the main colour, while the icon takes the
            // alt colour.
            frame.color = MainActiveColor;
            label.color = MainActiveColor;
            icon.color = AltActiveColor;
        }
        else
        {
            frame.spriteName = FrameSpriteNames[1];
            frame.color = MainInactiveColor;
            label.color = MainInactiveColor;
            icon.color = AltInactiveColor;
        }
    }
}
