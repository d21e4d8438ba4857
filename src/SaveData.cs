/*
 * Saves or cancels the config-naming dialog, then returns to the config window with its ninth
 * child hidden.
 */
using UnityEngine;

public class SaveData : MonoBehaviour
{

    private void SaveConfig()
    {
        ArchiveItem archive = null;

        // An existing archive row is looked up, through ArchiveManager's selected index, only in
        // My Account. Elsewhere, or when no child is found, archive stays null and is passed to
        // SaveModelData as null.
        if (UIManager.Instance.gamestate == "My Account")
        {
            ArchiveManager archiveManager = UIManager.Instance.archiveWindow.GetComponent<ArchiveManager>();

            int index = archiveManager.getSelectIndex();

            Transform child = UIManager.Instance.FindChildByIndex(index);

            if (child == null)
            {
                Debug.LogWarning("no child");
            }
            else
            {
                archive = child.gameObject.GetComponent<ArchiveItem>();
            }
        }

        ModelConfig.Instance.SaveModelData(gameObject.GetComponent<UIInput>().value, archive);
        UIManager.Instance.saveWindow.SetActive(false);
        UIManager.Instance.configWindow.SetActive(true);
        UIManager.Instance.configWindow.transform.GetChild(8).gameObject.SetActive(false);
    }

    public void Cancel()
    {
        UIManager.Instance.saveWindow.SetActive(false);
        UIManager.Instance.configWindow.SetActive(true);
        UIManager.Instance.configWindow.transform.GetChild(8).gameObject.SetActive(false);
    }
}
