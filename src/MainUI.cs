/*
 * Lazily creates one shared MainUI holding references to scene UI objects, which other code fills
 * in and reads.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainUI
{
    private static MainUI mainUI = null;
    public MainScene mainScene = null;
    public FightUI fightUI = null;
    public GroupFightSceneUI groupFightSceneUI = null;

    public static MainUI GetInstance()
    {
        // Created on first request, with no locking.
        if (mainUI == null)
        {
            mainUI = new MainUI();
        }
        return mainUI;
    }
}
