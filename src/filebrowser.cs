/*
 * From Start, walks every folder under the project data path depth first and logs each folder
 * whose path contains Raw, along with its files.
 */
using UnityEngine;
using System.IO;

public class filebrowser : MonoBehaviour
{
	void ProcessFolder(string f) {
        if (f.Contains("Raw")) {
            Debug.Log("Folder: " + f);
        }
        string[] files = Directory.GetFiles(f);
        foreach (string file in files) {
            // The check tests the folder path, not the file, so every file in a matching folder is
            // logged.
            if (f.Contains("Raw")) {
                Debug.Log("File: " + file);
            }
        }
        string[] dirs = Directory.GetDirectories(f);
        foreach (string dir in dirs) {
            ProcessFolder(dir);
        }
    }

	// Use this for initialization
	void Start () 
	{
        ProcessFolder(Application.dataPath);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
