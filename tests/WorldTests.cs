/*
 * Exercises the menu and scene flow, doors and keys, the hand mirror and its reflection, enemies
 * that react to light, the mirror trap, and the wiring of sounds and lamps. Most tests build their
 * props at run time with GameScenes helpers on top of the Play.Game scene. They move the player
 * with Play.Put and read the results from Animator booleans, logged sound lines and whether
 * objects were destroyed. Reflection is used where an assertion must cover every member of a type,
 * or needs a private field.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;
using static GameScenes;

// Jobs 1, 9 to 11, 14, 16 and 21: menu, doors, keys, hand mirror, creep enemy, mirror trap, sounds and lamps
public class WorldTests
{
    [Fact]
    public void MenuOpensTheGuideTintsTheTextPlaysSoundsAndMovesBetweenScenes()
    {
        Play.Menu();
        // The menu scene holds a single canvas, the how-to-play guide, which the two button
        // handlers show and hide.
        var guide = Host.Find<Canvas>().Single();
        Host.Find<MainMenuButtons>().Single().ActivateHowToPlay();
        Assert.True(guide.enabled);
        Host.Find<MainMenuButtons>().Single().UnActiveHowToPlay();
        Assert.False(guide.enabled);
        var button = Host.Find<MainMenuButtonAnimaton>().Single();
        // Hovering tints the button text red, and leaving restores white.
        button.DarkenText();
        Assert.Equal(Color.red, button.GetComponent<TextMeshProUGUI>().color);
        button.LightenText();
        Assert.Equal(Color.white, button.GetComponent<TextMeshProUGUI>().color);
        UIAudioManager.instance.PlayHoverSound();
        UIAudioManager.instance.PlayClickSound();
        Assert.True(Play.Logged("[sound] hover on UIAudioManager") && Play.Logged("[sound] click on UIAudioManager"));

        // Scene order is menu 0, intro 1, gameplay 2, checked by build index two frames after each
        // load.
        var scenes = ScenesManager.instance;
        scenes.LoadNextScene();
        Play.Frames(2);
        Assert.Equal(1, scenes.currentScene.buildIndex);
        scenes.GamePlay();
        Play.Frames(2);
        Assert.Equal(2, scenes.currentScene.buildIndex);
        var directors = DeathsDirectors.instance;
        // ReloadScene waits its delay first: the DeathsDirectors singleton is still the same
        // object at 0.9 s and has been replaced by 1.1 s.
        scenes.ReloadScene(1f);
        Play.Wait(0.9f);
        Assert.Same(directors, DeathsDirectors.instance);
        Play.Wait(0.2f);
        Assert.True(directors == null && DeathsDirectors.instance != null);
        scenes.MainMenu();
        Play.Frames(2);
        Assert.Equal(0, scenes.currentScene.buildIndex);
        // Objects named UIAudioManager or ScenesManager must total two after the return to the
        // menu, so the trip through the game scenes adds no copies.
        Assert.Equal(2, Host.Find<Transform>().Count(t => t.name is "UIAudioManager" or "ScenesManager"));
        scenes.GamePlay();
        Play.Frames(2);
        Assert.True(PlayerManager.instance != null);
        scenes.Exit();
        // Exit only records a quit request with the host.
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void DoorsOpenCloseSlamShutLockBehindAndOpenFreely()
    {
        Play.Game();
        var door = Host.Find<InteractDoor>().Single().GetComponent<Animator>();
        // From (0, 1, 4) the scene's door is in reach; the first F sets isOpen with its sound, and
        // the second clears isOpen and sets isClose.
        Play.Put(new Vector3(0, 1, 4), Ahead);
        Play.Press(KeyCode.F);
        Assert.True(door.GetBool("isOpen") && Play.Logged("[sound] doorOpen on Door"));
        Play.Press(KeyCode.F);
        Assert.True(!door.GetBool("isOpen") && door.GetBool("isClose"));

        // The leaf starts open under a SingleDoorShut trigger; entering at Spot must close it,
        // knock once and disable its interaction.
        var single = Trigger("SingleDoor", Spot);
        single.AddComponent<SingleDoorShut>();
        var leaf = Interactable<InteractDoor>("Leaf", new Vector3(-10, 1.6f, 3), "Open");
        leaf.transform.SetParent(single.transform);
        leaf.gameObject.AddComponent<AudioSource>();
        leaf.gameObject.AddComponent<Animator>().SetBool("isOpen", true);
        var free = Obj("FreeDoubleDoor", new Vector3(10, 0, 0)).AddComponent<Animator>();
        // Zero needed keys means this door reacts to the player alone: entering sets isClose, and
        // stepping back to Spot sets isOpen and clears isClose.
        Add<DoubleDoorTrigger>(Trigger("FreeTrigger", Vector3.up, free.transform), ("numOfNeededKeys", 0));
        var locked = Obj("LockedDoor", new Vector3(20, 0, 0)).AddComponent<Animator>();
        // The lock opens its door on entry and destroys itself; the single knock assertion shows
        // that the other doors play no knock.
        var lockTrigger = Trigger("Lock", Vector3.up, locked.transform).AddComponent<DoubleDoorLock>();
        Play.Frames(1);

        Play.Put(Spot, Ahead);
        Assert.True(!leaf.GetComponent<Animator>().GetBool("isOpen") && leaf.GetComponent<Animator>().GetBool("isClose"));
        Assert.True(Play.Logged("[sound] knock on Leaf") && !leaf.enabled);
        Play.Put(new Vector3(10, 1, 0), Ahead);
        Assert.True(free.GetBool("isClose"));
        Play.Put(Spot, Ahead);
        Assert.True(free.GetBool("isOpen") && !free.GetBool("isClose"));
        Play.Put(new Vector3(20, 1, 0), Ahead);
        Assert.True(locked.GetBool("isOpen") && lockTrigger == null);
        Assert.Single(Host.log, line => line.Contains("[sound] knock"));
    }

    [Fact]
    public void AKeyDoubleDoorOpensOnlyWithItsKeysTakesThemAndClearsBothPrompts()
    {
        var player = Play.Game();
        var frame = Obj("DoubleDoor", new Vector3(10, 0, 0)).AddComponent<Animator>();
        var first = Interactable<InteractDoubleDoor>("First", new Vector3(9, 1.6f, 3), "Needs 2 keys");
        var second = Interactable<InteractDoubleDoor>("Second", new Vector3(11, 1.6f, 3), "Needs 2 keys");
        var trigger = Add<DoubleDoorTrigger>(Trigger("KeyTrigger", Vector3.up, frame.transform),
            ("numOfNeededKeys", 2), ("firstDoor", first), ("secondDoor", second));
        // With 1 of 2 keys, entering leaves the door untouched; stepping out to Spot and back in
        // with 3 keys closes it.
        player.numOfKeysHeld = 1;
        Play.Frames(1);
        Play.Put(new Vector3(10, 1, 0), Ahead);
        Assert.False(frame.GetBool("isClose"));
        Play.Put(Spot, Ahead);
        player.numOfKeysHeld = 3;
        Play.Put(new Vector3(10, 1, 0), Ahead);
        // The needed keys are taken (3 → 1), both leaves' prompts are blanked, and the trigger
        // destroys itself.
        Assert.True(frame.GetBool("isClose") && player.numOfKeysHeld == 1);
        Assert.True(first.promptMessage == "" && second.promptMessage == "" && trigger == null);
    }

    [Fact]
    public void TakingAKeyAddsOneAndKillsItsMannequinAndXInsideAPickupKeyKillsTheKeyMannequin()
    {
        var player = Play.Game();
        var enemy = Host.Find<EnemyController>().Single();
        // The scene's key is in reach from (0, 1, 26); taking it adds one key and starts the death
        // of the scene's single EnemyController.
        Play.Put(new Vector3(0, 1, 26), Ahead);
        Play.Press(KeyCode.F);
        Assert.Equal(1, player.numOfKeysHeld);
        Assert.True(enemy.enemy.agent.isStopped && enemy.deathPart.isPlaying && !enemy.mesh.enabled && !enemy.rig.activeSelf);
        // 1.1 s later that enemy and every InteractKey are gone.
        Play.Wait(1.1f);
        Assert.True(enemy == null && Host.Find<InteractKey>().Count == 0);

        var body = Obj("KeyMannequin", new Vector3(-10, 0, 10));
        var mannequin = body.AddComponent<KeyMannequin>();
        mannequin.agent = body.AddComponent<NavMeshAgent>();
        mannequin.centrePoint = body.transform;
        var pickup = Trigger("PickupKey", Spot).AddComponent<PickupKey>();
        Box(Obj("Crate", Spot), Vector3.one, false);
        // X acts only inside a PickupKey trigger: away from it both objects survive, and at Spot
        // it destroys the pickup and the KeyMannequin.
        Play.Press(KeyCode.X);
        Assert.True(pickup != null && mannequin != null);
        Play.Put(Spot, Ahead);
        Play.Press(KeyCode.X);
        Assert.True(pickup == null && mannequin == null);
    }

    [Fact]
    public void HandMirrorIsTakenOnceOrPickedUpAndShownHiddenAndFoundByTheBossArea()
    {
        var player = Play.Game();
        var pickup = Interactable<InteractHandMirror>("MirrorPickup", new Vector3(-10, 1.6f, 2), "Take the mirror");
        // errorMessage is set by name; while a mirror is held, F turns it into the pickup's
        // prompt, and without one F takes the mirror and destroys the pickup.
        Host.Set(pickup, "errorMessage", "You already hold a mirror");
        player.hasMirror = true;
        Play.Put(Spot, Ahead);
        Play.Press(KeyCode.F);
        Assert.Equal("You already hold a mirror", pickup.promptMessage);
        player.hasMirror = false;
        Play.Press(KeyCode.F);
        Assert.True(player.hasMirror && pickup == null);

        var handMirror = player.GetComponentInChildren<HandMirror>().gameObject;
        // Entering the PickupMirror trigger reactivates the player's hidden hand mirror and
        // removes the trigger.
        var pickupMirror = Trigger("PickupMirror", new Vector3(10, 1, 0)).AddComponent<PickupMirror>();
        Play.Frames(1);
        handMirror.SetActive(false);
        Play.Put(new Vector3(10, 1, 0), Ahead);
        Assert.True(handMirror.activeSelf && pickupMirror == null);

        var controller = Obj("MirrorHolder", Vector3.zero).AddComponent<HandMirrorController>();
        var bossArea = Obj("BossArea", Vector3.zero).AddComponent<ActivateMirror>();
        var bossMirror = Obj("BossMirror", Vector3.zero, bossArea.transform);
        Play.Frames(1);
        // setNotActive and setActive toggle the holder's own GameObject, and
        // ActivateMirror.instance.mirror must be the child made under the boss area.
        HandMirrorController.instance.setNotActive();
        Assert.False(controller.gameObject.activeSelf);
        HandMirrorController.instance.setActive();
        Assert.True(controller.gameObject.activeSelf);
        Assert.Same(bossMirror, ActivateMirror.instance.mirror);
    }

    [Fact]
    public void AnEyesEnemyUpCloseRaisesAndLightsTheMirrorAndFarAwayLowersAndFadesIt()
    {
        var player = Play.Game();
        player.hasMirror = true;
        var enemy = BuildEnemy("Eyes", new Vector3(-10, 0, 5), EnemyController.EnemyType.EyesEnemy);
        enemy.killCount = 9;
        var animator = player.GetComponentInChildren<HandMirror>().GetComponent<Animator>();
        var light = player.GetComponentInChildren<MirrorReflection>().GetComponent<Light>();
        Play.Frames(1);
        // The enemy is held still and turned against Ahead; from (-7, 1, 1) the mirror stays down,
        // at Spot it is raised at light intensity 4, and from (-10, 1, -5) it is lowered and
        // dimming.
        enemy.enemy.agent.isStopped = true;
        enemy.transform.forward = -Ahead;
        Play.Put(new Vector3(-7, 1, 1), Ahead);
        Assert.False(animator.GetBool("isEquipped"));
        Play.Put(Spot, Ahead);
        Assert.True(animator.GetBool("isEquipped") && light.intensity == 4f);
        Play.Put(new Vector3(-10, 1, -5), Ahead);
        Assert.True(!animator.GetBool("isEquipped") && light.intensity < 4f);
    }

    [Fact]
    public void TheReflectionBurnsAnEnemyForTwoSecondsThenBreaksTheMirrorOnOneWithKillsLeftAndKillsOneWithOneLeft()
    {
        var player = Play.Game();
        player.hasMirror = true;
        var enemy = BuildEnemy("Eyes", new Vector3(-10, 0, 4), EnemyController.EnemyType.EyesEnemy);
        // killCount 2 lets the first burn break the mirror without killing, and the second burn
        // then kills.
        enemy.killCount = 2;
        var flame = enemy.GetComponentInChildren<FlameParticalFlag>().GetComponent<ParticleSystem>();
        Play.Frames(1);
        enemy.enemy.agent.isStopped = true;
        enemy.transform.position = new Vector3(-10, 0, 4);
        enemy.transform.forward = -Ahead;
        // The flame plays while the reflection holds the enemy; between 1.8 and 2.1 s the mirror
        // is lost, the flame stops, killCount drops to 1 and the reflection light is zeroed.
        Play.Put(Spot, Ahead);
        Play.Frames(1);
        Assert.True(flame.isPlaying);
        Play.Wait(1.8f);
        Assert.True(player.hasMirror);
        Play.Wait(0.3f);
        Assert.True(!player.hasMirror && !flame.isPlaying && enemy.killCount == 1);
        Assert.Equal(0f, player.GetComponentInChildren<MirrorReflection>().GetComponent<Light>().intensity);

        // With the mirror given back, the next burn keeps it and kills the enemy: the mesh is
        // hidden by 2.3 s and the object destroyed a second later.
        player.hasMirror = true;
        Play.Wait(2.3f);
        Assert.True(player.hasMirror && !enemy.mesh.enabled);
        Play.Wait(1f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void TheTestLightDestroysWhatItShinesOnAfterASecondAndAHalfAndTakesTheMirror()
    {
        var player = Play.Game();
        player.hasMirror = true;
        var holder = Obj("TestMirror", Spot);
        // The mask has only the enemy layer's bit set, and the target is put on that layer with a
        // collider.
        var light = Add<_test>(Obj("TestLight", Vector3.zero, holder.transform), ("layerMask", (LayerMask)(1 << EnemyLayer)));
        light.gameObject.AddComponent<Light>().intensity = 4f;
        var target = Obj("Target", new Vector3(-10, 1, 5));
        target.layer = EnemyLayer;
        Box(target, Vector3.one, false);
        // At intensity 4 the target survives 1.4 s and is destroyed by 1.7 s, which also takes the
        // mirror and zeroes the light.
        Play.Wait(1.4f);
        Assert.True(target != null && player.hasMirror);
        Play.Wait(0.3f);
        Assert.True(target == null && !player.hasMirror && light.GetComponent<Light>().intensity == 0f);
    }

    [Fact]
    public void CreepEnemyIsHeldByItsLightWaitsForThePlayerStandsInTheFlashlightAndComesOnInTheDark()
    {
        var player = Play.Game();
        player.hasPickedUpFlashlight = true;
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.R);
        var body = Obj("Creep", new Vector3(-10, 0, 7));
        Box(body, new Vector3(1, 2, 1), true).center = new Vector3(0, 1, 0);
        body.AddComponent<NavMeshAgent>();
        var envLight = Obj("EnvLight", new Vector3(-10, 3, 7));
        var creep = Add<AICreepEnemy>(body, ("creepEnemy", ScriptableObject.CreateInstance<CreepEnemyScriptabelObject>()), ("envLight", envLight));
        creep.envLightStoppingEnemy = true;
        var escape = Obj("EscapeDoor", new Vector3(-12, 0, 7)).AddComponent<Animator>();
        Add<EscapeDoor>(body, ("animator", escape));
        // With its environment light on, the creep stays at z = 7 for a second and the escape door
        // stays open.
        Play.Put(Spot, Ahead);
        Play.Wait(1f);
        Assert.True(body.transform.position.z == 7f && !escape.GetBool("isClose"));

        // With that light off but the player far away at z = -10, it still holds, and the escape
        // door closes.
        envLight.SetActive(false);
        Play.Put(new Vector3(-10, 1, -10), Ahead);
        Play.Wait(1f);
        Assert.True(body.transform.position.z == 7f && escape.GetBool("isClose"));
        // Once the player returns, it advances to z between 4 and 5 within 1.5 s and is stopped in
        // the lit flashlight's beam.
        Play.Put(Spot, Ahead);
        Play.Wait(1.5f);
        Assert.InRange(body.transform.position.z, 4f, 5f);
        Assert.True(body.GetComponent<NavMeshAgent>().isStopped);

        // Switching the flashlight off lets it reach the player, and the EyesEnemyDeath timeline
        // starts within 1.5 s.
        Play.Press(KeyCode.R);
        Play.Wait(1.5f);
        Assert.True(Play.Logged("[timeline] EyesEnemyDeath"));
    }

    [Fact]
    public void AMannequinInTheTrapFacingTheMirrorCanBePushedButNotFromBehind()
    {
        Play.Game();
        // The trap box is 4 m wide, centred at (-10, 1, 10), so it spans z 8 to 12 and holds a
        // mannequin at z = 9.
        Box(Obj("TrapMirror", new Vector3(-10, 1, 10)), new Vector3(4, 4, 4), true).gameObject.AddComponent<CheckRange>();
        var mannequin = Interactable<InteractPEnemy>("Mannequin", new Vector3(-10, 1.6f, 9), "");
        mannequin.gameObject.tag = "PatrolEnemy";
        // Turned against Ahead, the mannequin offers no prompt and F leaves it; turned along
        // Ahead, it offers "Push using F" and a push destroys it.
        mannequin.transform.forward = -Ahead;
        Play.Put(new Vector3(-10, 1, 7), Ahead);
        Play.Press(KeyCode.F);
        Assert.True(Play.Prompt == "" && mannequin != null);
        mannequin.transform.forward = Ahead;
        Play.Frames(2);
        Assert.Equal("Push using F", Play.Prompt);
        Play.Press(KeyCode.F);
        Assert.True(mannequin == null);

        var first = Interactable<InteractPEnemy>("First", new Vector3(-10, 1.6f, 11), "");
        first.gameObject.tag = "PatrolEnemy";
        Play.Frames(1);
        var second = Interactable<InteractPEnemy>("Second", new Vector3(-10, 1.6f, 11), "");
        second.gameObject.tag = "PatrolEnemy";
        Play.Frames(1);
        // Two mannequins enter a frame apart at the same point; moving the first out to z = 20
        // clears only its own inTrapRange, so range is tracked per mannequin.
        first.transform.position = new Vector3(-10, 1.6f, 20);
        Play.Frames(1);
        Assert.True(second.inTrapRange && !first.inTrapRange);
    }

    [Fact]
    public void EachAudioManagerCallPlaysItsOwnClipAndALampGlowsInItsLightsColour()
    {
        Play.Game();
        var speaker = Obj("Speaker", Vector3.zero).AddComponent<AudioSource>();
        Host.log.Clear();
        // Every public method starting with Play is called with the speaker; the sorted log must
        // match one line per private AudioClip field, so each method plays a distinct clip and
        // every clip has a method.
        foreach (var play in typeof(AudioManager).GetMethods().Where(m => m.Name.StartsWith("Play")))
            play.Invoke(AudioManager.instance, new object[] { speaker });
        var clips = typeof(AudioManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioClip));
        Assert.Equal(clips.Select(f => $"[sound] {f.Name} on Speaker").OrderBy(s => s), Host.log.OrderBy(s => s));

        // The lamp copies its spotlight's colour into the material's _EmissionColor; after the
        // light is disabled, a colour change is not copied, so the emission stays yellow.
        var spot = Obj("Spot", Vector3.zero).AddComponent<Light>();
        spot.color = Color.yellow;
        var glass = new Material("LampGlass");
        Add<CeilingLight>(Obj("Lamp", Vector3.zero), ("material", glass), ("spotLight", spot));
        Play.Frames(1);
        Assert.Equal(Color.yellow, glass.GetColor("_EmissionColor"));
        spot.enabled = false;
        spot.color = Color.red;
        Play.Frames(1);
        Assert.Equal(Color.yellow, glass.GetColor("_EmissionColor"));
    }
}
