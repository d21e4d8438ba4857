using UnityEngine;
using System.Collections.Generic;

public class FAQManager : MonoBehaviour {

	public CollapseFAQ FAQCollapseTemplate;
	// Use this for initialization
	void Start () {
	
	}

    public void PopulateFAQ()
    {
        List<CollapseFAQ> items = new List<CollapseFAQ>();
	    for(int i = 0; i < 5; i++)
        {
       		CollapseFAQ item = Instantiate(FAQCollapseTemplate) as CollapseFAQ;
			item.transform.parent = transform;
            item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			
            UIWidget widget = item.GetComponent<UIWidget>();
            // Stretch each item to this object's left and right edges; ResetAnchors and
            // UpdateAnchors apply the new anchors at once instead of on a later frame.
            widget.leftAnchor.Set( transform, 0f, 0f );
            widget.rightAnchor.Set( transform, 0f, 0f );
			widget.ResetAnchors();
			widget.UpdateAnchors();
            UIAnchor anchor = item.GetComponent<UIAnchor>();
			// The first item anchors to this object. Later items anchor to the Answer of the item
			// before them.
			if(i == 0)
			{
            	anchor.container = this.gameObject;
			}else
			{
				anchor.container = items[i - 1].Answer.gameObject;
			}

            items.Add(item);
        }
    }
}
