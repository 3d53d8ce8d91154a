/*
 * Wraps scene loading in one persistent instance and keeps currentScene matching the active scene,
 * refreshing it in Awake, every frame, and when GameManager asks. The main menu and gameplay load
 * fixed build indices 0 and 2, LoadNextScene loads the active index plus one, and ReloadScene
 * reloads the active scene after a delay in seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : MonoBehaviour
{
    public static ScenesManager instance;
    public Scene currentScene;

    private void Awake()
    {
        DontDestroyOnLoad(this);
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
        SetScene();
    }

    public void SetScene() => currentScene = SceneManager.GetActiveScene();

    private void Update() => SetScene();

    public void GamePlay()
    {
        SceneManager.LoadScene(2);
    }

    public void LoadNextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// The scene index is read when the delay ends; Die passes 3 when no timeline is found, giving
    /// a reload 3 seconds later.
    /// </summary>
    public void ReloadScene(float loadSceneDelay)
    {
        this.CallWithDelay(LoadCurrentScene, loadSceneDelay);
    }

    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void Exit()
    {
        Application.Quit();
    }

    private void LoadCurrentScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
