/*
 * Opens the models list for the chosen collection. It swaps the collections window for the models
 * window, builds the list, then writes a title and price into the header label. That label is
 * found by position, as child 2 of the window's first child.
 */
using UnityEngine;

public class CollectionChooser : MonoBehaviour {

	public AppRoot.Collections collection;

	public void OnClick(){
		UIManager.Instance.collectionsWindow.SetActive(false);
		UIManager.Instance.modelsWindow.SetActive(true);
		ListManager.Instance.BuildList(collection);

		// Any collection not matched below keeps whatever header text was already there.
		if(collection == AppRoot.Collections.Simplefit){
			UIManager.Instance.modelsWindow.transform.GetChild(0).GetChild(2).GetComponent<UILabel>().text = "FIT [909090]$299";
		}

		if(collection == AppRoot.Collections.Smartfit){
			UIManager.Instance.modelsWindow.transform.GetChild(0).GetChild(2).GetComponent<UILabel>().text = "SMART FIT [909090]$349";
		}

		if (collection == AppRoot.Collections.Jewelry)
		{
		    UIManager.Instance.modelsWindow.transform.GetChild(0).GetChild(2).GetComponent<UILabel>().text =
		        "JEWELRY [909090]$349 & up";
		}

        if (collection == AppRoot.Collections.Brand)
        {
            UIManager.Instance.modelsWindow.transform.GetChild(0).GetChild(2).GetComponent<UILabel>().text =
                "BRAND [909090]$349 & up";
        }


    }
}
