/*
 * Builds the player prefab and three scenes in code and hands them to Host. Register makes the
 * prefab first, then registers MainMenu, House and Game in that order, each with the method that
 * fills that scene. The builders share small helpers: Obj creates GameObjects, Add and
 * Interactable attach components and fill their fields by name through Host.Set, and Box and
 * Timeline make colliders and timed directors. BuildHouse and BuildGame both add the HUD and use
 * the static playerPrefab, so Register has to set it before either scene is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.UI;

// Unity's part: the build list, the scenes and the player prefab as the scene files would hold them
public static class GameScenes
{
    /// <summary>
    /// Interactables go on layer 6, so the player's InteractableMask of 1 &lt;&lt; 6 = 64 covers
    /// them, and enemies go on layer 7, so the mirror's mask of 1 &lt;&lt; 7 = 128 sees only them.
    /// </summary>
    public const int InteractableLayer = 6;
    public const int EnemyLayer = 7;

    public static GameObject playerPrefab;

    // Registers the build list as Unity's build settings would
    public static void Register()
    {
        playerPrefab = BuildPlayerPrefab();
        Host.AddScene("MainMenu", BuildMainMenu);
        Host.AddScene("House", BuildHouse);
        Host.AddScene("Game", BuildGame);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the given position as local to the parent, so
    /// the camera placed at (0, 0.6, 0) sits 0.6 above the player wherever the player stands;
    /// without a parent it is a world position.
    /// </summary>
    public static GameObject Obj(string name, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Each (field, value) pair is written by Host.Set after the component exists, in the order
    /// given, so fields that a scene file would hold can be filled by name.
    /// </summary>
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        foreach (var (field, value) in fields) Host.Set(component, field, value);
        return component;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    public static PlayableDirector Timeline(string name, double duration, Transform parent = null)
    {
        var director = Obj(name, Vector3.zero, parent).AddComponent<PlayableDirector>();
        director.playableAsset = ScriptableObject.CreateInstance<PlayableAsset>();
        director.playableAsset.duration = duration;
        return director;
    }

    public static T Interactable<T>(string name, Vector3 position, string prompt) where T : Interactable
    {
        // The object goes on InteractableLayer with a non-trigger half-unit cube, so the mask 1 <<
        // InteractableLayer set up in BuildPlayerPrefab covers it.
        var go = Obj(name, position);
        go.layer = InteractableLayer;
        Box(go, new Vector3(0.5f, 0.5f, 0.5f), false);
        var interactable = go.AddComponent<T>();
        interactable.promptMessage = prompt;
        return interactable;
    }

    public static GameObject BuildPlayerPrefab()
    {
        // Hierarchy: Player holds Main Camera, which holds Flashlight 0.3 to the right and
        // HandMirror 0.3 to the left, both 0.3 down and 0.4 ahead; HandMirror holds MirrorLight.
        var player = Obj("Player", Vector3.zero);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        var camera = Obj("Main Camera", new Vector3(0, 0.6f, 0), player.transform);
        camera.AddComponent<CinemachineVirtualCamera>();
        camera.AddComponent<AudioSource>();
        var flashlight = Obj("Flashlight", new Vector3(0.3f, -0.3f, 0.4f), camera.transform);
        var mirror = Obj("HandMirror", new Vector3(-0.3f, -0.3f, 0.4f), camera.transform);
        mirror.AddComponent<HandMirror>();
        var mirrorLight = Obj("MirrorLight", Vector3.zero, mirror.transform);
        mirrorLight.AddComponent<Light>().intensity = 0f;
        Add<MirrorReflection>(mirrorLight, ("layerMask", (LayerMask)(1 << EnemyLayer)));

        var settings = ScriptableObject.CreateInstance<PlayerScriptableObject>();
        settings.playerInteractions = ScriptableObject.CreateInstance<PlayerInteractionsScriptableObject>();
        settings.playerInteractions.InteractableMask = 1 << InteractableLayer;
        settings.playerFlashlight = ScriptableObject.CreateInstance<PlayerFlashlightScriptableObject>();
        // The flashlight and mirror Animators and the flashlight Light are added inside this call,
        // so each exists on its object before PlayerManager's field is set to it.
        Add<PlayerManager>(player, ("playerScriptableObject", settings), ("mirrorAnimator", mirror.AddComponent<Animator>()),
            ("flashLightAnimation", flashlight.AddComponent<Animator>()), ("flashLight", flashlight.AddComponent<Light>()));
        player.AddComponent<playerController>();
        player.AddComponent<InputManager>();
        player.AddComponent<PlayerUI>();
        // The action asset comes from a new PlayerControls, so the Player map binds Interact to F
        // and four more actions to Q, R, U and K.
        player.AddComponent<PlayerInput>().actions = new PlayerControls().asset;
        return Host.Prefab(player);
    }

    public static void BuildHud()
    {
        var hud = Obj("HUD", Vector3.zero);
        hud.AddComponent<Canvas>();
        Obj("Prompt", Vector3.zero, hud.transform).AddComponent<TextMeshProUGUI>().gameObject.AddComponent<PromptMessage>();
        Obj("Keys", Vector3.zero, hud.transform).AddComponent<TextMeshProUGUI>().gameObject.AddComponent<KeysNum>();
        var battery = Obj("Battery", Vector3.zero, hud.transform);
        // Builds Bar75, Bar50, Bar25 and Bar0 under Battery in that order. The next line turns off
        // all but the first, so the HUD starts with Bar75 alone.
        battery.AddComponent<Battery>().batteryList = new[] { "75", "50", "25", "0" }
            .Select(step => Obj("Bar" + step, Vector3.zero, battery.transform).AddComponent<RawImage>()).ToList();
        battery.GetComponent<Battery>().batteryList.Skip(1).ToList().ForEach(bar => bar.enabled = false);
        Obj("FlashlightIcon", Vector3.zero, hud.transform).AddComponent<RawImage>().gameObject.AddComponent<Flashlight>();
        Obj("MirrorIcon", Vector3.zero, hud.transform).AddComponent<RawImage>().gameObject.AddComponent<Mirror>();
        Obj("UVIcon", Vector3.zero, hud.transform).AddComponent<RawImage>().gameObject.AddComponent<UV>();
    }

    // Clips named after AudioManager's fields
    public static AudioManager BuildAudioManager()
    {
        var audioManager = Obj("AudioManager", Vector3.zero).AddComponent<AudioManager>();
        // Only non-public instance fields of type AudioClip are filled, each with a one-second
        // clip named after its field, so a new private clip field is covered with no change here;
        // public AudioClip fields are not touched.
        foreach (var field in typeof(AudioManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(audioManager, new AudioClip(field.Name, 1f));
        return audioManager;
    }

    public static EnemyController BuildEnemy(string name, Vector3 position, EnemyController.EnemyType type)
    {
        var go = Obj(name, position);
        go.layer = EnemyLayer;
        // A trigger box 1 wide, 2 high and 1 deep, raised by 1 so it spans from the feet at y 0 to
        // y 2.
        Box(go, new Vector3(1, 2, 1), true).center = new Vector3(0, 1, 0);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        var enemy = Add<EnemyController>(go, ("enemyType", type));
        enemy.range = 3f;
        // The centre point is its own root object at the spawn position, not a child of the enemy,
        // so it stays where the enemy started.
        enemy.centrePoint = Obj(name + "Centre", position).transform;
        enemy.eyes = Obj("Eyes", new Vector3(0, 1.6f, 0), go.transform).transform;
        enemy.deathPart = Obj("DeathParticles", Vector3.zero, go.transform).AddComponent<ParticleSystem>();
        enemy.mesh = Obj("Mesh", Vector3.zero, go.transform).AddComponent<SkinnedMeshRenderer>();
        enemy.rig = Obj("Rig", Vector3.zero, go.transform);
        Obj("Flame", Vector3.zero, go.transform).AddComponent<ParticleSystem>().gameObject.AddComponent<FlameParticalFlag>();
        return enemy;
    }

    public static void BuildMainMenu()
    {
        Obj("ScenesManager", Vector3.zero).AddComponent<ScenesManager>();
        var uiAudio = Obj("UIAudioManager", Vector3.zero);
        Add<UIAudioManager>(uiAudio, ("audioSource", uiAudio.AddComponent<AudioSource>()),
            ("hoverSound", new AudioClip("hover", 0.2f)), ("clickSound", new AudioClip("click", 0.2f)));
        var howToPlay = Obj("HowToPlay", Vector3.zero).AddComponent<Canvas>();
        howToPlay.enabled = false;
        Add<MainMenuButtons>(Obj("Buttons", Vector3.zero), ("canvas", howToPlay));
        var text = Obj("PlayText", Vector3.zero).AddComponent<TextMeshProUGUI>();
        text.text = "Play";
        Add<MainMenuButtonAnimaton>(text.gameObject, ("text", text), ("hoverColor", Color.red), ("normalColor", Color.white));
    }

    public static void BuildHouse()
    {
        BuildHud();
        var player = Object.Instantiate(playerPrefab, new Vector3(0, 1, 0), Quaternion.identity);
        var cutscenes = Obj("CutscenesManager", Vector3.zero);
        // The cutscene manager gets the controllers of the player instance made just above, not of
        // the prefab, and two directors of 3 and 2 seconds. The letter is then tied to this
        // manager and to its own canvas.
        var manager = Add<CutscenesManager>(cutscenes, ("firstCut", Timeline("OpeningCut", 3d, cutscenes.transform)),
            ("controller", player.GetComponent<playerController>()), ("characterController", player.GetComponent<CharacterController>()));
        manager.secondCut = Timeline("SecondCut", 2d, cutscenes.transform);
        var letterCanvas = Obj("LetterCanvas", Vector3.zero).AddComponent<Canvas>();
        var letter = Interactable<InteractMomLetter>("MomLetter", new Vector3(0, 1.6f, 2), "Read the letter");
        Host.Set(letter, "letterCanvas", letterCanvas);
        Host.Set(letter, "cutscenesManager", manager);
        // The letter stands at z 2 and the front door at z 5, both at eye height 1.6, in front of
        // the player at the origin.
        Interactable<TeleportNextScene>("FrontDoor", new Vector3(0, 1.6f, 5), "Go outside");
    }

    // The player spawns at the origin facing +z; the rest stands on a line in front of it
    public static void BuildGame()
    {
        // Unlike BuildHouse, nothing here instantiates the player: GameManager gets the prefab
        // itself, and InitialCheckpoint sits where BuildHouse puts its player, at (0, 1, 0).
        BuildHud();
        Add<GameManager>(Obj("GameManager", Vector3.zero), ("player", playerPrefab));
        Obj("InitialCheckpoint", new Vector3(0, 1, 0)).AddComponent<InitialCheckpoint>();
        var deaths = Obj("DeathsDirectors", Vector3.zero).AddComponent<DeathsDirectors>();
        // The death directors last 0.5, 3, 4, 3.5 and 5 seconds, and each is a child of the
        // DeathsDirectors object.
        deaths.cutTransition = Timeline("CutTransition", 0.5d, deaths.transform);
        deaths.eyesEnemyTimeline = Timeline("EyesEnemyDeath", 3d, deaths.transform);
        deaths.enemyKeyTimeline = Timeline("KeyEnemyDeath", 4d, deaths.transform);
        deaths.DollTimeline = Timeline("DollDeath", 3.5d, deaths.transform);
        deaths.twoFacedTimeline = Timeline("TwoFacedDeath", 5d, deaths.transform);
        BuildAudioManager();

        // Along +z: the flashlight at 2, the battery at 4, the door at 6, a 2-unit trigger cube
        // for saving at 9, the key at 28 and its mannequin at 30.
        Interactable<InteractFlashlight>("FlashlightPickup", new Vector3(0, 1.6f, 2), "Pick up the flashlight");
        var battery = Interactable<InteractBattery>("BatteryPickup", new Vector3(0, 1.6f, 4), "Take the battery");
        Host.Set(battery, "errorMessage", "You already hold a battery");
        var door = Interactable<InteractDoor>("Door", new Vector3(0, 1.6f, 6), "Open or close the door");
        door.gameObject.AddComponent<Animator>();
        door.gameObject.AddComponent<AudioSource>();
        var save = Obj("SaveCheckpoint", new Vector3(0, 1, 9));
        Box(save, new Vector3(2, 2, 2), true);
        Add<SaveCheckpoint>(save, ("spawnPoint", save.transform));

        var mannequin = BuildEnemy("KeyMannequin", new Vector3(0, 0, 30), EnemyController.EnemyType.KeyEnemy);
        // The key is given the mannequin's controller, the enemy standing 2 units beyond it.
        Interactable<InteractKey>("Key", new Vector3(0, 1.6f, 28), "Take the key").enemyController = mannequin;
    }
}
