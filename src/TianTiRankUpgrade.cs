/*
 * Shows the new ladder rank after a promotion and, once the player closes it, sends command 10014
 * to the message system. TianTiRankUpgradeReflective only holds the command number passed to
 * ProtocolMessage. Start creates that holder, begins a two-second delay and hooks the close
 * label's click to Close. Clicks before the delay ends are ignored.
 */
using System.Collections;
using CSProtoData;


#region Using Libraries

using UnityEngine;

#endregion

public class TianTiRankUpgradeReflective : IMessageReflectiveParaInterface
{
		
		private int cmd;

		public TianTiRankUpgradeReflective ()
		{
		}

		#region IMessageReflectiveParaInterface implementation

		public int CMD {
				get {
						return cmd;
				}
				set {
						cmd = value;
				}
		}

		#endregion
}

public class TianTiRankUpgrade : MonoBehaviour
{
		public UISprite rankSprite;
		public UILabel rankName;
		public GameObject closeLabelOBJ;
		public GameObject closePanelLabelOBJ;

		private TianTiRankUpgradeReflective tianTiRankUpgradeReflective;

		/// <summary>
		/// Set only by ShowEffect after its delay; Close does nothing while this is false.
		/// </summary>
		private bool canClose = false;
		
		// Use this for initialization
		private void Start ()
		{
				tianTiRankUpgradeReflective = new TianTiRankUpgradeReflective ();
				StartCoroutine (ShowEffect ());
				UIEventListener.Get (closeLabelOBJ).onClick = Close;
		}
		
		// Update is called once per frame
		private void Update ()
		{
		
		}

		IEnumerator ShowEffect ()
		{
				yield return new WaitForSeconds (2f);
				canClose = true;
				closePanelLabelOBJ.SetActive (true);
		}

		public void SetData (int level)
		{
				// The same level value selects both the icon and the name from PVPData.
				rankSprite.spriteName = PVPData.GetInstance ().GetTianTiIcon (level);
				rankName.text = PVPData.GetInstance ().GetTianTiLevelName (level);
		}

		public void Close (GameObject obj)
		{
				if (canClose) {
						tianTiRankUpgradeReflective.CMD = 10014;
						ProtocolMessage.GetInstance ().Notice (tianTiRankUpgradeReflective);
						// The notice is sent first, and then the object is hidden rather than
						// destroyed.
						gameObject.SetActive (false);
				}
		}
}
