/*
 * Walks the pet to one of three scene points for the feed, sleep or play commands. Each physics
 * tick steps and turns its Rigidbody until a short forward raycast hits a collider with the tag
 * chosen for that command. Each Do method sets that tag, the Animator flags and the target.
 * FixedUpdate moves only while a target is set, and arrival clears it. On arrival, feed or sleep
 * also turns on the matching eating or sleeping state on the Animator and, when present, on
 * MMainManager.
 */
using UnityEngine;

public class CatCommands : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static CatCommands Instance;

    public Animator mAnimation;

    public enum EAction
    {
        NONE,
        FEED,
        PLAY,
        SLEEP
    }

    /// <summary>
    /// Starts as NONE, the enum default, so the first command of any kind is accepted.
    /// </summary>
    private EAction currentAction;

    [SerializeField]
    [Range(0.1f, 10f)]
    private float moveSpeed = 4f;

    public Transform startingPosition;
    public Transform foodContainerPosition;
    public Transform sleepPosition;

    /// <summary>
    /// A non-null target is what keeps Move running; arrival sets it back to null.
    /// </summary>
    public Transform target;

    private Rigidbody mRigidBody;

    /// <summary>
    /// Tag the forward raycast must hit to count as arrival; each Do method sets it before
    /// assigning the target.
    /// </summary>
    private string mTargetTag;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        mRigidBody = GetComponent<Rigidbody>();
    }

    private void Start()
    {

    }

    void FixedUpdate()
    {
        if (target)
        {
            Move();
        }
    }
    
    private void Move()
    {
        // Steps along the current facing, not straight at the target, so the path curves while the
        // rotation below catches up. With moveSpeed 4 and a 0.02 s step it advances 0.08 units per
        // tick.
        Vector3 movement = transform.forward * 1f * moveSpeed * Time.deltaTime;
        mRigidBody.MovePosition(mRigidBody.position + movement);

        Quaternion finalDir = Quaternion.LookRotation(target.position - transform.position);
        // Slerp by deltaTime times 2 turns a fixed fraction of the remaining angle each tick, 4%
        // at a 0.02 s step, so turning slows as the heading nears the target.
        mRigidBody.MoveRotation(Quaternion.Slerp(transform.rotation, finalDir, Time.deltaTime * 2f));

        Vector3 fwd = transform.TransformDirection(Vector3.forward);
        Debug.DrawRay(transform.position, fwd);
        // Arrival depends on what lies up to 3 units ahead, not on distance to the target; a hit
        // on a collider with another tag registers nothing.
        if (Physics.Raycast(transform.position, fwd, out RaycastHit hit, 3f))
        {
            if (hit.collider.gameObject.tag.Equals(mTargetTag))
            {
                onArriveAtDestination();
                // Cleared after the callback so movement stops from the next physics tick.
                target = null;
            }
        }
    }

    public void DoFeed()
    {
        // The guard checks the last command given, not whether it finished, so repeating FEED
        // while eating is ignored until another command runs.
        if (currentAction == EAction.FEED) return;

        mTargetTag = "FoodCon";

        mAnimation.SetBool("isSleeping", false);
        mAnimation.SetBool("isMoving", true);

        currentAction = EAction.FEED;
        target = foodContainerPosition;
    }
    public void DoSleep()
    {
        if (currentAction == EAction.SLEEP) return;
        mTargetTag = "SleepCon";

        mAnimation.SetBool("isEating", false);
        mAnimation.SetBool("isMoving", true);

        currentAction = EAction.SLEEP;
        target = sleepPosition;
        
    }

    public void DoPlay()
    {
        if (currentAction == EAction.PLAY) return;

        // Only play resets the manager's eating and sleeping flags at once; feed and sleep set
        // them on arrival.
        if (MMainManager.Instance) {
            MMainManager.Instance.SetEating(false);
            MMainManager.Instance.SetSleeping(false);
        }

        mTargetTag = "StartCon";

        mAnimation.SetBool("isEating", false);
        mAnimation.SetBool("isSleeping", false);
        mAnimation.SetBool("isMoving", true);

        currentAction = EAction.PLAY;
        target = startingPosition;
    }

    private void onArriveAtDestination()
    {
        mAnimation.SetBool("isMoving", false);

        // PLAY and NONE only stop the moving animation.
        switch (currentAction)
        {
            case EAction.FEED:
                if (MMainManager.Instance)
                {
                    MMainManager.Instance.SetEating(true);
                    MMainManager.Instance.SetSleeping(false);
                }
                mAnimation.SetBool("isEating", true);
                break;
            case EAction.SLEEP:
                if (MMainManager.Instance)
                {
                    MMainManager.Instance.SetEating(false);
                    MMainManager.Instance.SetSleeping(true);
                }
                mAnimation.SetBool("isSleeping", true);
                break;
        }
    }
}
