/*
 * Slides in a PVP challenge notice for a level-gated mode and shows it until ten seconds have
 * passed, then plays the slide back. Enter runs the mode's opening action stored in del. isReset
 * records whether the tween must be rewound before the next play. A reverse play clears it, so the
 * following ResetTween skips one rewind.
 */
using CSProtoData;
using UnityEngine;

public class MatchingTips : MonoBehaviour
{
	private delegate void Mydelegate();

	private const float MAXTIME = 10f;

	public UILabel nameLabel;

	public UILabel descLabel;

	private TweenPosition tweenPosition;

	private float timer;

	private bool isShow;

	private Mydelegate del;

	private static Mydelegate yy;

	private bool isReset = true;

	/// <summary>
	/// Indexed by the notification type 0 to 2, using function ids 18, 17 and 22. A type outside
	/// that range throws IndexOutOfRangeException in SetData.
	/// </summary>
	private int[] levelArray = new int[3];

	private void Awake()
	{
		tweenPosition = base.gameObject.GetComponent<TweenPosition>();
		levelArray[0] = Table.GetFuncOpenTableData(18);
		levelArray[1] = Table.GetFuncOpenTableData(17);
		levelArray[2] = Table.GetFuncOpenTableData(22);
		// The empty delegate lets Enter run harmlessly before any SetData call.
		del = delegate
		{
		};
	}

	private void Update()
	{
		if (isShow)
		{
			if (timer < 10f)
			{
				timer += Time.deltaTime;
				return;
			}
			tweenPosition.PlayReverse();
			isReset = false;
		}
	}

	public void SetData(PVPNotify pvpNotify)
	{
		// A notice for a mode the player has not unlocked is ignored entirely.
		if (GameData.GetInstance().Level >= levelArray[pvpNotify.type])
		{
			timer = 0f;
			isShow = true;
			if (pvpNotify.type == 0)
			{
				del = MainUI.GetInstance().mainScene.OpenSingleChallengeAnchor;
				descLabel.text = string.Format(GameLangrage.GetCharactor("1431"), GameLangrage.GetCharactor("525"));
			}
			else if (pvpNotify.type == 1)
			{
				del = MainUI.GetInstance().mainScene.OpenTianTiAnchor;
				descLabel.text = string.Format(GameLangrage.GetCharactor("1431"), GameLangrage.GetCharactor("657"));
			}
			else if (pvpNotify.type == 2)
			{
				del = MainUI.GetInstance().mainScene.ShowPVPCrowdModelAnchor;
				descLabel.text = string.Format(GameLangrage.GetCharactor("1431"), GameLangrage.GetCharactor("733"));
			}
			nameLabel.text = pvpNotify.name;
			ResetTween();
			tweenPosition.PlayForward();
		}
	}

	public void Enter()
	{
		ResetTween();
		isShow = false;
		del();
	}

	public void Cancel()
	{
		tweenPosition.PlayReverse();
		isReset = false;
		isShow = false;
	}

	public void ResetTween()
	{
		if (isReset)
		{
			tweenPosition.ResetToBeginning();
		}
		isReset = true;
	}
}
