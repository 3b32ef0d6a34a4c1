/*
 * Replaces the scene's lightmaps at start with three textures from Resources/LightMap, each used
 * as the far map of one LightmapData with no near map.
 */
using UnityEngine;

public class TestLightmapData :MonoBehaviour {
    /// <summary>
    /// lm的使用方法
    /// </summary>
    public LightMapAsset lm;
	// Use this for initialization
	void Start () {
		int size = 3;
		Texture2D lmp1 = Resources.Load<Texture2D> ("LightMap/Lightmap-0_comp_light");
		Texture2D lmp2 = Resources.Load<Texture2D> ("LightMap/Lightmap-1_comp_light");
		Texture2D lmp3 = Resources.Load<Texture2D> ("LightMap/Lightmap-2_comp_light");

		Texture2D[] lms = new Texture2D[size];
		lms [0] = lmp1;
		lms [1] = lmp2;
		lms [2] = lmp3;
			

		LightmapData[] datas = new LightmapData[size];
		// Order matters: entry i becomes lightmap index i, which renderers refer to.
		for (int i = 0; i < size; i++) {
			LightmapData data = new LightmapData ();
			data.lightmapFar = lms [i];
			data.lightmapNear = null;
			datas [i] = data;
		}
		LightmapSettings.lightmaps = datas;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
