/*
 * Creates and drives a selection highlight on the fight UI. AddEffect clones the prefab, parents
 * it under the sprite of the button that matches the type, resets its local transform and sizes it
 * through SetData. Play then shows it and starts its sound, and Close rewinds the sprite animation
 * and hides it.
 */
using UnityEngine;

public class SelectEffect : MonoBehaviour
{
	private const string PATH = "Art/UI/Fight/SelectEffect";

	public enum SelectType
	{
		Null,
		All,
		Tank,
		Soldier,
	}

	public UISprite effectSprite;
	public UISpriteAnimation spAnimation;
	public AudioSource audioSource;

	public SelectType selectType;

	/// <summary>
	/// Null leaves the sprite's size and position untouched; All uses 128 pixels, while Tank and
	/// Soldier use 102.
	/// </summary>
	public void SetData(SelectType type)
	{
		selectType = type;

		if (type == SelectType.All)
		{
			effectSprite.width = 128;
			effectSprite.height = 128;
			effectSprite.transform.localPosition = new Vector2(4, 4);
		}
		else if (type == SelectType.Tank)
		{
			effectSprite.width = 102;
			effectSprite.height = 102;
			effectSprite.transform.localPosition = new Vector2(4, 4);
		}
		else if (type == SelectType.Soldier)
		{
			effectSprite.width = 102;
			effectSprite.height = 102;
			effectSprite.transform.localPosition = new Vector2(4, 4);
		}
	}

	public static SelectEffect AddEffect(SelectType type)
	{
		GameObject newEffect = ResourceLoadManage.GetInstance().CloneResource(PATH, Vector3.zero, Quaternion.identity) as GameObject;
		// Each type looks up its own parent path. If that path isn't found, an error is logged and
		// null is returned, so callers must check the result.
		if (type == SelectType.All)
		{
			GameObject obj = GameObject.Find("UICamera/TLAnchor/SelectUI/Sprite");
			if (obj != null)
			{
				newEffect.transform.parent = obj.transform;
			}
			else
			{
				Debug.LogError("Null Parent");
				return null;
			}
		}
		else if (type == SelectType.Tank)
		{
			GameObject obj = GameObject.Find("UICamera/TLAnchor/ArmorBtn/Sprite");
			if (obj != null)
			{
				Debug.Log(obj.name);
				newEffect.transform.parent = obj.transform;
			}
			else
			{
				Debug.LogError("Null Parent");
				return null;
			}
		}
		else if (type == SelectType.Soldier)
		{
			GameObject obj = GameObject.Find("UICamera/TLAnchor/SoliderBtn/Sprite");
			if (obj != null)
			{
				newEffect.transform.parent = obj.transform;
			}
			else
			{
				Debug.LogError("Null Parent");
				return null;
			}
		}

		// Rotation and scale are reset after parenting so the clone takes on its parent's frame.
		// With the Null type, no parent is set.
		newEffect.transform.localRotation = Quaternion.identity;
		newEffect.transform.localScale = Vector3.one;
		SelectEffect effect = newEffect.GetComponent<SelectEffect>();
		effect.SetData(type);
		return effect;
	}

	public void Close()
	{
		spAnimation.Reset();
		gameObject.SetActive(false);
	}

	public void Play()
	{
		gameObject.SetActive(true);
		audioSource.Play();
	}
}
