/*
 * Static handle set in Awake that PlayerUI reads to find the prompt text.
 */
using UnityEngine;

public class PromptMessage : MonoBehaviour {
    public static PromptMessage instance;
    private void Awake() {
        instance = this;
    }
}
