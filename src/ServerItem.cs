/*
 * One row in the server list, filled by AccountConfUI and reporting clicks back to it. SetData
 * stores the id and owner and clears the highlight; Selected lets the owner drop the previous
 * selection before this row turns its highlight on.
 */
using UnityEngine;

public class ServerItem : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel currentLabel;

    public GameObject selectedObj;

    public int Sid { set; get; }
    public bool IsCurrent { set; get; }

    private AccountConfUI accountConfUI;

    void Start()
    {
        currentLabel.text = GameLangrage.GetCharactor("1159");
    }

    public void SetData(int sid, bool isCurrent, string name, AccountConfUI confUI)
    {
        Sid = sid;
        IsCurrent = isCurrent;
        nameLabel.text = name;

        accountConfUI = confUI;

        if (isCurrent)
        {
            currentLabel.gameObject.SetActive(true);
        }
        else
        {
            currentLabel.gameObject.SetActive(false);
        }

        // Pooled rows are refilled with new data, so the highlight is cleared on every refill.
        selectedObj.SetActive(false);
    }

    public void Selected()
    {
        accountConfUI.SendChangeServer(this);
        selectedObj.SetActive(true);
    }

    public void CanelSelected()
    {
        selectedObj.SetActive(false);
    }
}
