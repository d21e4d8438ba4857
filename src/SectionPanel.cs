using UnityEngine;
using ZenDeskLib;

/// <summary>
/// A panel under Content. type tells NavigateBack which level it holds, and id and parentId are set
/// by BuildSubpanel.
/// </summary>
public class SectionPanel : MonoBehaviour {

    public UILabel label;
    public int parentId, id;
    public ZenDeskType type;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
