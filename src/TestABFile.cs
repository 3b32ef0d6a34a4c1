using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class TestABFile :MonoBehaviour {
	// Use this for initialization
	void Start () {
        StartCoroutine (LoadABFile2());
	}
    private IEnumerator  LoadABFile2(){
		string url = "file:" + Application.dataPath + "/StreamingAssets/AssetBundle/mainscenelm";
		WWW www = WWW.LoadFromCacheOrDownload(url, 0);
        // Yielding the WWW suspends the coroutine until the download finishes.
        yield return www;
        AssetBundle fab = www.assetBundle;
		string[] s = fab.GetAllAssetNames ();
		Object[] os=fab.LoadAllAssets ();
		Debug.Log (os.Length);
		LightMapAsset asset;
		// The as cast yields null when the first asset is not a LightMapAsset.
		asset = os [0] as LightMapAsset;
		Debug.Log (asset);

    }

    private IEnumerator LoadABFile()
    {
        string url = "file:" + Application.dataPath + "/StreamingAssets/AssetBundle/AssetBundle";
        string url2 = "file:" + Application.dataPath + "/StreamingAssets/AssetBundle/mainscenelm";
        string url3 = "file:" + Application.dataPath + "/StreamingAssets/AssetBundle/";
        WWW www = WWW.LoadFromCacheOrDownload(url2, 0);
        yield return www;

        AssetBundle fab = www.assetBundle;
        Debug.Log(fab.name);
        GameObject ob = fab.LoadAsset("stonehouse01") as GameObject;
        Debug.Log(ob);
        if (ob != null)
        {
            Instantiate(ob);
            fab.Unload(false);
        }

    }
}
