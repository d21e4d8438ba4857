using UnityEngine;

public class SaveData : MonoBehaviour
{

    /// <summary>
    /// The selected archive item is resolved only under "My Account", so a save there targets that
    /// existing entry. Elsewhere archive stays null.
    /// </summary>
    private void SaveConfig()
    {
        ArchiveItem archive = null;

        if (UIManager.Instance.gamestate == "My Account")
        {
            ArchiveManager def = UIManager.Instance.archiveWindow.GetComponent<ArchiveManager>();

            int index = def.getSelectIndex();

            Transform b = UIManager.Instance.FindChildByIndex(index);

            if (b == null)
            {
                Debug.LogWarning("no child");
            }
            else
            {
                archive = b.gameObject.GetComponent<ArchiveItem>();
            }
        }

        ModelConfig.Instance.SaveModelData(gameObject.GetComponent<UIInput>().value, archive);
        UIManager.Instance.saveWindow.SetActive(false);
        UIManager.Instance.configWindow.SetActive(true);
        // Child 8 of the config window is hidden after both saving and cancelling.
        UIManager.Instance.configWindow.transform.GetChild(8).gameObject.SetActive(false);
    }

    public void Cancel()
    {
        UIManager.Instance.saveWindow.SetActive(false);
        UIManager.Instance.configWindow.SetActive(true);
        UIManager.Instance.configWindow.transform.GetChild(8).gameObject.SetActive(false);
    }
}
