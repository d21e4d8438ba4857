/*
 * Builds the part-selection grid for the current model. BuildPartList first clears old buttons,
 * then clones the template once per direct child of ModelConfig.Instance.currentModel, binding
 * each clone to that part and its index, labelling it with a 1-based number and starting its icon
 * load for the product. The grid is laid out again 0.2 s later. Disabling the list clears
 * part-button selection and hides the main camera's fourth child.
 */
using UnityEngine;
using System.Collections;

public class PartList : MonoBehaviour
{
	[HideInInspector]
	private static PartList mInstance;
	public GameObject template;



	private void OnEnable ()
	{	
	}

	private void OnDisable ()
	{
		UIManager.Instance.UnselectAllPartButtons ();
		if(Camera.main != null && Camera.main.transform!= null && Camera.main.transform.GetChild (3).gameObject != null)
		Camera.main.transform.GetChild (3).gameObject.SetActive (false);
	}
	
	public void BuildPartList (int productId)
	{
		ClearList ();

		if (ModelConfig.Instance.currentModel == null)
		{
			Debug.LogWarning ("FATAL: ModelConfig.Instance.currentModel is null");
			return;
		}
		for (int i = 0; i < ModelConfig.Instance.currentModel.transform.childCount; i++)
		{
			GameObject go = (GameObject)Instantiate (template);
			go.transform.parent = template.transform.parent;
			go.transform.localScale = Vector3.one;
			go.SetActive (true);
			go.GetComponent<ChoosePart> ().part = ModelConfig.Instance.currentModel.transform.GetChild (i);
			go.GetComponent<ChoosePart> ().partIndex = i;
			go.transform.GetChild (1).GetChild (0).GetComponent<UILabel> ().text = (i + 1).ToString ();
			StartCoroutine (go.GetComponent<ChoosePart> ().LoadIcon (productId));
		}
		StartCoroutine(MakeReposition());
	}

	IEnumerator MakeReposition ()
	{
		yield return new WaitForSeconds(0.2f);
		template.transform.parent.GetComponent<UIGrid> ().Reposition ();
	}


	public void ClearList ()
	{
		// Starts at 1, so the first child of the template's parent survives each clear.
		for (int i = 1; i < template.transform.parent.childCount; i++)
		{
			Destroy (template.transform.parent.GetChild(i).gameObject);
		}
	}

	public static PartList Instance
	{
		get { return mInstance; }
	}
	
	public PartList ()
	{
		mInstance = this;
	}
}
