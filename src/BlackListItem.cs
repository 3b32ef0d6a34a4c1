/*
 * Fills a confirmation label with a player name and wires the anchor's "Button" and "CloseBtn"
 * children to click handlers, both of which hide that anchor.
 */
using UnityEngine;

public class BlackListItem : MonoBehaviour
{
    private GameObject blackAchor;

    private string blackId;

    public UILabel blackLabel;

    public void ShowBlack(string name, string id, GameObject obj)
    {
        // The anchor is kept so either click handler can deactivate it later; both handlers skip
        // hiding when it is null.
        blackAchor = obj;
        blackId = id;

        blackLabel.text = GameLangrage.GetCharactor("373") + "[ffcc00]" + name + "[ffffff]" + GameLangrage.GetCharactor("374");

        Transform confirmTransform = Common.GetChild(obj.transform, "Button");
        UIEventListener.Get(confirmTransform.gameObject).onClick = ConfirmAdd;

        Transform closeTransform = Common.GetChild(obj.transform, "CloseBtn");
        UIEventListener.Get(closeTransform.gameObject).onClick = CloseAchor;
    }

    public void ConfirmAdd(GameObject obj)
    {
        if (blackAchor != null)
        {
            blackAchor.SetActive(false);
        }
    }

    public void CloseAchor(GameObject obj)
    {
        if (blackAchor != null)
        {
            blackAchor.SetActive(false);
        }

    }
}
