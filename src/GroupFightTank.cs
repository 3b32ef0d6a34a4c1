/*
 * Drives one tank in the group fight scene: a floating name label that follows it on screen, a
 * muzzle flash and artillery shell when it fires, and a five-second cooldown. Awake creates the
 * label under TankTitleAnchor, and LateUpdate moves it after the frame's movement. Start creates
 * the flash that ShowFireEffect reparents to a fire point. Fire shoots and starts the cooldown,
 * which Update counts down and InCD exposes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroupFightTank : MonoBehaviour
{
  private const float fixedHieght = 720f;
  private const string KaiPaoEffect = "Art/Prefab/Effect/paokou";
  private const string UpperName = "Art/UI/GroupFight/Item/ArrayUpperText";
  private const float cd = 5f;

  public List<GameObject> fireAttackList;
  public Transform upperTextPos;

  private List<GameObject> fireEffectList;
  private bool inCD;
  private float cdTime;
  private string pid;
  private GameObject titleUI;
  private UILabel titleLabel;
  private float halfScreenWidth;
  private float halfScreenHeight;
  private float uiScale;
  private float scaleScreen = 1f;

  void Awake()
  {
    // Maps screen pixels to a UI space 720 units high with its origin at the screen centre; at
    // 1920x1080, uiScale is 0.667, halfScreenHeight 360 and halfScreenWidth 640.
    this.uiScale = fixedHieght / ((float)Screen.height);
    this.halfScreenHeight = fixedHieght / 2f;
    this.halfScreenWidth = ((float)Screen.width) * this.uiScale / 2f;

    this.fireEffectList = new List<GameObject>();
    this.CreateTitle();
  }

  void Start()
  {
    this.CreateFireEffect();
  }

  public bool InCD
  {
    get
    {
      return this.inCD;
    }
  }

  public string PID
  {
    get
    {
      return this.pid;
    }
    set
    {
      this.pid = value;
    }
  }

  public void CreateTitle()
  {
    this.titleUI = ResourceLoadManage.GetInstance().CloneResource(UpperName, Vector3.zero, Quaternion.identity) as GameObject;

    // The anchor must exist when Awake runs, since its transform is used without a null check.
    GameObject anchor = GameObject.Find("TankTitleAnchor");
    this.titleUI.transform.parent = anchor.transform;
    this.titleUI.transform.localScale = Vector3.one;

    this.titleLabel = this.titleUI.gameObject.GetComponent<UILabel>();
  }

  void Update()
  {
    if (this.inCD)
    {
      this.cdTime -= RealTime.deltaTime;

      if (this.cdTime < 0f)
      {
        this.cdTime = 0f;
        this.inCD = false;
      }
    }
  }

  void LateUpdate()
  {
    this.UpdateTitle();
  }

  private void UpdateTitle()
  {
    // Converts the anchor point to UI units and shifts it so the screen centre becomes (0,0); at
    // 1920x1080 the pixel (960,540) lands at local (0,0).
    Vector3 pos = Camera.main.WorldToScreenPoint(this.upperTextPos.position) * this.uiScale;
    pos.x = pos.x - this.halfScreenWidth;
    pos.y = pos.y - this.halfScreenHeight;
    pos.z = 0f;

    if (this.titleUI != null)
    {
      this.titleUI.transform.localPosition = pos;
    }
  }

  private void CreateFireEffect()
  {
    // Only one flash is created, so ShowFireEffect reads only fireAttackList[0], which must be
    // assigned.
    for (int i = 0; i < 1; i++)
    {
      GameObject fire = ResourceLoadManage.GetInstance().CloneResource(KaiPaoEffect, Vector3.zero, Quaternion.identity) as GameObject;
      fire.SetActive(false);
      this.fireEffectList.Add(fire);
    }
  }

  private IEnumerator UnShowFireEffect()
  {
    yield return new WaitForSeconds(2f);

    for (int i = 0; i < this.fireEffectList.Count; i++)
    {
      this.fireEffectList[i].SetActive(false);
    }
  }

  public void ShowFireEffect()
  {
    for (int i = 0; i < this.fireEffectList.Count; i++)
    {
      this.fireEffectList[i].transform.parent = this.fireAttackList[i].transform;
      this.fireEffectList[i].transform.localPosition = Vector3.zero;
      this.fireEffectList[i].transform.localScale = Vector3.one;
      this.fireEffectList[i].transform.localRotation = Quaternion.identity;

      Vector3 targetPos = this.GetFireTargetPos(this.fireAttackList[i].transform.position, this.fireAttackList[i].transform.forward);

      // A zero vector from the terrain lookup counts as no target: no shell is spawned, but the
      // flash still shows.
      if (targetPos != Vector3.zero)
      {
        GroupFightBulletManager.GetInstance().CreateArtillery(this.fireAttackList[i].transform.position, 
        this.fireAttackList[i].transform.rotation, targetPos);
      }

      this.fireEffectList[i].SetActive(true);
    }

    // Each call starts its own two-second hide coroutine.
    this.StartCoroutine(this.UnShowFireEffect());
  }

  private Vector3 GetFireTargetPos(Vector3 startPos, Vector3 dir)
  {
    // Aims at the point 30 units along the muzzle's forward direction, then snaps it to the
    // terrain surface.
    Vector3 fireTargetPos = startPos + dir * 30f;

    return Common.GetTerrainSurfacePoint(fireTargetPos);
  }

  public void SetName(string shortName, string name)
  {
    this.titleLabel.text = string.Format("[{0}] {1}", shortName, name);
  }

  public void ClearName()
  {
    this.titleLabel.text = string.Empty;
  }

  public void Fire()
  {
    // InCD is not checked here; a call during cooldown fires again and resets the timer to the
    // full five seconds.
    this.ShowFireEffect();

    this.inCD = true;
    this.cdTime = cd;
  }
}
