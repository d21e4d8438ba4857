/*
 * A clickable help-center entry that stores its ZenDeskType, id and parent id, and raises Pressed
 * with itself as source when OnClick arrives.
 */
using UnityEngine;

public class HelpCenterInteractive : MonoBehaviour {


    public UISprite body;
    public UILabel label;
    public ZenDeskLib.ZenDeskType zenDeskType;
    public int id;
    public int parentId;
    public delegate void PressedEventHandler(object source, System.EventArgs args);
    public event PressedEventHandler Pressed;
    void OnClick()
    {
        OnPressed();
    }
    protected virtual void OnPressed()
    {
        if (Pressed != null)
            Pressed(this, new System.EventArgs());
    }
    
    
}
