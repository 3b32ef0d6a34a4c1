using System.IO;
using UnityEngine;
public class Test : MonoBehaviour {
    public UILabel label;
    void Start () {
        string filePath = Table.GetPlatfromPath () + "battle_test.obj";
        Debug.Log (filePath);
        WWW url = new WWW (filePath);
        while (!url.isDone) ;

        string dirFullpath = Application.persistentDataPath + "/battle";
        // FileStream below needs the battle folder to exist.
        if (!Directory.Exists (dirFullpath)) {
            Directory.CreateDirectory (dirFullpath);
        }
		
        string file1 = Application.persistentDataPath + "/battle/battle_test.obj";
        string dir = file1.Substring (0, file1.LastIndexOf ("/"));
		// Deleting first keeps OpenOrCreate from leaving old bytes past the new length.
		if (File.Exists (file1)) {
			File.Delete (file1);
		}
        FileStream fs = new FileStream (file1, FileMode.OpenOrCreate);
        fs.Write (url.bytes, 0, url.bytesDownloaded);
		label.text = "write over!";
        fs.Close ();
        url = new WWW ("file://" + file1);
        while (!url.isDone) ;
		label.text = url.bytesDownloaded.ToString();
    }
}
