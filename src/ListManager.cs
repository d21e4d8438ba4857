/*
 * Fills a UIGrid with one clone of a template row for each model entry whose collection name
 * matches the requested collection. It then sets the grid's columns from the screen width and
 * repositions the grid after a short delay. Clones go under the template's parent, where child 0
 * is the row that ClearList keeps and AdjustGridToScreen measures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // for list;
using UnityEngine.UI;

public class ListManager : MonoBehaviour  {

    public AppRoot.Collections collection;

    private static ListManager mInstance;

	public GameObject scrollView;
    public GameObject template;
    public UIGrid grid;

    /// <summary>
    /// Each construction overwrites the static, so Instance returns the most recently constructed
    /// ListManager.
    /// </summary>
    public ListManager() {
        // constructor
        mInstance = this;
    }

    public static ListManager Instance {
        get { return mInstance; }
    }


    public void BuildList(AppRoot.Collections col) {
        scrollView.transform.position = Vector3.zero;

        string collectionName = col.ToString();

        foreach (KeyValuePair<int,AppRoot.theItem> item in AppRoot.Instance.model_d) {
            int productId = item.Key;
            AppRoot.theItem data = item.Value;

            // Compares the entry's collection string with the enum value's name, so both must be
            // spelled the same way.
            if (data.collection != collectionName) { continue; }

            GameObject clone = (GameObject) Instantiate(template);
            clone.transform.parent = template.transform.parent;
            clone.SetActive(true);
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;

            // The product id is set before LoadIcon runs.
            ListItem listItem = clone.AddComponent<ListItem>(); 
            listItem.setProductId(productId);

            clone.transform.GetChild(0).GetComponent<UILabel>().text = data.name;

            listItem.LoadIcon();
        }

        AdjustGridToScreen();
    }

    public void ClearList() {
		// Starts at 1 so child 0 is kept. Destroy takes effect at the end of the frame, so
		// childCount does not shrink during the loop.
		for(int i = 1; i< template.transform.parent.childCount; i++){
			Destroy(template.transform.parent.GetChild(i).gameObject);
		}
    }

    IEnumerator MakeReposition()
    {
		// wait for width calc
        yield return new WaitForSeconds (.3f);
        grid.Reposition();
    }


	public void AdjustGridToScreen() {
		// Gives the visible width in UI units divided by the cell width, with the int steps done
		// first. For example, activeHeight 720 on a 1920x1080 screen gives 720*1920/1080 = 1280,
		// and 1280 / 200 = 6.4, which is truncated to 6.
		int maxlines = (int)(template.transform.parent.GetChild(0).GetComponent<UITexture>().root.activeHeight * Screen.width / Screen.height / grid.cellWidth);

		grid.maxPerLine = maxlines;

		StartCoroutine(MakeReposition());
	}
}
