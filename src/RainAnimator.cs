/*
 * Cycles the material's _RainMap texture through frames at framesPerSecond using game time, only
 * while the shared static on flag is set.
 */
using UnityEngine;

public class RainAnimator : MonoBehaviour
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
			GetComponent<Renderer>().material.SetTexture("_RainMap", frames[index]);
		}
	}
}
