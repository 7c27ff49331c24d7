using UnityEngine;
using UnityEngine.UI;

public class CPlayerMotor : MonoBehaviour
{

    CharacterController _controller;
    float _verticalVelocity;

    // Use this for initialization
    void Start()
    {
        _controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal Move
        Vector3 movement = Vector3.zero;
        movement.x = Input.GetAxis("Horizontal");
        // Check if is Grounded
        if (_controller.isGrounded)
        {
            // A small downward pull keeps the controller touching the ground, so isGrounded stays
            // true on the next frame.
            _verticalVelocity = -1f;
            // Checks if the Jump Button is Pressed
            if (Input.GetButton("Jump"))
            {
                // A held button jumps again on landing. The peak is about 10²/(2·14) ≈ 3.6 units.
                _verticalVelocity = 10f;
            }
        }
        else
        {
            _verticalVelocity -= 14 * Time.deltaTime;
        }

        movement.y = _verticalVelocity;

        _controller.Move(movement * Time.deltaTime);
    }
}
