using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;
using static GameScenes;

// Jobs 12, 13 and 15: the enemies, the boss and the earlier enemy scripts
public class EnemyTests
{
    // An enemy body in front of the spot, facing it
    private static GameObject Body(string name, float distance = 6f)
    {
        var go = GameScenes.Obj(name, new Vector3(-10, 0, distance));
        go.transform.forward = -Ahead;
        GameScenes.Box(go, new Vector3(1, 2, 1), true).center = new Vector3(0, 1, 0);
        go.AddComponent<NavMeshAgent>();
        return go;
    }

    private static void Touch(Component enemy) => Play.Put(enemy.transform.position + Vector3.up, Ahead);

    [Fact]
    public void EnemyPatrolsChasesASeenPlayerAndDropsBackOutOfRange()
    {
        Play.Game();
        var enemy = Host.Find<EnemyController>().Single();
        var agent = enemy.enemy.agent;
        Play.Wait(1f);
        Assert.Equal(2f, agent.speed);
        Assert.True(Vector3.Distance(agent.destination, new Vector3(0, 0, 30)) <= 3f);

        var wall = Obj("Wall", new Vector3(0, 1, 36));
        Box(wall, new Vector3(4, 4, 1), false);
        Play.Put(new Vector3(0, 1, 40), -Ahead);
        enemy.transform.forward = Ahead;
        Host.Frame(Play.Dt);
        Assert.Equal(2f, agent.speed);
        wall.SetActive(false);
        enemy.transform.forward = Ahead;
        Host.Frame(Play.Dt);
        Assert.Equal(3f, agent.speed);
        Assert.Equal(PlayerManager.instance.transform.position, agent.destination);

        Play.Put(new Vector3(0, 1, 0), Ahead);
        Assert.Equal(2f, agent.speed);
    }

    [Fact]
    public void AnEnemyHearsAStandingPlayerBehindItButNotACrouchingOne()
    {
        Play.Game();
        var enemy = Host.Find<EnemyController>().Single();
        Play.Put(enemy.transform.position + new Vector3(0, 1, -5), Ahead);
        enemy.transform.forward = Ahead;
        Host.Frame(Play.Dt);
        Assert.Equal(3f, enemy.enemy.agent.speed);

        Play.Press(KeyCode.LeftControl);
        enemy.transform.forward = Ahead;
        Host.Frame(Play.Dt);
        Assert.Equal(2f, enemy.enemy.agent.speed);
        Play.Put(enemy.transform.position + new Vector3(2, 0.5f, 1), Ahead);
        enemy.transform.forward = Ahead;
        Host.Frame(Play.Dt);
        Assert.Equal(2f, enemy.enemy.agent.speed);
    }

    [Theory]
    [InlineData(EnemyController.EnemyType.KeyEnemy, "KeyEnemyDeath")]
    [InlineData(EnemyController.EnemyType.EyesEnemy, "EyesEnemyDeath")]
    [InlineData(EnemyController.EnemyType.BossEnemy, "TwoFacedDeath")]
    public void EachEnemyKillsOnTouchWithItsOwnDeathTimeline(EnemyController.EnemyType type, string timeline)
    {
        Play.Game();
        var enemy = GameScenes.BuildEnemy("Enemy", new Vector3(-10, 0, 6), type);
        Play.Frames(2);
        Touch(enemy);
        Assert.True(Play.Logged("[timeline] " + timeline));
        Assert.Single(Host.log, line => line.StartsWith("[timeline]") && line.EndsWith("Death"));
    }

    [Fact]
    public void BossIsHeldUntilItsTriggerStunnedByUVForSixSecondsThenCoolsDownAndTheEndPlaysWhenItIsGone()
    {
        var player = Play.Game();
        player.hasPickedUpFlashlight = player.hasBattery = true;
        Play.Press(KeyCode.Q);
        var boss = GameScenes.BuildEnemy("Boss", new Vector3(-10, 0, 5), EnemyController.EnemyType.BossEnemy);
        boss.transform.forward = -Ahead;
        var trigger = GameScenes.Obj("BossTrigger", new Vector3(10, 1, 0));
        GameScenes.Box(trigger, new Vector3(2, 2, 2), true);
        GameScenes.Add<BossTrigger>(trigger, ("enemyController", boss));
        GameScenes.Add<EndSceneTrigger>(GameScenes.Obj("EndSceneTrigger", Vector3.zero),
            ("boss", boss.gameObject), ("endScene", GameScenes.Timeline("EndScene", 5d)));
        var mirror = player.GetComponentInChildren<HandMirror>().GetComponent<Animator>();

        Play.Put(Spot, Ahead);
        Play.Wait(1f);
        Assert.Equal(new Vector3(-10, 0, 5), boss.transform.position);
        Play.Put(new Vector3(10, 1, 0), Ahead);
        Play.Put(Spot, Ahead);
        Assert.False(boss.enemy.agent.isStopped);

        Play.Press(KeyCode.U);
        Assert.True(boss.enemy.agent.isStopped);
        Play.Wait(5.8f);
        Assert.True(boss.enemy.agent.isStopped);
        Play.Wait(0.4f);
        float z = boss.transform.position.z;
        player.hasMirror = true;
        Host.Frame(Play.Dt);
        Assert.True(boss.transform.position.z < z);
        Assert.False(mirror.GetBool("isEquipped"));

        Play.Put(new Vector3(-10, 1, -40), Ahead);
        Play.Wait(10f);
        boss.transform.forward = -Ahead;
        Play.Put(boss.transform.position + new Vector3(0, 1, -4), Ahead);
        Assert.True(boss.enemy.agent.isStopped);
        Host.Frame(Play.Dt);
        Assert.True(mirror.GetBool("isEquipped"));
        Play.Wait(3.5f);
        Assert.True(boss == null && Play.Logged("[timeline] EndScene"));
        Play.Wait(5.5f);
        Assert.Single(Host.log, line => line == "[timeline] EndScene");
    }

