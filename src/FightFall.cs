/*
 * Runs the panel shown after a fight by revealing its parts on request: a language-chosen image, a
 * sprite, containers, the close button and two upgrade images. The close button hands control back
 * to the fight UI. SetDeadUnitIDList must be called before ShowContainer, because ShowContainer
 * builds grid items from the IDs already stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightFall : MonoBehaviour {

    public GameObject CloseBtn;
    public UISprite  bk;
    public UILabel   levelName;
    public GameObject fallSprite;
    public GameObject fallTexture;
    public GameObject Container;
    public GameObject Container2;

    public GameObject upTex1;
    public GameObject upTex2;

    private const string DeadUnitPath = "Art/UI/Army/ArmyInfo9";

    public UIScrollView deadUnitScrollView;
    public UIGrid grid;
    public UIPanel deadUnitPanel;

    /// <summary>
    /// Holds the items cloned into the grid; nothing here removes them, so each ShowContainer call
    /// adds another full set.
    /// </summary>
    private List<GameObject> deadUnitList;
    /// <summary>
    /// Awake creates both lists, so SetDeadUnitIDList works even if it is called before Start.
    /// </summary>
    private List<int> deadUnitIDList;

    void Awake() {
        deadUnitList    = new List<GameObject>();
        deadUnitIDList  = new List<int>();
    }

    void Start() {
        UIEventListener.Get(CloseBtn).onClick = Close;
        CloseBtn.GetComponent<UILabel>().text = GameLangrage.GetCharactor("615");
    }

    public void ReFight(GameObject obj)  {
        MainUI.GetInstance().fightUI.ReFight();
    }

    public void Close(GameObject obj) {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().fightUI.audioEffectSource);
        MainUI.GetInstance().fightUI.Close();
    }

    public void SetLevelName(string name)    {
        levelName.text = name;
    }

    public void ShowFallTexture()    {
        // Any language other than the two checked falls through to the third sprite name.
        if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))  {
            fallTexture.GetComponent<UISprite>().spriteName = "zhandoushibai";
        }   else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))   {
            fallTexture.GetComponent<UISprite>().spriteName = "zhandoushibai(fan)";
        }   else  {
            fallTexture.GetComponent<UISprite>().spriteName = "zhandoushibai(En)";
        }

        fallTexture.SetActive(true);
    }

    public void ShowFallSprite()
    {
        fallSprite.SetActive(true);
    }

    public void ShowContainer()   {
        Container.SetActive(true);

        if (Container2 != null)  {
            Container2.SetActive(true);

            // Items are built only when Container2 is set; otherwise the stored IDs are ignored.
            ShowDeadUnit();
        }
    }

    public void SetDeadUnitIDList(List<int> unitList)  {
        // Clearing first makes repeated calls replace the IDs rather than append to them.
        deadUnitIDList.Clear();

        deadUnitIDList.AddRange(unitList);
    }

    private void ShowDeadUnit()  {
        for (int i = 0; i < deadUnitIDList.Count; i++)   {
            GameObject unitObj = ResourceLoadManage.GetInstance().CloneResource(DeadUnitPath, Vector3.zero, Quaternion.identity) as GameObject;

            // A failed clone is skipped, so the item count can be lower than the ID count, and
            // that lower count sizes the panel.
            if (unitObj != null)  {
                // The item is parented first so that the scale and position reset below are
                // relative to the grid.
                unitObj.transform.parent        = grid.transform;
                unitObj.transform.localScale    = Vector3.one;
                unitObj.transform.localPosition = Vector3.zero;

                SetDeadUnitItem(unitObj, deadUnitIDList[i]);

                deadUnitList.Add(unitObj);
            }
        }

        Common.SetPanelFillRange(deadUnitPanel, grid, deadUnitList.Count, 1, false);

        // The grid is laid out after every item is added, then the scroll view is moved back to
        // its start.
        grid.Reposition();

        deadUnitScrollView.ResetPosition(true);
    }

    private void SetDeadUnitItem(GameObject item, int unitID)     {
        UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unitID);

        Unit newUnit = CampData.GetInstance().GetUnitInfo(unitID.ToString());

        Common.SetDeadUnit(item, newUnit.star, unitRes);
    }

    public void ShowBtn() {
        CloseBtn.SetActive(true);
    }

    public void ShowUpgradeTex()    {
        upTex1.SetActive(true);
        upTex2.SetActive(true);
    }

    void Update () {
	
	}
}
