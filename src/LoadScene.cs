/*
 * Loads a scene by name in single mode, which replaces the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {

    public void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
