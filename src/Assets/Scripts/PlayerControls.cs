/*
 * Builds an InputActionAsset in code with one action map, Player, holding five keyboard actions:
 * Interact on F, EquipFL on Q, ToggleOn on R, TurnUV on U and Kill on K. Only Interact is kept in
 * a field. The PlayerActions wrapper exposes it and enables or disables the whole map, and each
 * read of Player makes a new wrapper over the same map.
 */
using UnityEngine.InputSystem;

// The class Unity generates from the project's input actions: the "Player" action map
public class PlayerControls
{
    public InputActionAsset asset { get; }

    private readonly InputActionMap m_Player;
    private readonly InputAction m_Player_Interact;

    public PlayerControls()
    {
        asset = UnityEngine.ScriptableObject.CreateInstance<InputActionAsset>();
        m_Player = asset.AddActionMap("Player");
        m_Player_Interact = m_Player.AddAction("Interact", binding: "<Keyboard>/f");
        m_Player.AddAction("EquipFL", binding: "<Keyboard>/q");
        m_Player.AddAction("ToggleOn", binding: "<Keyboard>/r");
        m_Player.AddAction("TurnUV", binding: "<Keyboard>/u");
        m_Player.AddAction("Kill", binding: "<Keyboard>/k");
    }

    public PlayerActions Player => new PlayerActions(this);

    public struct PlayerActions
    {
        private PlayerControls m_Wrapper;

        public PlayerActions(PlayerControls wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Interact => m_Wrapper.m_Player_Interact;

        public void Enable()
        {
            m_Wrapper.m_Player.Enable();
        }

        public void Disable()
        {
            m_Wrapper.m_Player.Disable();
        }
    }
}