    // The earlier scripts see the player when their ray meets the collider of its "Main Camera"
    private static PlayerManager SeenByItsCamera()
    {
        var player = Play.Game();
        GameScenes.Box(player.GetComponentInChildren<CinemachineVirtualCamera>().gameObject, Vector3.one * 1.2f, false);
        Play.Put(Spot, Ahead);
        return player;
    }

    [Fact]
    public void EnemyAIChasesWhatItSeesDropsBackOutOfRangeAndReloadsOnTouch()
    {
        var player = SeenByItsCamera();
        var body = Body("EnemyAI");
        var enemy = GameScenes.Add<EnemyAI>(body, ("agent", body.GetComponent<NavMeshAgent>()), ("player", player.gameObject),
            ("player_eyes", player.GetComponentInChildren<CinemachineVirtualCamera>()));
        enemy.range = 10f;
        enemy.centrePoint = GameScenes.Obj("Centre", body.transform.position).transform;
        Play.Frames(2);
        Assert.True(Play.Logged("catch you") && body.GetComponent<NavMeshAgent>().speed == 7f);
        Play.Put(new Vector3(-10, 1, -30), Ahead);
        Play.Frames(1);
        Assert.Equal(3.5f, body.GetComponent<NavMeshAgent>().speed);

        Touch(body.transform);
        Assert.True(player == null && PlayerManager.instance != null);
    }

    [Fact]
    public void GlowingEyesRaiseTheMirrorChaseKillAsTheEyesEnemyAndExplode()
    {
        var player = SeenByItsCamera();
        player.hasMirror = true;
        var body = Body("GlowingEyes");
        var enemy = GameScenes.Add<GlowingEyeAIenemy>(body);
        enemy.agent = body.GetComponent<NavMeshAgent>();
        enemy.centrePoint = body.transform;
        var particles = GameScenes.Obj("Explosion", Vector3.zero, body.transform).AddComponent<ParticleSystem>();
        particles.gameObject.AddComponent<EnergyExpoPartFlag>();
        var mesh = GameScenes.Obj("Mesh", Vector3.zero, body.transform).AddComponent<SkinnedMeshRenderer>();
        var rig = GameScenes.Obj("Rig", Vector3.zero, body.transform).AddComponent<RigFlag>();
        var mirror = player.GetComponentInChildren<HandMirror>().GetComponent<Animator>();
        Play.Put(Spot, new Vector3(1, 0, 1));
        Assert.False(mirror.GetBool("isEquipped"));
        Play.Put(Spot, Ahead);
        Play.Frames(2);
        Assert.True(mirror.GetBool("isEquipped"));
        Assert.Equal(4f, player.GetComponentInChildren<MirrorReflection>().GetComponent<Light>().intensity);
        Assert.Equal(3f, enemy.agent.speed);

        Touch(body.transform);
        Assert.True(Play.Logged("[timeline] EyesEnemyDeath"));
        enemy.KillMannequin();
        Assert.True(particles.isPlaying && !mesh.enabled && !rig.gameObject.activeSelf);
        Play.Wait(1.1f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void KeyMannequinChasesWhenSeenOrWhenACrouchingPlayerIsBehindAndKillsAsTheKeyEnemy()
    {
        SeenByItsCamera();
        var body = Body("KeyMannequin");
        var enemy = GameScenes.Add<KeyMannequin>(body);
        enemy.agent = body.GetComponent<NavMeshAgent>();
        enemy.centrePoint = body.transform;
        Play.Frames(2);
        Assert.Equal(3f, enemy.agent.speed);

        Play.Put(body.transform.position + new Vector3(0, 1, 5), Ahead);
        body.transform.forward = -Ahead;
        Host.Frame(Play.Dt);
        Assert.Equal(2f, enemy.agent.speed);
        Play.Press(KeyCode.LeftControl);
        body.transform.forward = -Ahead;
        Host.Frame(Play.Dt);
        Assert.Equal(3f, enemy.agent.speed);

        Touch(body.transform);
        Assert.True(Play.Logged("[timeline] KeyEnemyDeath"));
    }

    [Fact]
    public void Brilafen2LightsTheMirrorAndItsReflectionNearThePlayerAndKills()
    {
        var player = SeenByItsCamera();
        var body = Body("Brilafen");
        var mirrorLight = player.GetComponentInChildren<MirrorReflection>();
        var enemy = GameScenes.Add<_brilafen_2>(body, ("player", player.gameObject),
            ("player_eyes", player.GetComponentInChildren<CinemachineVirtualCamera>().gameObject));
        enemy.playerMirrorlight = mirrorLight.GetComponent<Light>();
        enemy.agent = body.GetComponent<NavMeshAgent>();
        enemy.centrePoint = body.transform;
        mirrorLight.enabled = false;
        Play.Frames(2);
        Assert.True(mirrorLight.enabled && enemy.agent.speed == 4f);
        Assert.Equal(4f, enemy.playerMirrorlight.intensity);

        Play.Put(Spot, -Ahead);
        Assert.Equal(0f, enemy.playerMirrorlight.intensity);
        Touch(body.transform);
        Assert.True(Play.Logged("[timeline] EyesEnemyDeath"));
    }
}
