using UnityEngine;

/// <summary>
/// One FAQ entry: a click on the question shows or hides its answer.
/// </summary>
public class CollapseFAQ : MonoBehaviour {

	public UILabel QuestionText;
	public UILabel answerText;
	public Transform Answer;

	void OnClick(){
		Answer.gameObject.SetActive(!Answer.gameObject.activeSelf);
	}
}
