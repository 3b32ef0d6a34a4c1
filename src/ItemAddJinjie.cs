/*
 * Only holds references to two labels and a sprite; it has no logic.
 */
using UnityEngine;

public class itemAddJinjie : MonoBehaviour {

	public UILabel jieLabel;
	public UILabel jinjieLabel;
	public UISprite tempsprite;
}
