using UnityEngine;
using UnityEngine.UI;

public class ActivateMirror : MonoBehaviour
{
   public static ActivateMirror instance;
   // the mirror prefab inside the boss area
   public GameObject mirror;
   // Start is called before the first frame update
   void Start()
   {
      instance = this;
      mirror = transform.GetChild(0).gameObject;
      
   }
}
