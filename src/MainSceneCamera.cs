/*
 * Makes the main camera render a depth texture from the scene's start.
 */
using UnityEngine;

public class MainSceneCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Camera.main.depthTextureMode = DepthTextureMode.Depth;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
