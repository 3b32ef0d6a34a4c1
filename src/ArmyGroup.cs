/*
 * Root of the army group screen; it chooses between the create-group panel and the group-info
 * panel. Awake sets the localized system name, fits the screen and sizes the background.
 * ShowCreateGroupAchor then picks the panel from ArmyGroupData.partyDetailInfo.
 */
using UnityEngine;

public class ArmyGroup : MonoBehaviour, ISystemInterfaceUI 
{
    private string systemName = null;
	public UITexture BK;
    public GameObject CreateObj;
    public GameObject groupInfoObj;
    public string SystemName
    {
        get
        {
            return systemName;
        }
        set
        {
            systemName = value;
        }
    }
    void Awake()
    {
        systemName = GameLangrage.GetCharactor("40");
        Common.AdjustScreenAspect(transform);
        SetBKTextureAspect();
    }

    private void SetBKTextureAspect()
    {
        // The Screen.height and Screen.width factors cancel out. Height becomes ceil(720 / aspect)
        // and width becomes 1280; for example, an aspect of 1.5 gives a height of 480.
        float aspect = Common.GetScreenAspect();
        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            BK.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            BK.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            BK.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            BK.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
    }

    public void ShowCreateGroupAchor()
    {
        // Both panels are hidden first. The player counts as being in a group only when
        // partyDetailInfo exists and its id is non-empty. In every other case, the create panel is
        // shown and refreshed.
        CreateObj.SetActive(false);
        groupInfoObj.SetActive(false);
        if (ArmyGroupData.GetInstance().partyDetailInfo != null)
        {
            if (!string.IsNullOrEmpty(ArmyGroupData.GetInstance().partyDetailInfo.id))
            {
                CreateObj.SetActive(false);
                groupInfoObj.SetActive(true);
                groupInfoObj.GetComponent<GroupConAchor>().ShowGroupInformation();
            }
            else
            {
                CreateObj.SetActive(true);
                groupInfoObj.SetActive(false);
                CreateObj.GetComponent<CreateArmyGroup>().Refresh();
            }
        }
        else
        {
            CreateObj.SetActive(true);
            groupInfoObj.SetActive(false);
            CreateObj.GetComponent<CreateArmyGroup>().Refresh();
        }
    }
}
