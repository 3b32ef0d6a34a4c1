/*
 * Fills one row of the ladder ranking list. Ranks 1 to 3 show a medal sprite plus a number label.
 * Any other value, including zero or negative, shows the plain rank label instead. Points and
 * server are written through localized format texts.
 */
#region Using Libraries

using UnityEngine;

#endregion

public class TianTiRankItem : MonoBehaviour
{
		private const string FIRST = "ying01";
		private const string SECOND = "ying02";
		private const string THIRD = "ying03";

		public UILabel rankLabel;
		public GameObject rankSpriteOBJ;
		public UISprite rankSprite;

		public UILabel threeRankLabel;

		public UISprite protraitSprite;
		public UILabel vipLabel;
		public UILabel nameLabel;
		public UILabel lvLabel;
		public UILabel pointLabel;
		public UILabel serverLabel;


		// Use this for initialization
		private void Start ()
		{

		}

		// Update is called once per frame
		private void Update ()
		{

		}

		public void SetData (int rank, string protraitName, int vip, string name, int lv, int rankPoint, string serverName)
		{
				// After each call exactly one of the sprite group and the plain label is active,
				// so a reused row switches correctly between the two styles.
				if (rank >= 1 && rank <= 3) {
						rankSpriteOBJ.SetActive (true);
						rankLabel.gameObject.SetActive (false);
						threeRankLabel.text = rank.ToString ();

						if (rank == 1) {
								rankSprite.spriteName = FIRST;
						} else if (rank == 2) {
								rankSprite.spriteName = SECOND;
						} else {
								rankSprite.spriteName = THIRD;
						}
						
				} else {
						rankSpriteOBJ.SetActive (false);
						rankLabel.gameObject.SetActive (true);
						rankLabel.text = rank.ToString ();
				}
				nameLabel.text = name;
				lvLabel.text = Common.GetLVString () + lv.ToString ();
				pointLabel.text = string.Format (GameLangrage.GetCharactor ("686"), rankPoint);
				serverLabel.text = string.Format (GameLangrage.GetCharactor ("683"), serverName);
				if (vip > 0) {
						// The text here has no space between VIP and the number, and zero or less
						// clears it.
						vipLabel.text = "VIP" + vip.ToString ();
				} else {
						vipLabel.text = string.Empty;
				}

				protraitSprite.spriteName = protraitName;
		}


}
