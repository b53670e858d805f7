/*
 * First-person movement for a CharacterController. Each frame, while time is not paused, the
 * keyboard axes set horizontal speed and the vertical speed carries over between frames for
 * jumping and falling. The mouse turns the body left and right and tilts the camera up and down.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterController))]

public class Movement : MonoBehaviour
{
    public float MovementMulti = 1f;
    public float walkingSpeed = 6;
    public float runningSpeed = 10;
    public float jumpSpeed = 8;
    public float gravity = 20;
    public float lookSpeed = 2f;
    public float lookXLimit = 45f;
    public Camera playerCamera;

    [HideInInspector]
    public bool canMove = true;
    CharacterController characterController;
    Vector3 moveDirection = Vector3.zero;
    private float rotationX = 0;
    // Start is called before the first frame update
    void Start()
    {
        characterController = GetComponent<CharacterController>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > 0)
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 right = transform.TransformDirection(Vector3.right);

            bool isRunning = Input.GetKey(KeyCode.LeftShift);
            // Speed is walking or running speed times the axis value and MovementMulti, and zero
            // when canMove is false.
            float curSpeedV = canMove ? (isRunning ? runningSpeed : walkingSpeed) * Input.GetAxis("Vertical") * MovementMulti : 0;
            float curSpeedH = canMove ? (isRunning ? runningSpeed : walkingSpeed) * Input.GetAxis("Horizontal") * MovementMulti : 0;
            // Horizontal motion is rebuilt each frame, but the previous vertical speed is kept so
            // a jump or fall continues.
            float movementDirectionY = moveDirection.y;
            moveDirection = (forward * curSpeedV) + (right * curSpeedH);

            if (Input.GetButton("Jump") && canMove && characterController.isGrounded)
            {
                moveDirection.y = jumpSpeed;
            }
            else
            {
                moveDirection.y = movementDirectionY;
            }

            if (!characterController.isGrounded)
            {
                // While airborne, gravity accumulates: with gravity 20 at 0.02 seconds per frame,
                // 0.4 is taken from the vertical speed each frame.
                moveDirection.y -= gravity * Time.deltaTime;
            }

            // Move the controller
            characterController.Move(moveDirection * Time.deltaTime);

            // Player and Camera rotation
            if (canMove)
            {
                rotationX += -Input.GetAxis("Mouse Y") * lookSpeed;
                // Pitch is clamped to plus or minus lookXLimit, 45 by default, and applied to the
                // camera only, while yaw turns the whole body.
                rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
                playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
                transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed, 0);
            }
        }
        
    }
}
