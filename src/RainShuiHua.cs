/*
 * Cycles _RainMap2 through frames while the static on flag is set. For example, 16 fps with 8
 * frames at 1.25 s gives index 20 % 8 = 4.
 */
using UnityEngine;

public class RainShuiHua : MonoBehaviour
{
	public Texture2D[] frames;

	public float framesPerSecond = 16;

	static public bool on;

	public void Start()
	{
		on = true;
	}

	public void Update()
	{
        
		if (on) {
			int index = (int)(Time.time * framesPerSecond);
			index = index % frames.Length;
			GetComponent<Renderer>().material.SetTexture("_RainMap2", frames[index]);
		}
	}
}
