/*
 * Covers the scripted story pieces: the hide-and-seek doll, the chasing doll, the portal maze, the
 * opening sequence, dialogue cutscenes and enter triggers. Builder helpers assemble each piece
 * from bare objects through GameScenes helpers, with private fields set by name. The tests then
 * move the player into triggers and check positions, logged timelines and sounds, and whether
 * components have removed themselves. A destroyed Unity object compares equal to null, which is
 * how the tests detect that removal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;
using static GameScenes;

// Jobs 17 to 20: the doll games, the maze, cutscenes and story
public class StoryTests
{
    /// <summary>
    /// Waypoint i sits at x = 20 + 3i on the line z = 10, e.g. the third at (26, 1.6, 10), so each
    /// move from one waypoint to the next shows as a change in position.
    /// </summary>
    private static Transform[] Waypoints(int count) =>
        Enumerable.Range(0, count).Select(i => Obj("Waypoint" + i, new Vector3(20 + 3 * i, 1.6f, 10)).transform).ToArray();

    // The doll hidden in its group, brought by a DollSpawningTrigger at (20, 1, -5); its game starts after a 2 s cut
    private static (DollGame game, GameObject nextEvent, TextMeshProUGUI timer) Doll()
    {
        Play.Game();
        var group = Obj("DollGroup", Vector3.zero);
        var doll = Interactable<InteractDoll>("Doll", new Vector3(20, 1.6f, 0), "Found you");
        doll.transform.SetParent(group.transform);
        doll.gameObject.AddComponent<AudioSource>();
        var nextEvent = Obj("NextEvent", Vector3.zero);
        nextEvent.SetActive(false);
        // nextEventTrigger starts inactive so the end of the game can be detected by its
        // activation.
        Host.Set(doll, "nextEventTrigger", nextEvent);
        var flashlight = Obj("DollFlashlight", Vector3.zero);
        flashlight.SetActive(false);
        var points = Waypoints(6);
        var game = Add<DollGame>(doll.gameObject, ("dollStartCutscene", Timeline("DollIntro", 2d)), ("flashlight", flashlight),
            ("waypoint_1", points[0]), ("waypoint_2", points[1]), ("waypoint_3", points[2]),
            ("waypoint_4", points[3]), ("waypoint_5", points[4]), ("waypoint_6", points[5]));
        // The list starts empty, yet the assertions later index into it, so the game must fill it
        // from the six waypoint fields.
        game.waypointList = new List<Transform>();
        var timer = Obj("DollTimer", Vector3.zero, group.transform).AddComponent<TextMeshProUGUI>();
        timer.gameObject.AddComponent<DollTimer>().timerText = timer;
        // The whole group, timer included, starts inactive; entering the spawning trigger at (20,
        // 1, -5) activates it, and the extra frame lets the newly active components start.
        group.SetActive(false);
        Trigger("DollSpawningTrigger", new Vector3(20, 1, -5)).AddComponent<DollSpawningTrigger>().doll = group;
        Play.Put(new Vector3(20, 1, -5), Ahead);
        Play.Frames(1);
        return (game, nextEvent, timer);
    }

    [Fact]
    public void TheDollComesPlaysItsCutHidesCountsDownAndTheThirdFindEndsTheGame()
    {
        // The intro timeline takes control for 2 s; after that the doll stands at the first
        // waypoint.
        var (game, nextEvent, timer) = Doll();
        var player = PlayerManager.instance;
        Assert.True(Play.Logged("[timeline] DollIntro") && !player.GetComponent<playerController>().enabled);
        Play.Wait(2f);
        Assert.True(player.GetComponent<playerController>().enabled && player.GetComponentInChildren<CinemachineVirtualCamera>().enabled);
        Assert.Equal(game.waypointList[0].position, game.transform.position);
        Play.Wait(0.5f);
        // The timer text counts down from 20 s shown in whole seconds: 19.5 s left reads 00:19,
        // and 7.5 s left reads 00:07.
        Assert.Equal("00:19", timer.text);
        Play.Wait(12f);
        Assert.Equal("00:07", timer.text);

        // Each find is made from 2 m in front of the doll and 0.6 lower; the first two finds move
        // it to the next waypoint and reset the timer into 20.5–21.
        for (int find = 1; find <= 3; find++)
        {
            Play.Put(game.transform.position + new Vector3(0, -0.6f, -2), Ahead);
            Play.Press(KeyCode.F);
            if (find < 3) Assert.Equal(game.waypointList[find].position, game.transform.position);
            if (find < 3) Assert.InRange(game.timer, 20.5f, 21f);
        }
        // The third find plays the scream and activates the next event, and one frame later the
        // game and its timer have been destroyed.
        Assert.True(Play.Logged("[sound] kidScream on Doll") && nextEvent.activeSelf);
        Play.Frames(1);
        Assert.True(game == null && timer == null);
    }

    [Fact]
    public void TheDollTimingOutIsDeathTwoAndASpowingTriggerBringsItsDoll()
    {
        Doll();
        Play.Wait(2f);
        var character = Obj("DollCharacter", Vector3.zero);
        character.SetActive(false);
        // The crate overlaps this trigger from the start but does not reveal the character; only
        // the player's entry does, and the trigger then deactivates itself.
        var trigger = Trigger("SpowingTrigger", new Vector3(-20, 1, 0));
        trigger.AddComponent<SpowingTrigger>().dollCharacter = character;
        Box(Obj("Crate", new Vector3(-20, 1, 0)), Vector3.one, false);
        Play.Frames(1);
        Assert.False(character.activeSelf);
        Play.Put(new Vector3(-20, 1, 0), Ahead);
        Assert.True(character.activeSelf && !trigger.activeSelf);

        // Without any find, the DollDeath timeline (death id 2) starts between 19.5 and 20.1 s
        // after the cut.
        Play.Wait(19.5f);
        Assert.False(Play.Logged("[timeline] DollDeath"));
        Play.Wait(0.6f);
        Assert.True(Play.Logged("[timeline] DollDeath"));
    }

    private static (DollChasing doll, GameObject[] shown) ChasingDoll()
    {
        Play.Game();
        var go = Obj("ChasingDoll", new Vector3(20, 1, -10));
        // The chasing doll gets a solid box so the player's touches reach it, and the four objects
        // it reveals start inactive so their activation can be seen.
        Box(go, Vector3.one, true);
        var points = Waypoints(3);
        var doll = Add<DollChasing>(go, ("wayPoint_1", points[0]), ("wayPoint_2", points[1]), ("wayPoint_3", points[2]));
        doll.waypointList = new List<Transform>();
        var shown = new[] { "DollFlashlight", "Mannequin", "GlowingEyes", "Mirror" }.Select(name => Obj(name, Vector3.zero)).ToArray();
        foreach (var hidden in shown) hidden.SetActive(false);
        (doll.flashLight, doll.mannequin, doll.mannequinGlowingEyes, doll.mirror) = (shown[0], shown[1], shown[2], shown[3]);
        return (doll, shown);
    }

    [Fact]
    public void TheChasingDollHidesAfterThreeSecondsMovesOnWhenTouchedAndAfterTheLastShowsTheMannequin()
    {
        var (doll, shown) = ChasingDoll();
        // After 3.1 s the doll has hidden at the first waypoint and shown its flashlight.
        Play.Wait(3.1f);
        Assert.Equal(doll.waypointList[0].position, doll.transform.position);
        Assert.True(shown[0].activeSelf);
        // Each touch moves it on; the third reveals all four objects, places the mirror at the
        // last waypoint, and the doll is destroyed a frame later.
        for (int touch = 1; touch <= 3; touch++)
        {
            Play.Put(doll.transform.position, Ahead);
            Play.Frames(1);
            if (touch < 3) Assert.Equal(doll.waypointList[touch].position, doll.transform.position);
        }
        Assert.True(shown.All(go => go.activeSelf));
        Assert.Equal(doll.waypointList[2].position, shown[3].transform.position);
        Play.Frames(1);
        Assert.True(doll == null);
    }

    [Fact]
    public void FifteenSecondsWithoutFindingTheChasingDollReloadsTheScene()
    {
        var (doll, _) = ChasingDoll();
        // The 15 s limit runs after the 3 s hide: at 17.9 s the doll still exists, and by 18.2 s
        // it is gone, "your dead" is logged and a player exists again.
        Play.Wait(3.1f + 14.8f);
        Assert.True(doll != null);
        Play.Wait(0.3f);
        Assert.True(doll == null && Play.Logged("your dead") && PlayerManager.instance != null);
    }

    [Fact]
    public void TheRightPortalOfEachRoomLeadsOnAWrongOneBackToTheStartAndFourRightOnesLeaveTheMaze()
    {
        var player = Play.Game();
        var start = Obj("MazeStart", new Vector3(50, 1, 0));
        var maze = Add<MazeManager>(Obj("MazeManager", Vector3.zero), ("initialSpawnPoint", start.transform));
        // Rooms sit 20 apart on x, each with three portals at x = 48 + 20·room + 2·portal and a
        // spawn point in the next room; e.g. room 1 portal 2 is at (72, 1.6, 2).
        for (int room = 0; room < 4; room++)
        {
            var roomNum = Obj("Room" + room, new Vector3(50 + 20 * room, 0, 0)).AddComponent<AssignMazeRoomNum>();
            roomNum.roomNum = room;
            roomNum.nextRoomSpawnPoint = Obj("Spawn" + (room + 1), new Vector3(70 + 20 * room, 1, 0)).transform;
            for (int portal = 1; portal <= 3; portal++)
            {
                var teleport = Interactable<InteractTeleport>("Portal", new Vector3(48 + 20 * room + 2 * portal, 1.6f, 2), "Teleport");
                teleport.transform.SetParent(roomNum.transform);
                teleport.portalNum = portal;
            }
        }
        Play.Frames(1);
        // mazeSequence is private, so it is read by reflection; it gives the right portal number
        // for each room.
        var sequence = (int[])typeof(MazeManager).GetField("mazeSequence", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(maze);
        void Take(int room, int portal)
        {
            Play.Put(new Vector3(48 + 20 * room + 2 * portal, 1, 0), Ahead);
            Play.Press(KeyCode.F);
        }

        Take(0, sequence[0]);
        Assert.Equal(new Vector3(70, 1, 0), player.transform.position);
        // sequence[1] % 3 + 1 maps 1→2, 2→3 and 3→1, so it always picks a different portal, and
        // that wrong choice must send the player back to the maze start.
        Take(1, sequence[1] % 3 + 1);
        Assert.Equal(start.transform.position, player.transform.position);
        // Passing all four rooms logs "Out of maze!" only after the last one and leaves the player
        // at room 3's next spawn, (130, 1, 0).
        for (int room = 0; room < 4; room++)
        {
            Assert.False(Play.Logged("Out of maze!"));
            Take(room, sequence[room]);
        }
        Assert.True(Play.Logged("Out of maze!"));
        Assert.Equal(new Vector3(130, 1, 0), player.transform.position);
    }

    [Fact]
    public void TheOpeningCutTheLetterAndTheSecondCutGiveControlBackAndTheFrontDoorLeadsOn()
    {
        // From the menu, the next scene opens with control off for a 3 s cut.
        Play.Menu();
        ScenesManager.instance.LoadNextScene();
        Play.Frames(2);
        var controller = PlayerManager.instance.GetComponent<playerController>();
        Assert.False(controller.enabled);
        Play.Wait(3f);
        Assert.True(controller.enabled && Play.Logged("Back to player"));

        var letter = Host.Find<InteractMomLetter>().Single();
        var letterCanvas = Host.Find<Canvas>().Single(c => c.name == "LetterCanvas");
        // F reads the letter, whose canvas takes control; closing it plays SecondCut, clears the
        // letter's prompt and returns control between 1.9 and 2.1 s.
        Play.Press(KeyCode.F);
        Assert.True(letterCanvas.enabled && !controller.enabled);
        letter.CloseLetter();
        Assert.True(!letterCanvas.enabled && Play.Logged("[timeline] SecondCut") && letter.promptMessage == "");
        Play.Wait(1.9f);
        Assert.False(controller.enabled);
        Play.Wait(0.2f);
        Assert.True(controller.enabled);

        // The front door, reached from (0, 1, 3), loads build index 2.
        Play.Put(new Vector3(0, 1, 3), Ahead);
        Play.Press(KeyCode.F);
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// length is the sum of the clips present; with no clips an error is logged and control is back
    /// within 0.3 s, and with one clip missing a warning is logged and the other clip sets the
    /// length.
    /// </summary>
    [Theory]
    [InlineData(1f, 2f, 3f, null)]
    [InlineData(1.5f, 0f, 1.5f, "Warning: You haven't attached an audio clip")]
    [InlineData(0f, 0f, 0f, "Error: No audio clips attached")]
    public void ADialogueCutsceneTakesTheCameraForItsClipsThenGivesControlBackWhereTheCameraIs(float mc, float npc, float length, string line)
    {
        var player = Play.Game();
        var cutscene = Trigger("Cutscene", new Vector3(-10, 1, 0));
        // The camera sits at (0, 1, 3) under the trigger at (-10, 1, 0), which gives the x = -10,
        // z = 3 that the player must end up at.
        var camera = Obj("CutsceneCamera", new Vector3(0, 1, 3), cutscene.transform).AddComponent<CinemachineVirtualCamera>();
        camera.enabled = false;
        Add<Cutscene>(cutscene, ("npcAudioSource", cutscene.AddComponent<AudioSource>()),
            ("mcAudioClip", mc > 0 ? new AudioClip("mc", mc) : null), ("npcAudioClip", npc > 0 ? new AudioClip("npc", npc) : null));
        Play.Frames(1);
        Play.Put(new Vector3(-10, 1, 0), Ahead);
        Assert.True(line == null || Play.Logged(line));
        if (length > 0)
        {
            // While the clips play, the cutscene camera is live and movement is off until just
            // before the total length.
            Assert.True(camera.enabled && !player.GetComponent<playerController>().enabled);
            Play.Wait(length - 0.2f);
            Assert.False(player.GetComponent<playerController>().enabled);
        }
        Play.Wait(0.3f);
        Assert.True(player.GetComponent<playerController>().enabled && player.GetComponent<CharacterController>().enabled);
        Assert.True(player.transform.position.x == -10f && player.transform.position.z == 3f);
        // Once finished, the cutscene destroys its own trigger.
        Assert.True(cutscene == null);
    }

    [Fact]
    public void TimelinesAndWhispersPlayWhenThePlayerEnters()
    {
        Play.Game();
        var timeline = Trigger("TimelineTrigger", new Vector3(-10, 1, 0));
        Add<PlayTimelineTrigger>(timeline, ("timelineDirector", Timeline("Scare", 2d)));
        var whisper = Trigger("WhisperTrigger", new Vector3(10, 1, 0));
        Add<WhisperTrigger>(whisper, ("mirrorudioSource", Obj("MirrorSpeaker", Vector3.zero).AddComponent<AudioSource>()),
            ("headAudioSource", Obj("HeadSpeaker", Vector3.zero).AddComponent<AudioSource>()),
            ("mirrorClip", new AudioClip("mirrorWhisper", 1f)), ("headClip", new AudioClip("headWhisper", 1f)));
        // The timeline trigger plays its director and is gone by the time the whisper trigger has
        // fired; each whisper clip plays on its own source.
        Play.Put(new Vector3(-10, 1, 0), Ahead);
        Assert.True(Play.Logged("[timeline] Scare"));
        Play.Put(new Vector3(10, 1, 0), Ahead);
        Assert.True(timeline == null);
        Assert.True(Play.Logged("[sound] mirrorWhisper on MirrorSpeaker") && Play.Logged("[sound] headWhisper on HeadSpeaker"));
    }
}
