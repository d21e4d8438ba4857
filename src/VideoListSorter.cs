/*
 * Rebuilds the video list in ArchiveManager each time this object is enabled.
 */
using UnityEngine;

public class VideoListSorter : MonoBehaviour {

	void OnEnable () {
		ArchiveManager.Instance.BuildVideodList();
	}
}
