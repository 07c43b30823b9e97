/*
 * Jumping for the runner pet. DoJump starts a jump only when a downward ray finds ground within 1
 * unit. FixedUpdate then pushes the body up until it reaches maxJumpY, while extra gravity speeds
 * up falls and lowers jumps once the Jump button is released. All of this runs only while
 * RunnerGameManager reports a started level; otherwise the jumping and running animations are
 * switched off.
 */
using UnityEngine;

public class CatRunnerMovement : MonoBehaviour {

    public Animator mAnimation;
    /// <summary>
    /// Stays true across ticks until DoJump gets false or Jump finds the body at or above maxJumpY.
    /// </summary>
    private bool isJumping;
    private Rigidbody m_Rigidbody;

    [Range(0.1f, 10f)]
    public float jumpVelocity;

    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;

    public AudioSource mAudioSource;
    public AudioClip jumpClilp;

    public float maxJumpY = 5f;

	public bool mJumpInput
    {
        get { return isJumping;  }
        set { isJumping = value; }
    }

    public void DoJump(bool value)
    {
        // A press while airborne takes this else branch and clears the flag, which ends any climb
        // still in progress.
        if (value && isGrounded())
        {
            mAudioSource.PlayOneShot(jumpClilp);
            isJumping = true;
        }
        else
        {
            isJumping = false;
        }
    }

    private void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {

    }

    public void StartGame()
    {
        mAnimation.SetBool("isRunning", true);
    }

    void FixedUpdate()
    {
        Move();
        Jump();
    }

    private void Move()
    {
        
    }

    private void Jump()
    {
        if (RunnerGameManager.Instance && RunnerGameManager.Instance.IsLevelStarted)
        {
            // Each tick below maxJumpY both sets the velocity and adds an impulse of jumpVelocity,
            // so the body keeps climbing until its y reaches maxJumpY, 5 by default.
            if (isJumping && transform.position.y < maxJumpY)
            {
                m_Rigidbody.velocity = Vector3.up * jumpVelocity;
                m_Rigidbody.AddForce(Vector3.up * jumpVelocity, ForceMode.Impulse);
            }
            else
            {
                isJumping = false;
            }

            if (m_Rigidbody.velocity.y < 0)
            {
                // While falling, adds (fallMultiplier - 1) times gravity on top of normal gravity;
                // with 2.5 and the default -9.81 that is about 14.7 units per second squared more.
                m_Rigidbody.velocity += Vector3.up * Physics.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
            }
            else if (m_Rigidbody.velocity.y > 0 && !Input.GetButton("Jump"))
            {
                // While rising with the Jump button released, one more gravity's worth is added at
                // the default lowJumpMultiplier of 2, giving a lower arc.
                m_Rigidbody.velocity += Vector3.up * Physics.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
            }

            // Airborne is judged by the same 1-unit ground ray used for starting a jump.
            mAnimation.SetBool("isJumping", isGrounded() ? false : true);
        }
        else
        {
            mAnimation.SetBool("isJumping", false);
            mAnimation.SetBool("isRunning", false);
        }
    }

    bool isGrounded() 
    {

        RaycastHit hit;

        // The ray starts at the transform position, so ground counts only within 1 unit below that
        // point.
        if (Physics.Raycast(new Ray(transform.position, Vector3.down), out hit, 1f))
            return true;
        else
            return false;
    }
}
