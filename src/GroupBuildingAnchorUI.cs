/*
 * Switches the group building screen between its command center, contribute, repair and garrison
 * panels. Start fits the view to the screen, sizes and dims the background texture, and registers
 * UpdateProtocol with ProtocolMessage. Each command number received then shows one panel, hides
 * others and calls that panel's SetData. Commands 805, 806 and 830 only refresh a panel in place,
 * and 20003 hides this whole object.
 */
using UnityEngine;

public class GroupBuildingAnchorUI : MonoBehaviour {

	public GameObject commandCenterAnchorOBJ;
	public GameObject ContributeBuildingAnchorOBJ;
	public GameObject repireAnchorOBJ;
	public GameObject contributeAnchorOBJ;
	public GameObject garrisionAnchorOBJ;

	public UITexture bkTexture;
	
	void Start () 
	{
		Common.AdjustScreenAspect(this.transform);
		SetBKTextureAspect();
		Common.AdjustTextureColor(bkTexture,0.7f);

		ProtocolMessage.GetInstance().Register(this.gameObject,this.UpdateProtocol);
	}
	
	void Update () 
	{
	}

	public void SetRenderTexture(RenderTexture rt)
	{
		bkTexture.mainTexture=rt;
	}

	public static void AdjustTextureColor(UITexture texture,float value =0.7f)
	{
		texture.color=new Color(texture.color.r*value, texture.color.g*value, texture.color.b*value, 1);
	}
	
	/// <summary>
	/// The screen sizes cancel out, so in both branches height works out to about 720 divided by
	/// Common.GetScreenAspect() and width to about 1280.
	/// </summary>
	private void SetBKTextureAspect()
	{
		float aspect=Common.GetScreenAspect();
		if((float)Screen.width/(float)Screen.height<1.5f)
		{
			bkTexture.height=Mathf.CeilToInt(720f/Screen.height*Screen.height/aspect);
			bkTexture.width=Mathf.CeilToInt(1280f/Screen.width*Screen.width);
		}
		else
		{
			bkTexture.height=Mathf.CeilToInt(720f/Screen.height*Screen.height/aspect);
			bkTexture.width=Mathf.CeilToInt(1280f/Screen.width*Screen.width);
		}
	}
	
	/// <summary>
	/// Returns to the command center panel with fresh data; GarrisonAnchor.Close reaches this
	/// through command 20011.
	/// </summary>
	public void Reset()
	{
		commandCenterAnchorOBJ.SetActive(true);
		ContributeBuildingAnchorOBJ.SetActive(false);
		repireAnchorOBJ.SetActive(false);
		garrisionAnchorOBJ.SetActive(false);
		commandCenterAnchorOBJ.GetComponent<CommandCenterAnchorUI>().SetData();
	}

	public void ShowExplain()
	{
		MainUI.GetInstance().groupFightSceneUI.ShowExplain(5);
	}

	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd = para.CMD;
		switch(cmd)
		{
		case 20001:
		{
			commandCenterAnchorOBJ.SetActive(true);
			commandCenterAnchorOBJ.GetComponent<CommandCenterAnchorUI>().SetData();
			repireAnchorOBJ.SetActive(false);
			break;
		}
		case 20007:
		{
			commandCenterAnchorOBJ.SetActive(false);
			ContributeBuildingAnchorOBJ.SetActive(true);
			ContributeBuildingAnchorOBJ.GetComponent<ContributeBuildingAnchor>().SetData();
			break;
		}
		case 20012:
		{
			commandCenterAnchorOBJ.SetActive(true);
			commandCenterAnchorOBJ.GetComponent<CommandCenterAnchorUI>().SetData();
			ContributeBuildingAnchorOBJ.SetActive(false);
			break;
		}
		case 20004:
		{
			commandCenterAnchorOBJ.SetActive(false);
			repireAnchorOBJ.SetActive(true);
			repireAnchorOBJ.GetComponent<RepireAnchorUI>().SetData();
			break;
		}
		case 20010:
		{
			commandCenterAnchorOBJ.SetActive(false);
			garrisionAnchorOBJ.GetComponent<GarrisonAnchor>().SetData();
			garrisionAnchorOBJ.SetActive(true);
			break;
		}
		case 20011:
		{
			Reset();
			break;
		}
		case 20003:
		{
			gameObject.SetActive(false);
			break;
		}
		// These cases change no visibility; they only refresh a panel's data, whether or not it is
		// showing.
		case 805:
			garrisionAnchorOBJ.GetComponent<GarrisonAnchor>().SetData();
			break;
		case 806:
			ContributeBuildingAnchorOBJ.GetComponent<ContributeBuildingAnchor>().SetData();
			break;
		case 830:
			repireAnchorOBJ.GetComponent<RepireAnchorUI>().SetData();
			break;
		}
	}
}
