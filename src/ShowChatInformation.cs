/*
 * A popup showing another player's profile from chat, with buttons to add or remove a friend, chat
 * privately or view the lineup. ShowPersonInformation fills the labels and remembers the player id
 * and name that the button handlers act on. It also stores the audio source used for click sounds.
 * IsGroupFightScene must be set before OpenUI or PrivateChat, because it decides whether the
 * lineup button is disabled and which UI opens the chat. OpenUI plays the scale tween and CloseUI
 * rewinds it.
 */
using System;
using UnityEngine;

public class ShowChatInformation : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel leveLabel;
	public UILabel partLabel;
	public UILabel fightValueLbale;
	public UILabel VipLabel;
	public UISprite iconSprite;
	public UISprite BK;
	public UnityEngine.GameObject addFriendBtn;
	public UnityEngine.GameObject removeFriendBtn;
	public UnityEngine.GameObject privateChatBtn;
	public TweenScale ts;
	public UnityEngine.GameObject closePnaelBtn;
	public BoxCollider removeFrieldBoxCollider;
	public BoxCollider addFrieldBoxCollider;
	public BoxCollider privateChatBoxCollider;
	public UISprite removeFrieldSprite;
	public UISprite addFrieldSprite;
	public UISprite privateChatSprite;
	public UnityEngine.GameObject lineupBtnOBJ;
	private string pid;
	private string nameI;
	private bool isGroupFightScene;
	private AudioSource audioEffectSource;

	private void Start ()
	{
		SetBKTextureAspect ();
		// NGUI's click delegate passes the clicked object, which is why CloseUI takes a GameObject
		// parameter.
		UIEventListener.Get (closePnaelBtn).onClick = CloseUI;
	}

	public void SetAduioSource (AudioSource audioSource)
	{
		audioEffectSource = audioSource;
	}

	public void ShowPersonInformation (string name, int level, string groupName, int fightValue, int vip, string icon, string id, bool isFriend, int playerinfotype, AudioSource audioSource)
	{
		nameI = name;
		// The bracketed hex is an NGUI colour tag that tints the value after each caption.
		this.nameLabel.text = GameLangrage.GetCharactor ("470") + ": [28e1ff]" + name;
		this.leveLabel.text = GameLangrage.GetCharactor ("69") + "[28e1ff]" + Common.GetLVString () + level.ToString ();
		// An empty group name shows a fixed placeholder text instead.
		if (groupName != string.Empty) {
			this.partLabel.text = GameLangrage.GetCharactor ("40") + ": [28e1ff]" + groupName;
		} else {
			this.partLabel.text = GameLangrage.GetCharactor ("40") + ": [28e1ff]" + GameLangrage.GetCharactor ("280");
		}

		this.fightValueLbale.text = GameLangrage.GetCharactor ("140") + ": [28e1ff]" + fightValue.ToString ();
		if (vip > 0) {
			VipLabel.gameObject.SetActive (true);
			this.VipLabel.text = "VIP " + vip.ToString ();
		} else {
			VipLabel.gameObject.SetActive (false);
		}

		iconSprite.spriteName = icon;
		this.pid = id;
		// isFriend decides which one of the add and remove buttons is visible.
		if (isFriend) {
			this.removeFriendBtn.SetActive (true);
			this.addFriendBtn.SetActive (false);
		} else {
			this.removeFriendBtn.SetActive (false);
			this.addFriendBtn.SetActive (true);
		}

		// Viewing your own profile disables adding a friend and private chat.
		if (this.pid.Equals (Game.GetInstance ().Pid)) {
			Common.EnableUIButton (addFriendBtn, false);
			Common.EnableUIButton (privateChatBtn, false);
		} else {
			Common.EnableUIButton (addFriendBtn, true);
			Common.EnableUIButton (privateChatBtn, true);
		}

		SetAduioSource (audioSource);
	}

	private void SetBKTextureAspect ()
	{
		float aspect = Common.GetScreenAspect ();
		// Screen.height cancels out, so the height is ceil(720 / aspect) and the width is 1280. An
		// aspect of 1.6 gives 450 by 1280.
		BK.height = Mathf.CeilToInt (720.0f / Screen.height * Screen.height / aspect);
		BK.width = Mathf.CeilToInt (1280.0f / Screen.width * Screen.width);
	}

	public bool IsGroupFightScene {
		set { isGroupFightScene = value; }
	}

	public void AddFriend ()
	{
		AudioManager.GetInstance ().PlayConfirm (audioEffectSource);
		// The checks run in order and stop at the first failure, each with its own message: a
		// pending application, a list of 100 or more friends, an existing friendship, then the
		// player's own id. Only when all of them pass is the popup hidden and the request sent.
		if (!FriendsData.GetInstance ().CheckApplyFriends (this.pid)) {
			if (FriendsData.GetInstance ().myFriendsList.Count < 100) {
				if (!FriendsData.GetInstance ().CheckMyFriend (this.pid)) {
					if (!this.pid.Equals (Game.GetInstance ().Pid)) {
						gameObject.SetActive (false);
						GameServerNetProcess.GetInstance ().SendAddFriendRequest (this.pid);
					} else {
						Message.ShowMessage (GameLangrage.GetCharactor ("602"));
					}
				} else {
					Message.ShowMessage (GameLangrage.GetCharactor ("550"));
				}
			} else {
				Message.ShowMessage (GameLangrage.GetCharactor ("536"));
			}
		} else {
			Message.ShowMessage (GameLangrage.GetCharactor ("601"));
		}
	}

	public void RemoveFrienConfird ()
	{
		AudioManager.GetInstance ().PlayConfirm (audioEffectSource);
		string msg = GameLangrage.GetCharactor ("373") + " " + nameI + " " + GameLangrage.GetCharactor ("469");
		// Hands the confirm-cancel box this object and the name RemoveFriend, the method that
		// hides the popup and sends the delete request.
		MessageBox.GetInstance ().ShowMessageBox (MessageBoxType.ENTERCANCEL, GameObject.Find ("UICamera"),
                                                        "RemoveFriend", gameObject, msg, null, string.Empty,
                                                        string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
	}

	public void RemoveFriend ()
	{
		gameObject.SetActive (false);
		Common.ShowConnectUI (true, false);
		GameServerNetProcess.GetInstance ().SendDelFriendRequest (this.pid);
	}

	public void PrivateChat ()
	{
		AudioManager.GetInstance ().PlayConfirm (audioEffectSource);
		// Trying to chat with yourself shows a message and keeps the popup open.
		if (!pid.Equals (Game.GetInstance ().Pid)) {
			gameObject.SetActive (false);
			if (isGroupFightScene) {
				MainUI.GetInstance ().groupFightSceneUI.OpenPersonChatAchor (pid, nameI);
			} else {
				// In the main scene, the back stack is cleared and one step back is taken before
				// the private chat opens.
				MainUI.GetInstance ().mainScene.ClearBackFunc ();
				MainUI.GetInstance ().mainScene.Back ();
				MainUI.GetInstance ().mainScene.OpenPersonChatAchor (pid, nameI);
			}
		} else {
			Message.ShowMessage (GameLangrage.GetCharactor ("745"));
		}
	}

	public void ShowLineup ()
	{
		AudioManager.GetInstance ().PlayConfirm (audioEffectSource);
		Common.ShowConnectUI (true, false);
		GameServerNetProcess.GetInstance ().SendGetTeamInfoRequest (pid);
		// Closes through CloseUI so the tween is rewound, the same way the close button does it.
		CloseUI (gameObject);
	}

	public void OpenUI ()
	{
		gameObject.SetActive (true);
		ts.enabled = true;
		if (isGroupFightScene) {
			Common.EnableUIButton (lineupBtnOBJ, false);
		}
	}

	private void CloseUI (UnityEngine.GameObject obj)
	{
		// Rewinding the tween makes the next OpenUI play the scale animation from its start.
		ts.ResetToBeginning ();
		gameObject.SetActive (false);
	}
}
