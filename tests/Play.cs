using System.Linq;
using UnityEngine;

// Starts the example's scenes and runs frames, as the host does
public static class Play
{
    public const float Dt = 0.1f;
    public static readonly Vector3 Ahead = Vector3.forward;
    public static readonly Vector3 Spot = new Vector3(-10, 1, 0);

    public static void Menu()
    {
        Host.Reset();
        Random.InitState(1);
        GameScenes.Register();
        Host.LoadScene(0);
        Host.Frame(Dt);
    }

    // The main menu's play button, then the gameplay scene's first frame
    public static PlayerManager Game()
    {
        Menu();
        ScenesManager.instance.GamePlay();
        Host.Frame(Dt);
        Host.Frame(Dt);
        return PlayerManager.instance;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame(Dt);
    }

    public static void Press(KeyCode key) => Host.Press(key, Dt);

    public static void Wait(float seconds) => Host.Run(seconds, Dt);

    // Puts the player at a place, facing a direction, then runs a frame
    public static void Put(Vector3 position, Vector3 forward)
    {
        PlayerManager.instance.transform.position = position;
        PlayerManager.instance.transform.forward = forward;
        Host.Frame(Dt);
    }

    public static bool Logged(string text) => Host.log.Any(line => line.Contains(text));

    public static string Prompt => PromptMessage.instance.GetComponent<TMPro.TextMeshProUGUI>().text;

    // A 2 m trigger box
    public static GameObject Trigger(string name, Vector3 position, Transform parent = null)
    {
        var go = GameScenes.Obj(name, position, parent);
        GameScenes.Box(go, new Vector3(2, 2, 2), true);
        return go;
    }
}
