using UnityEngine;
using System.Collections;

/// <summary>
/// Script of the scene "LoadingScene", the hop between two scenes: callers store the target in
/// Game.nextSceneName and load this scene, which fills its progress bar over a few frames and
/// then loads the target.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    private const int Steps = 10;

    public UIProgressBar loadingProgress;
    public UILabel progressLabel;

    void Start()
    {
        StartCoroutine(Load(Game.GetInstance().nextSceneName));
    }

    private IEnumerator Load(string nextScene)
    {
        for (int i = 0; i <= Steps; i++)
        {
            float value = (float)i / Steps;
            if (loadingProgress != null)
            {
                loadingProgress.value = value;
            }
            if (progressLabel != null)
            {
                progressLabel.text = Mathf.FloorToInt(value * 100) + "%";
            }
            yield return null;
        }
        Application.LoadLevel(nextScene);
    }
}
