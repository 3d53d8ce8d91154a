/*
 * Runs whole-game scenarios for the player's life cycle and equipment: spawning and checkpoints,
 * death and reload, interaction prompts, the flashlight, the UV light and the HUD. Each test
 * starts a scene with Play.Game or Play.Menu and drives it with key presses, player placements and
 * waits on the simulated clock. It then asserts on singletons such as GameManager.instance and
 * PlayerManager.instance, and on lines in Host.log. Sounds and timelines are observed only through
 * logged lines of the form "[sound] clip on object" and "[timeline] name". Timed steps are
 * bracketed by waiting a little short of the expected moment and then a little past it, so a
 * change to a duration shows up as a failure on one side.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Jobs 2, 3 and 5 to 8: spawn, death, interaction, flashlight, UV light and the HUD
public class PlayerTests
{
    [Fact]
    public void SpawnsAtTheInitialCheckpointAndComesBackAtTheSavedOneWithTheFlashlight()
    {
        // Play.Game returns the player, which the first assertion expects at the start checkpoint
        // (0, 1, 0).
        var player = Play.Game();
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        // The player starts out looking at the flashlight pickup, as the next test's first prompt
        // assertion shows, so this F press takes it before any checkpoint is saved, and that saved
        // state is what the respawned player must carry.
        Play.Press(KeyCode.F);
        // Turning the checkpoint to face +x lets the respawn check prove that the facing comes
        // from the checkpoint rather than from the old player.
        Host.Find<SaveCheckpoint>().Single().transform.forward = Vector3.right;
        Play.Put(new Vector3(0, 1, 9), Ahead);
        Assert.Equal(new Vector3(0, 1, 9), GameManager.instance.lastKnownCheckpointPosition);
        Assert.True(GameManager.instance.hasPickedUpFlashlight);

        // K followed by 4.5 s must end in a reload: a new PlayerManager object, standing at the
        // saved checkpoint, facing +x and still holding the flashlight.
        Play.Press(KeyCode.K);
        Play.Wait(4.5f);
        Assert.NotSame(player, PlayerManager.instance);
        Assert.Equal(new Vector3(0, 1, 9), PlayerManager.instance.transform.position);
        Assert.Equal(Vector3.right, PlayerManager.instance.transform.forward);
        Assert.True(PlayerManager.instance.hasPickedUpFlashlight);
        // The reload must find its checkpoint, so the missing-checkpoint message stays out of the
        // log, and exactly one AudioManager may exist afterwards.
        Assert.False(Play.Logged("No inital checkpoint"));
        Assert.Single(Host.Find<Transform>(), t => t.name == "AudioManager");

        // A checkpoint added at run time at Spot takes over once passed, and walking back over the
        // earlier one at (0, 1, 9) leaves the saved position at Spot.
        var later = Trigger("LaterCheckpoint", Spot);
        GameScenes.Add<SaveCheckpoint>(later, ("spawnPoint", later.transform));
        Play.Put(Spot, Ahead);
        Play.Put(new Vector3(0, 1, 9), Ahead);
        Assert.Equal(Spot, GameManager.instance.lastKnownCheckpointPosition);
    }

    /// <summary>
    /// Each death id picks its timeline and duration; id 9 has none, so the error line is logged
    /// and the reload still comes after 3 s.
    /// </summary>
    [Theory]
    [InlineData(0, "EyesEnemyDeath", 3f)]
    [InlineData(1, "KeyEnemyDeath", 4f)]
    [InlineData(2, "DollDeath", 3.5f)]
    [InlineData(3, "TwoFacedDeath", 5f)]
    [InlineData(9, "Error: No death timeline is assigned to the following ID 9", 3f)]
    public void DeathPlaysItsTimelineThenReloadsAfterItsDuration(int id, string line, float duration)
    {
        var player = Play.Game();
        GameManager.instance.Die(id);
        // A single Die call takes control away at once: the virtual camera, movement script,
        // character controller and the prompt's canvas are all disabled.
        Assert.False(player.GetComponentInChildren<CinemachineVirtualCamera>().enabled);
        Assert.False(player.GetComponent<playerController>().enabled);
        Assert.False(player.GetComponent<CharacterController>().enabled);
        Assert.False(PromptMessage.instance.transform.parent.GetComponent<Canvas>().enabled);
        Assert.True(Play.Logged("[timeline] CutTransition") && Play.Logged(line));

        // The reload is checked 0.2 s either side of the duration; for id 3 the player is still
        // the same object at 4.8 s and has been replaced by 5.2 s.
        Play.Wait(duration - 0.2f);
        Assert.Same(player, PlayerManager.instance);
        Play.Wait(0.4f);
        Assert.NotSame(player, PlayerManager.instance);
    }

    [Fact]
    public void NoPlayerNoDeath()
    {
        Play.Game();
        GameManager.instance.Die(0);
        // With a death already under way, a second Die call must add nothing to the cleared log.
        Host.log.Clear();
        GameManager.instance.Die(1);
        Assert.Empty(Host.log);
    }

    /// <summary>
    /// A prompt needs both gaze and reach: facing +x clears it, and from z = -1.5 the pickup is
    /// looked at but out of reach, so F there leaves the flashlight untaken.
    /// </summary>
    [Fact]
    public void LookingAtAnInteractableWithinReachShowsItsPromptAndInteractRunsIt()
    {
        var player = Play.Game();
        Assert.Equal("Pick up the flashlight", Play.Prompt);
        Play.Put(new Vector3(0, 1, 0), Vector3.right);
        Assert.Equal("", Play.Prompt);
        Play.Put(new Vector3(0, 1, -1.5f), Ahead);
        Assert.Equal("", Play.Prompt);
        Play.Press(KeyCode.F);
        Assert.False(player.hasPickedUpFlashlight);

        Play.Put(new Vector3(0, 1, 0), Ahead);
        Play.Press(KeyCode.F);
        Assert.True(player.hasPickedUpFlashlight);
        // A successful pickup deactivates the pickup's own GameObject.
        Assert.False(Host.Find<InteractFlashlight>().Single().gameObject.activeSelf);
    }

    [Fact]
    public void FlashlightIsEquippedSwitchedWithSoundsDrainsRegeneratesAndMakesWayForTheMirror()
    {
        var player = Play.Game();
        // Before the flashlight is picked up, Q and R leave the light off; after F, Q equips it
        // and R switches it on with its sound.
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.R);
        Assert.False(player.isFlashLightOn);
        Play.Press(KeyCode.F);
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.R);
        Assert.True(player.isFlashLightOn && Play.Logged("[sound] flashLighton on Main Camera"));
        // Charge falls during a second with the light on and rises during a second with it off.
        float charge = player.charge;
        Play.Wait(1);
        Assert.True(player.charge < charge);
        Play.Press(KeyCode.R);
        Assert.True(!player.isFlashLightOn && Play.Logged("[sound] flashLightoff on Main Camera"));
        charge = player.charge;
        Play.Wait(1);
        Assert.True(player.charge > charge);

        // Setting the mirror animator's isEquipped must, within one frame, switch the light off
        // and unequip the flashlight.
        Play.Press(KeyCode.R);
        var flashlightAnimator = player.GetComponentInChildren<Light>().GetComponent<Animator>();
        Assert.True(flashlightAnimator.GetBool("isEquipped"));
        var mirror = player.GetComponentInChildren<HandMirror>().GetComponent<Animator>();
        mirror.SetBool("isEquipped", true);
        Host.Frame(Play.Dt);
        Assert.False(player.isFlashLightOn || flashlightAnimator.GetBool("isEquipped"));
        mirror.SetBool("isEquipped", false);
        // With a battery held, U starts the UV light; equipping the mirror again ends UV within 3
        // s and leaves the light's red component below 0.1.
        player.hasBattery = true;
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.U);
        mirror.SetBool("isEquipped", true);
        Play.Wait(3f);
        Assert.True(!player.isUVOn && player.GetComponentInChildren<Light>().color.r < 0.1f);
    }

    [Fact]
    public void AnEmptyLightStaysOffUntilFullyRecharged()
    {
        var player = Play.Game();
        Play.Press(KeyCode.F);
        Play.Press(KeyCode.Q);
        // At charge 0.1 the light runs empty within two frames of switching on, and a further R is
        // refused while charge is still low.
        player.charge = 0.1f;
        Play.Press(KeyCode.R);
        Play.Frames(2);
        Assert.False(player.isFlashLightOn);
        Play.Press(KeyCode.R);
        Assert.False(player.isFlashLightOn);
        // At 99.99 plus one frame of regeneration, R is accepted again.
        player.charge = 99.99f;
        Play.Frames(1);
        Play.Press(KeyCode.R);
        Assert.True(player.isFlashLightOn);
    }

    [Fact]
    public void BatteryIsTakenUnlessOneIsHeldAndUVDrainsItThenGivesBackTheWhiteLight()
    {
        var player = Play.Game();
        Play.Press(KeyCode.F);
        Play.Press(KeyCode.Q);
        // Without a battery, U leaves UV off.
        Play.Press(KeyCode.U);
        Assert.False(player.isUVOn);

        // At (0, 1, 2) a battery pickup is in reach; while one is already held, F turns its prompt
        // into the refusal message, and without one F takes it with the insert sound.
        Play.Put(new Vector3(0, 1, 2), Ahead);
        player.hasBattery = true;
        Play.Press(KeyCode.F);
        Host.Frame(Play.Dt);
        Assert.Equal("You already hold a battery", Play.Prompt);
        player.hasBattery = false;
        Play.Press(KeyCode.F);
        Assert.True(player.hasBattery && Play.Logged("[sound] insertBattery on Main Camera"));

        // UV and the white light exclude each other: UV on turns the flashlight off, and R turns
        // UV off.
        Play.Press(KeyCode.U);
        Assert.True(player.isUVOn && !player.isFlashLightOn);
        Play.Press(KeyCode.R);
        Assert.False(player.isUVOn);
        Play.Press(KeyCode.U);
        // The UV burn is checked at 19.5 s (still on) and 20.5 s (off, battery spent, white light
        // back on), so its span lies between those two times.
        Play.Wait(19.5f);
        Assert.True(player.isUVOn);
        Play.Wait(1f);
        Assert.False(player.isUVOn || player.hasBattery);
        Assert.True(player.isFlashLightOn);
    }

    [Fact]
    public void HudFollowsThePlayersStateAndTheBatteryBarSteps()
    {
        var player = Play.Game();
        var bars = Battery.instance.batteryList;
        // Charges of 60, 30 and 10 each light the next bar and clear the one before it, so each
        // bar threshold lies between adjacent values; a negative charge also clears the last bar.
        foreach (var (charge, bar) in new[] { (60f, 1), (30f, 2), (10f, 3) })
        {
            player.charge = charge;
            Host.Frame(Play.Dt);
            Assert.True(bars[bar].enabled && !bars[bar - 1].enabled);
        }
        player.charge = -1f;
        Host.Frame(Play.Dt);
        Assert.False(bars[3].enabled);

        // The three item icons start hidden and all show once the mirror, a battery and an
        // equipped, lit flashlight are present; the key counter shows numOfKeysHeld as text.
        var icons = new MonoBehaviour[] { Flashlight.instance, Mirror.instance, UV.instance }.Select(i => i.GetComponent<RawImage>()).ToArray();
        Assert.All(icons, icon => Assert.False(icon.enabled));
        player.charge = 100f;
        player.numOfKeysHeld = 2;
        player.hasMirror = true;
        player.hasBattery = true;
        Play.Press(KeyCode.F);
        Play.Press(KeyCode.Q);
        Play.Press(KeyCode.R);
        Assert.All(icons, icon => Assert.True(icon.enabled));
        Assert.Equal("2", KeysNum.instance.GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void TheHudWorksWhenThePlayerStartsBeforeIt()
    {
        Play.Menu();
        // The player and its state exist before the HUD is built in this scene, yet two frames
        // after loading the HUD must show the prompt, the bar for charge 60 and the key count,
        // with the item icons still hidden.
        Host.AddScene("PlayerFirst", () =>
        {
            var player = Object.Instantiate(GameScenes.playerPrefab, new Vector3(0, 1, 0), Quaternion.identity).GetComponent<PlayerManager>();
            player.numOfKeysHeld = 2;
            player.charge = 60f;
            GameScenes.BuildHud();
            GameScenes.Interactable<InteractFlashlight>("FlashlightPickup", new Vector3(0, 1.6f, 2), "Pick up the flashlight");
        });
        Host.LoadScene(3);
        Play.Frames(2);
        Assert.Equal("Pick up the flashlight", Play.Prompt);
        Assert.True(Host.Find<Battery>().Single().batteryList[1].enabled);
        Assert.Equal("2", KeysNum.instance.GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.All(new MonoBehaviour[] { Flashlight.instance, Mirror.instance, UV.instance }, icon => Assert.False(icon.GetComponent<RawImage>().enabled));
    }
}
