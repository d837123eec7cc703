using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads scenes for the other scripts, from the object tagged SCENELOADER. With fade, its own
/// full-view image goes from clear to black before the load and is cleared after it.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public Image fadeImage;
    public float fadeTime = 0.5f;

    public void LoadScene(string sceneName, System.Action onLoaded = null, bool fade = true)
    {
        if (fade)
        {
            StartCoroutine(FadeAndLoad(sceneName, onLoaded));
        }
        else
        {
            Load(sceneName, onLoaded);
        }
    }

    IEnumerator FadeAndLoad(string sceneName, System.Action onLoaded)
    {
        float startTime = Time.time;
        while (Time.time - startTime < fadeTime)
        {
            fadeImage.color = new Color(0f, 0f, 0f, (Time.time - startTime) / fadeTime);
            yield return null;
        }
        fadeImage.color = Color.black;

        Load(sceneName, onLoaded);

        fadeImage.color = Color.clear;
    }

    void Load(string sceneName, System.Action onLoaded)
    {
        SceneManager.LoadScene(sceneName);

        if (onLoaded != null)
        {
            onLoaded();
        }
    }
}
