using UnityEngine;
using System.Collections.Generic;

public class FAQManager : MonoBehaviour {

	public CollapseFAQ FAQCollapseTemplate;
	// Use this for initialization
	void Start () {
	
	}

    public void PopulateFAQ()
    {
        List<CollapseFAQ> FAQmems = new List<CollapseFAQ>();
	    for(int i = 0; i < 5; i++)
        {
       		CollapseFAQ ail = Instantiate(FAQCollapseTemplate) as CollapseFAQ;
			ail.transform.parent = transform;
            ail.transform.localPosition = Vector3.zero;
			ail.transform.localScale = Vector3.one;
			
            UIWidget aile = ail.GetComponent<UIWidget>();
            // Stretch each item to this object's left and right edges; ResetAnchors and
            // UpdateAnchors apply the new anchors at once instead of on a later frame.
            aile.leftAnchor.Set( transform, 0f, 0f );
            aile.rightAnchor.Set( transform, 0f, 0f );
			aile.ResetAnchors();
			aile.UpdateAnchors();
            UIAnchor aila = ail.GetComponent<UIAnchor>();
			// The first item anchors to this object. Later items anchor to the Answer of the item
			// before them.
			if(i == 0)
			{
            	aila.container = this.gameObject;
			}else
			{
				aila.container = FAQmems[i - 1].Answer.gameObject;
			}

            FAQmems.Add(ail);
        }
    }
}
