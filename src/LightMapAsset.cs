/*
 * Asset that stores two arrays of lightmap textures, far and near.
 */
using UnityEngine;

public class LightMapAsset : ScriptableObject {

	public Texture2D[] lightmapFar;
	public Texture2D[] lightmapNear;
}
