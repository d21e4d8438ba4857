/*
 * Three seconds after enabling, moves the widget vertically to a percentage of the screen height.
 */
using UnityEngine;
using System.Collections;

public class PlaceWidget : MonoBehaviour
{

    public float percent;

    void OnEnable()
    {
        StartCoroutine(Place());
    }

    void Update()
    {

    }

    IEnumerator Place()
    {
        Debug.Log(transform.localPosition);

        yield return new WaitForSeconds(3);

        // For example, a percent of 25 on a 1000-pixel-high screen gives a yPos of 750.
        float yPos = (Screen.height / 100f) * (100 - percent);

        Debug.Log(Screen.height + " " + yPos);

        transform.localPosition = new Vector3(0, yPos, 0);

        Debug.Log(transform.localPosition);
    }
}
