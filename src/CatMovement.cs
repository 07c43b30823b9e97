/*
 * Tank-style control of the pet. The vertical input moves it along its facing and the horizontal
 * input turns it about the Y axis, both applied to the Rigidbody every physics tick. When a
 * joystick is assigned, Update reads both values from it; otherwise the two write-only properties
 * feed the same fields. The running animation follows whether the movement input is non-zero.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CatMovement : MonoBehaviour {

    public Animator mAnimation;
    public Joystick mJoystick;

    private Rigidbody m_Rigidbody;
    float m_MovementInputValue;
    float m_TurnInputValue;
    public float m_Speed = 15f;
    public float m_SideSpeed = 15f;
    public float m_TurnSpeed = 90f;
    
    public float mMovemeentInput
    {
        set { m_MovementInputValue = value; }
    }
    public float mTurnInput
    {
        set { m_TurnInputValue = value; }
    }
    
    private void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {

    }

    private void Update()
    {
        if (mJoystick)
        {
            // Overwrites both fields every frame, so values set through the properties only last
            // when no joystick is assigned.
            m_MovementInputValue = mJoystick.mVerticalAxis;
            m_TurnInputValue = mJoystick.mHorizontalAxis;
        }
    }
    
    void FixedUpdate()
    {
        Move();
        Turn();

        HandleAnimationByInput(m_MovementInputValue, m_TurnInputValue);
    }

    private void HandleAnimationByInput(float movement, float turn)
    {
        // Only a movement input of exactly zero stops the run animation; turning in place never
        // starts it.
        if (movement > 0f || movement < 0f)
        {
            mAnimation.SetBool("isRunning", true);
        }
        else
        {
            mAnimation.SetBool("isRunning", false);
        }
    }

    private void Move()
    {
        Vector3 movement = transform.forward * m_MovementInputValue * m_Speed * Time.deltaTime;
        m_Rigidbody.MovePosition(m_Rigidbody.position + movement);
    }
    private void Turn()
    {
        // Full turn input 1 at 90 degrees per second with a 0.02 s step turns 1.8 degrees per
        // tick.
        float turn = m_TurnInputValue * m_TurnSpeed * Time.deltaTime;

        Quaternion turnRotation = Quaternion.Euler(0f, turn, 0f);
        // Multiplying on the right applies the turn about the body's own up axis.
        m_Rigidbody.MoveRotation(m_Rigidbody.rotation * turnRotation);
    }
}
