/*
 * Switches between the battle list (recordAnchor) and one detail report (detailRecordAnchor) in
 * response to protocol notices, and sizes and darkens its background texture on start. CMD 20009
 * returns to the list, 20008 closes the whole view with the list restored for next time, and 823
 * opens the detail report from stored data. Reset shows a refreshed list with the detail hidden.
 */
using UnityEngine;

/// <summary>
/// 战斗记录界面
/// </summary>
public class FightRecordAnchor : MonoBehaviour {

    // 战斗记录
    public GameObject recordAnchor;

    // 战斗详细记录
    public GameObject detailRecordAnchor;

    public UITexture bkTexture;

    void Start () {
        Common.AdjustScreenAspect(this.transform);
        SetBKTextureAspect();
        Common.AdjustTextureColor(bkTexture, 0.7f);
        ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(UpdateProtocol));
    }

    /// <summary>
    /// 设置场景贴图
    /// </summary>
    public void SetRenderTexture(RenderTexture rt)
    {
        bkTexture.mainTexture = rt;
    }

    /// <summary>
    /// 调整贴图明暗度
    /// </summary>
    public static void AdjustTextureColor(UITexture texture, float value = 0.7f)
    {
        // Scales red, green and blue by value and forces alpha to 1; white with 0.7 becomes (0.7,
        // 0.7, 0.7, 1), and each further call darkens again.
        texture.color = new Color(texture.color.r * value, texture.color.g * value, texture.color.b * value, 1);
    }

    /// <summary>
    /// 设置背景贴图的宽高
    /// </summary>
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();

        // Both branches compute the same sizes: 720f / h * h is about 720 and 1280f / w * w about
        // 1280, so the height is about 720 divided by Common.GetScreenAspect() and the width about
        // 1280, rounded up.
        if (Screen.width * 1.0f / Screen.height < 1.5f)
        {
            bkTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            bkTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
    }

	void Update () {
	
	}

    public void UpdateProtocol(IMessageReflectiveParaInterface para) {
        int cmd = para.CMD;
        switch (cmd)
        {
            // 详细关闭
            case 20009:
                // The detail panel hides itself before sending 20009, so only the list needs
                // showing again.
                recordAnchor.SetActive(true);
                break;
            // 战斗记录关闭
            case 20008:
                recordAnchor.SetActive(true);
                detailRecordAnchor.SetActive(false);
                this.gameObject.SetActive(false);
                break;
            case 823:
                // 823 opens the detail report, which reads the response already stored in
                // GroupFightData.
                detailRecordAnchor.SetActive(true);
                detailRecordAnchor.GetComponent<DetailRecordAnchor>().SetData();
                recordAnchor.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        recordAnchor.SetActive(true);
        recordAnchor.GetComponent<FightRecordAnchorUI>().SetData();
        detailRecordAnchor.SetActive(false);
    }
}
