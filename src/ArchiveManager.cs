using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// My Account: the grid of saved designs, the selected one, and the list of uploaded videos.
/// </summary>
public class ArchiveManager : MonoBehaviour
{
    private static ArchiveManager mInstance;

    public UILabel header;
    public UIGrid grid;
    public UIGrid videosGrid;

    int selectIndex;

    public ArchiveManager()
    {
        mInstance = this;
    }

    public static ArchiveManager Instance
    {
        get { return mInstance; }
    }

    public void setSelectIndex(int selectIndex)
    {
        this.selectIndex = selectIndex;
    }

    public int getSelectIndex()
    {
        return selectIndex;
    }

    /// <summary>
    /// One row per video, newest first, cloned from the template at child 0.
    /// </summary>
    public void BuildVideodList()
    {
        ClearRows(videosGrid.transform);

        List<AppRoot.theVideo> videos = new List<AppRoot.theVideo>(AppRoot.Instance.videoList);
        videos.Sort((a, b) => b.date.CompareTo(a.date));

        foreach (AppRoot.theVideo video in videos)
        {
            GameObject row = AddRow(videosGrid.transform);
            string fileName = video.path.Substring(video.path.LastIndexOf('/') + 1);
            row.transform.GetChild(0).GetComponent<UILabel>().text = video.date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + "  " + fileName;
        }
        videosGrid.Reposition();
    }

    /// <summary>
    /// Rows after the template (child 0) are hidden at once, so Reposition skips them, and
    /// destroyed at the end of the frame.
    /// </summary>
    public void ClearRows(Transform list)
    {
        for (int i = 1; i < list.childCount; i++)
        {
            list.GetChild(i).gameObject.SetActive(false);
            Destroy(list.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// A shown copy of the template (child 0) as the list's last row.
    /// </summary>
    public GameObject AddRow(Transform list)
    {
        GameObject row = (GameObject)Instantiate(list.GetChild(0).gameObject);
        row.transform.parent = list;
        row.transform.localPosition = Vector3.zero;
        row.transform.localScale = Vector3.one;
        row.SetActive(true);
        return row;
    }
}
