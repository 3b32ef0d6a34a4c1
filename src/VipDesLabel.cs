/*
 * Shows the description for one VIP level. It picks one text once the player's VIP level has
 * reached that level and another text before then, and then resizes its box collider to cover the
 * label.
 */
using UnityEngine;

public class VipDesLabel : MonoBehaviour
{
    public UILabel descLabel1;

    public BoxCollider collider;
    public TweenPosition tweenPosition;
    public int vLevel { private set; get; }
    public TweenPosition TweenPos { get { return tweenPosition;} }
    private string text;
    public void SetData(int vLv)
    {
        vLevel = vLv;
    }

    public void UpdateUI()
    {
        if (GameData.GetInstance().VipLevel >= vLevel)
        {
            text = VIPData.GetInstance().GetVIPInfo(vLevel).GetDesc();
        }
        else
        {
            text = VIPData.GetInstance().GetVIPInfo(vLevel).GetDesc3();
        }
        descLabel1.text = text;

        collider.size = new Vector3(descLabel1.width, descLabel1.height);
        // Shifts the box half the width right and half the height down from the object's origin,
        // so it spans from there to the label's far corner.
        collider.center = new Vector3(descLabel1.width / 2, -descLabel1.height / 2);
    }
}
