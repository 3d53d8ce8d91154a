using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
   public TextMeshProUGUI promptText;
   public TextMeshProUGUI keysNum;
   
   private List<RawImage> batteryList;
   
   // An instance of player manager
   private PlayerManager manager;
   
   // Getting the RawImages that show the flashlight, mirror and UV battery states
   private RawImage flashLight;
   private RawImage mirror;
   private RawImage uv;
   
   // Start is called before the first frame update
   void Start()
   {
      // PromptMessage must be in the scene. The other HUD elements are only fetched when KeysNum
      // exists.
      promptText = PromptMessage.instance.gameObject.GetComponent<TextMeshProUGUI>();
      if(KeysNum.instance != null) {
         keysNum = KeysNum.instance.gameObject.GetComponent<TextMeshProUGUI>(); 
         batteryList = Battery.instance.batteryList;
         flashLight = Flashlight.instance.GetComponent<RawImage>();
         mirror = Mirror.instance.GetComponent<RawImage>();
         uv = UV.instance.GetComponent<RawImage>();
      }
      // manager is fetched even without a HUD, so UpdateText still works.
      manager = GetComponent<PlayerManager>();
   }

   // Changes info about the prompt message depending on the player interaction
   public void UpdateText(string promptMessage) {
      promptText.text = promptMessage;
   }

   // Update is called once per frame
   void Update()
   {
      if(manager == null) {
         Debug.LogError("No PlayerManager in this scene");
         return;
      }

      // flashLight stays null when no KeysNum was found, so all HUD updates are skipped.
      if(flashLight == null) {
         return;
      }
      UpdateHeldKeysNumUI();
      UpdateFlashlightOnAndOffUI();
      UpdateMirrorUI();
      UpdateUVBatteryUI();
      UpdateFlashlightBatteryUI();
   }
   
   // Checks the current state of the flashlight and modify UI visibility according to it
   private void UpdateFlashlightOnAndOffUI() {
      if (flashLight == null) {
         return;
      }
      if (manager.isFlashLightOn) {
         flashLight.enabled = true;
      }
      else flashLight.enabled = false;

   }
   
   // Checks the current state of the flashlight and modify UI visibility according to it
   private void UpdateFlashlightBatteryUI() {
      // batteryList needs at least 4 entries. Each band enables its own icon and hides the one
      // above it; for example, a charge of 60 shows icon 1 and hides icon 0.
      if(manager.charge >= 75) {
         batteryList[0].enabled = true;
         return;
      }
      if(manager.charge >= 50) {
         batteryList[1].enabled = true;
         batteryList[0].enabled = false;
         return;
      }
      if(manager.charge >= 25) {
         batteryList[2].enabled = true;
         batteryList[1].enabled = false;
         return;
      }
      if(manager.charge > 0) {
         batteryList[3].enabled = true;
         batteryList[2].enabled = false;
         return;
      }
      // An empty charge hides the last icon.
      if(manager.charge <= 0) {
         batteryList[3].enabled = false;
      }
   }
   
   // Checks the current state of the mirror and modify UI visibility according to it
   private void UpdateMirrorUI() {
      if(manager.hasMirror) {
         mirror.enabled = true;
      }
      else mirror.enabled = false;
   }
   
   // Checks the current state of the UV battery and modify UI visibility according to it
   private void UpdateUVBatteryUI() {
      if(manager.hasBattery) {
         uv.enabled = true;
      }
      else uv.enabled = false;
   }
   
   // Shows the number of keys the player holds
   private void UpdateHeldKeysNumUI() {
      // keysNum is null when the scene has no KeysNum object.
      if(keysNum == null) {
         return;
      }
      
      keysNum.text = manager.numOfKeysHeld.ToString();
   }
}
