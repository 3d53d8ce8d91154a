// Stand-in for Unity (scenes, navigation, timelines and the Input System), not Unity: see README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Host.activeScene;
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Host.sceneToLoad = Host.SceneIndex(sceneName);

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ClearListeners() => sceneLoaded = null;
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    // The walkable ground is the flat plane y = 0
    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// areaMask is ignored and only the height above y = 0 is checked against maxDistance,
        /// unlike Unity, which looks for the nearest point on the baked NavMesh within that range
        /// and the given areas.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    // Walks straight toward its destination, facing where it goes
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public bool isStopped;
        private bool hasPath;
        private Vector3 target;

        public Vector3 destination { get => target; set => SetDestination(value); }

        public float remainingDistance => hasPath ? Flat(target - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// targetPosition is ignored and the path is always reported complete, unlike Unity, which
        /// computes a real path that can come back partial or invalid.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        internal void Walk(float deltaTime)
        {
            Vector3 toTarget = Flat(target - transform.position);
            if (!hasPath || isStopped || toTarget.magnitude < 1e-4f) return;
            transform.forward = toTarget;
            transform.position += toTarget.magnitude <= speed * deltaTime ? toTarget : toTarget.normalized * speed * deltaTime;
        }

        private static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableAsset : ScriptableObject
    {
        public double duration { get; set; }
    }

    // Starts its timeline and writes a line naming it
    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;
        public PlayState state { get; private set; }
        public double duration => playableAsset == null ? 0d : playableAsset.duration;

        public void Play()
        {
            state = PlayState.Playing;
            Host.Write($"[timeline] {name}");
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue { }

    // Bound to one key: triggered the frame that key goes down while the action is enabled
    public class InputAction
    {
        private readonly KeyCode key;
        public string name { get; }
        public bool enabled { get; private set; }
        public bool triggered => enabled && Input.GetKeyDown(key);

        public InputAction(string name, string binding)
        {
            this.name = name;
            key = Enum.Parse<KeyCode>(binding.Substring(binding.LastIndexOf('/') + 1), true);
        }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
    }

    public class InputActionMap
    {
        public string name { get; }
        public List<InputAction> actions { get; } = new List<InputAction>();

        public InputActionMap(string name) => this.name = name;

        public InputAction AddAction(string name, string binding = null)
        {
            var action = new InputAction(name, binding);
            actions.Add(action);
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    public class InputActionAsset : ScriptableObject
    {
        public List<InputActionMap> actionMaps { get; } = new List<InputActionMap>();

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap(name);
            actionMaps.Add(map);
            return map;
        }

        public void Enable() => actionMaps.ForEach(m => m.Enable());
        public void Disable() => actionMaps.ForEach(m => m.Disable());
    }

    // Sends "On" + action name to its GameObject for each triggered action
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;

        private void OnEnable() => actions?.Enable();
        private void OnDisable() => actions?.Disable();

        internal void SendTriggered()
        {
            foreach (var action in actions.actionMaps.SelectMany(m => m.actions).Where(a => a.triggered))
                Host.SendToObject(gameObject, "On" + action.name, new InputValue());
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl { }
}
