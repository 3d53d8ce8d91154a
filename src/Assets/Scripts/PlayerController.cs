using UnityEngine;

public class playerController : MonoBehaviour
{
   // Declaring my character controller
   private CharacterController CharacterController;
   
   // Declaring my movement variable
   private Vector3 movement = Vector3.zero;
   
   // Declaring my speed
   [SerializeField] [Range(1,10)]
   private float speed = 5;
   
   // Declaring my gravity
   private float gravity = 20;
   
   // Declaring my jump speed
   private float jumpSpeed = 8;
   
   // Declaring my mouse sensitivity
   [SerializeField] [Range(1,10)]
   private float mousSens = 5;
   
   [SerializeField]
   private bool invM;
   
   // declaring Player's vertical rotation
   private float vertRotation = 0;
   
   // declaring crouching variable
   public bool isCruching;

   // Using this for initialization
   void Start()
   {
      // Initializing my controller
      CharacterController = GetComponent<CharacterController>();
   }

   // Update is called once per frame
   void Update() {
      PlayerMovement();
      Crouching();
   }
   
   // This method manage the player movment and ratiobe
   private void PlayerMovement() {
            // Move the player
            if (CharacterController.isGrounded) {
               // Horizontal input is read only while grounded, so the player keeps the same
               // horizontal velocity in the air.
               movement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * speed;
               movement = transform.TransformDirection(movement);
            }

            // Gravity builds up speed each frame; at 20 units/s², half a second in the air lowers
            // the y velocity by 10.
            movement.y -= gravity * Time.deltaTime;
            // movement is a velocity, and multiplying by deltaTime turns it into this frame's
            // displacement.
            CharacterController.Move(movement * Time.deltaTime);
            

            // Rotating the player
            Vector2 mouseInput = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y")) * mousSens;

            // Yaw is read back from the current rotation, while pitch is tracked separately in
            // vertRotation.
            float horzRotation = transform.rotation.eulerAngles.y + mouseInput.x;

            // By default, moving the mouse up lowers vertRotation; invM reverses this.
            float invert = invM ? 1f : -1f;
            vertRotation += mouseInput.y * invert;
            // Pitch is limited to 70 degrees up or down.
            vertRotation = Mathf.Clamp(vertRotation, -70, 70);

            transform.rotation = Quaternion.Euler(vertRotation, horzRotation, transform.rotation.eulerAngles.z);
   }
   
   // This method manage the player crouching
   private void Crouching() {
      // Each LeftControl press switches between a height of 0 and a standing height of 2.01.
      if (Input.GetKeyDown(KeyCode.LeftControl)) {
         if(!isCruching) {
            CharacterController.height = 0f;
            isCruching = true;
         }
         else if (isCruching) {
            CharacterController.height = 2.01f;
            isCruching = false;

         }
      }
    }
}
