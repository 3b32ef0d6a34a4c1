/*
 * Lists the group fight messages held by GroupFightData in a scrolling grid. SetData rebuilds one
 * item per message, lays out the grid and scrolls to the end one frame later. Start sizes and dims
 * the background texture, which SetRenderTexture can replace with a render texture.
 */
using System.Collections;
using System.Collections.Generic;
using CSProtoData;
using UnityEngine;

public class MessageBoardAnchorUI : MonoBehaviour
{
  private const string ItemPath = "Art/UI/GroupFight/Item/MessageItem";

  public UIScrollView scrollView;
  public UIGrid grid;
  public UIPanel panel;
  public UIScrollBar scrollbar;
  public UITexture bkTexture;

  List<GameObject> messageItemList;

  void Awake()
  {
    this.messageItemList = new List<GameObject>();
  }

  void Start()
  {
    Common.AdjustScreenAspect(this.transform);
    this.SetBKTextureAspect();
    Common.AdjustTextureColor(this.bkTexture, 0.7f);
  }

  void Update()
  {
  }

  public void SetData()
  {
    for (int i = 0; i < this.messageItemList.Count; i++)
    {
      // Destroy takes effect only at the end of the frame, so detaching first keeps old items out
      // of the grid layout done later in this call.
      this.messageItemList[i].transform.parent = null;
      Destroy(this.messageItemList[i]);
    }

    this.messageItemList.Clear();
    List<GuildMessageInfo> messageList = GroupFightData.GetInstance().GetMessageList();

    for (int i = 0; i < messageList.Count; i++)
    {
      GameObject item = ResourceLoadManage.GetInstance().CloneResource(ItemPath, Vector3.zero, Quaternion.identity) as GameObject;

      if (item != null)
      {
        item.transform.parent = this.grid.gameObject.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        this.messageItemList.Add(item);

        item.GetComponent<GroupFightMessageItem>().SetData(messageList[i]);
      }
    }

    Common.SetPanelFillRange(this.panel, this.grid, 1, messageList.Count, false);
    this.scrollView.ResetPosition(true);
    this.grid.Reposition();

    this.StartCoroutine(this.GotoEnd());
  }

  private IEnumerator GotoEnd()
  {
    // Yielding any plain value, 10 included, resumes after one frame, so the grid and scroll view
    // settle before the scrollbar moves to its end.
    yield return 10;

    this.scrollbar.value = 1f;
  }

  public void Close()
  {
    MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();

    this.gameObject.SetActive(false);
  }

  public void SetRenderTexture(RenderTexture rt)
  {
    this.bkTexture.mainTexture = rt;
  }

  /// <summary>
  /// Multiplies each colour channel by value and forces full opacity: white at the default 0.7
  /// becomes (0.7, 0.7, 0.7, 1).
  /// </summary>
  public static void AdjustTextureColor(UITexture texture, float value = 0.7f)
  {
    texture.color = new Color(texture.color.r * value, texture.color.g * value, texture.color.b * value, 1f);
  }

  private void SetBKTextureAspect()
  {
    float aspect = Common.GetScreenAspect();

    if (((float)Screen.width / (float)Screen.height) < 1.5f)
    {
      // The height comes out at about 720 divided by the screen aspect, rounded up, and the width
      // at about 1280; an aspect of 1.6 gives 450 by 1280.
      this.bkTexture.height = Mathf.CeilToInt(720f / ((float)Screen.height) * Screen.height / aspect);
      this.bkTexture.width = Mathf.CeilToInt(1280f / ((float)Screen.width) * Screen.width);
    }
    else
    {
      this.bkTexture.height = Mathf.CeilToInt(720f / ((float)Screen.height) * Screen.height / aspect);
      this.bkTexture.width = Mathf.CeilToInt(1280f / ((float)Screen.width) * Screen.width);
    }
  }
}
