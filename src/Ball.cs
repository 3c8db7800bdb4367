/*
 * Drives a Unity ball through a launch, flight and stop cycle. SwingTheBall applies a swing force
 * and switches the ball to its moving state. FixedUpdate then clamps the velocity, spins the ball
 * by its horizontal speed and adds quadratic drag, while Update counts still frames until the ball
 * is marked stopped and the game controller is told to show a flag. Contact events keep a list of
 * touching colliders, and when the game controller allows, they add a click bounce scaled by the
 * remaining bounce count and elasticity. Car collisions are switched by layer: a Perfect swing
 * passes through cars until the ball has touched something and stayed slow, and cars hit by the
 * trigger are hidden on a stack that ResetBallState restores. The same object also drives the
 * chosen ball model, Timer-based trail and particle effects, a lerped light position on the ball
 * material, an outline material and a realtime shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Expects a Rigidbody, SphereCollider, CapsuleCollider and Trajectory on the same object, plus
/// children named Fx_Point, Ball_Parent and Ball_Trigger, which Init and InitCarTrigger look up
/// during Awake.
/// </summary>
public class Ball : MonoBehaviour {
    #region Export-Param
    [HideInInspector]
    public bool IsBallStopFlag;

    private const float BOUNCINESS_DELTA = 0.1f;
    /// <summary>
    /// One frame count shared by three checks: still frames before the ball stops, slow frames
    /// before cars become solid again, and the value passed to Trajectory.ScaleTimeToSpeed.
    /// </summary>
    private const int VELOCITY_STOP_STAY_FRAME = 10;

    /// <summary>
    /// Also the starting value of MaxDrag, the drag that the drag timer ramps towards.
    /// </summary>
    public const float LOW_HEIGHT = 100.0f;
    public const float HIGH_HEIGHT = 500.0f;

    /// <summary>
    /// Half-width of the playfield in x. LockBallVelocity reflects the ball once it is more than
    /// one unit past plus or minus 560.
    /// </summary>
    private const float BORDER_WIDTH = 560f;
    /// <summary>
    /// Squared speed, so a speed of 4, below which BallChangeToCollision counts slow frames.
    /// </summary>
    private const float COLLISION_START_SPEED_SQR = 16f;
    /// <summary>
    /// A collider with this tag is taken as the car root itself; any other trigger collider is
    /// taken as a child of the car.
    /// </summary>
    private const string CAR_TAG = "Cars";
    
    private SphereCollider curSphereCol;
    private CapsuleCollider curCapsuleCol;
    private List<int> CapsuleColIndex = new List<int>() { 1 };
    private BallData curballdata;
    private int CurBallID;

    private Material mBallXRayMat;

    private EularEvaluation curEvaluation;
    /// <summary>
    /// Set by FxSet only when effects are enabled. SwingTheBall reads it to decide whether the ball
    /// passes through cars.
    /// </summary>
    public EularEvaluation CurEvaluation
    {
        get { return curEvaluation; }
    }

    /// <summary>
    /// Local position that both the ball and the detached effects root return to in ResetBallState.
    /// </summary>
    public static readonly Vector3 BALL_GENERATE_POINT = Vector3.up * 20.4f;

    private GameController gameController;
    private PhysicMaterial physicMat;
    public  Rigidbody       ballRigid;

    private bool isSpeedNotZero = false;
    
    /// <summary>
    /// Counts frames with near-zero velocity or an unchanged position. It is not cleared when the
    /// ball speeds up again; it returns to 0 only on frames while the ball is stopped.
    /// </summary>
    private int speedStayFrame;

    private Transform ballParent;
    /// <summary>
    /// Finds the Ball_Parent child lazily. Init already caches it, so this lookup only runs if the
    /// field was cleared.
    /// </summary>
    public Transform CamFollowPoint
    {
        get
        {
            if (ballParent == null)
                ballParent = transform.Find("Ball_Parent");

            return ballParent;
        }
    }

    /// <summary>
    /// One slot per ball type, indexed by ball ID minus 1. A model is instantiated the first time
    /// it is selected and afterwards is only deactivated.
    /// </summary>
    public GameObject[] Balls;

    /// <summary>
    /// True while some collider touches the ball. The impact sound plays only when it was false,
    /// and it gates the switch back to car collisions.
    /// </summary>
    private bool hasCollisionOthers = false;
    public bool HasCollisionOthers
    {
        get { return hasCollisionOthers; }
    }
    
    /// <summary>
    /// While true, CheckRotationUpdate spins the ball by script with physics rotation frozen, and
    /// Aerodynamic adds no force.
    /// </summary>
    private bool IsSelfRotation = false;
    private float rotationSpeed = 8;
    private Vector3 rotateDir = Vector3.zero;
    private Vector3 rotateRatio = Vector3.zero;

    private RigidbodyConstraints rotationCons = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    private RigidbodyConstraints rotationConsNone = RigidbodyConstraints.None;
    private float MaxDrag = LOW_HEIGHT;
    /// <summary>
    /// Ramps drag up after a capsule-type ball slows near the ground. A click bounce or bouncer
    /// cancels it through stopDragTimer.
    /// </summary>
    private Timer DragTimer;
    private float startDrag;
    private float maxdragtime = 2;

    private CameraController camController;
    #region Ball Props
    private Trajectory CurTrajectory;
    #region FX
    private TrailControl trailControl;

    /// <summary>
    /// Values for the ball shader's _LightPos, lerped by BallRotateLerp. ChangeBall overwrites both
    /// from the material so they mirror each other in z.
    /// </summary>
    private Vector4 startL = new Vector4 (-0.02f , 0.49f , -0.6f , 0);
    private Vector4 endL = new Vector4(-0.02f, 0.49f, 0.6f, 0);
    #endregion
    #endregion
    #endregion
    #region Export Events
    /// <summary>
    /// Invoked every Update while the ball moves, with its local z as the distance. It has no null
    /// check, so a listener has to be attached before the first Update.
    /// </summary>
    public event Void_Float_Delegate distanceUIUpdate;
    #endregion
    #region Property
    public  Vector3 velocity { get { return ballRigid.velocity; } }

    /// <summary>
    /// Loaded from Resources on first access and cached. AddXRayMat appends it to a ball renderer.
    /// </summary>
    public Material BallXRayMat {
        get{
            if(mBallXRayMat==null)
            {
                mBallXRayMat = Resources.Load("Items/Balloutline") as Material;
            }
            return mBallXRayMat;
        }
        set{
            mBallXRayMat = value;
        }
    }
    #endregion

    void Awake()
    {
        // Init has to run first, because ChangeBall relies on the Balls array, ballParent and the
        // colliders that Init sets up.
        Init();
        ChangeBall(PlayerPrefsManager.CurBall);
        // ChangeBall left the material at endL. This puts it at startL, the same value
        // BallRotateLerp gives for 0.
        if(curBallMat!=null)
        {
            curBallMat.SetVector("_LightPos", startL);
        }
        InitCarTrigger();
        // The effect timers have to exist before the first Update, which advances them.
        initEffecttimer();
    }

    void Start () {
    }
	
    void Update ()
    {
        // Stop detection runs before the distance event, so on the frame the ball stops no further
        // distance is sent.
        BallStopMove();
        UpdateDistanceSlider();
        UpdateFxParentPos();
        BallChangeToCollision();
        UpdateEffectTimer();

        DragTimer.TimerUpdate(Time.deltaTime);
    }

    void Aerodynamic()
    {
        // SetBallMoveState turns scripted spin on for each swing. Force is added only after
        // CheckRotationUpdate has handed rotation back to physics, or before any swing.
        if (IsSelfRotation)
            return;

        // With 0.5 on each axis, -2 * v is -1, so each local component becomes -vel * |vel|. A
        // local x speed of 10 gives a force of -100, opposing the motion and growing with the
        // square of speed.
        Vector3 v = new Vector3(0.5f , 0.5f , 0.5f);
        //Velocity relative to the ball.
        Vector3 relVel = transform.InverseTransformDirection(rigidbody.velocity);

        //Square the velocity, but keep the sign (negative or positive)
        //for each direction.
        Vector3 relVel2 = new Vector3(System.Math.Abs(relVel.x), System.Math.Abs(relVel.y), System.Math.Abs(relVel.z));
        
        Vector3 relVelDrag = Vector3.Scale(Vector3.Scale(relVel , relVel2), -2f * v);
        // The drag is computed in the ball's local axes and converted back to world space before
        // it is applied.
        rigidbody.AddForce(transform.TransformDirection(relVelDrag));
    }

    void FixedUpdate()
    {
        // The camera is updated in the physics step, and velocity is clamped before rotation reads
        // it.
        camController.CameraFixedUpdate();

        LockBallVelocity();
        CheckRotationUpdate();
        Aerodynamic();
    }

    void OnCollisionEnter(Collision collision)
    {
        // The impact sound plays only on the first contact after being airborne. Its volume scales
        // with vertical speed: 0.2 per unit, reaching full volume (1.0) at 5 or more.
        if (!hasCollisionOthers)
        {
            if (Mathf.Abs(ballRigid.velocity.y) >= 5.0f)
                MonoSingleton<SoundManager>.Instance.PlayUpspringEffect(1.0f);
            else
                MonoSingleton<SoundManager>.Instance.PlayUpspringEffect(Mathf.Abs(ballRigid.velocity.y) * .2f);
        }

        hasCollisionOthers = true;

        // Each collider is listed only once, so OnCollisionExit can tell when nothing touches the
        // ball any more.
        if (!collisionColliders.Contains(collision.collider))
        {
            collisionColliders.Add(collision.collider);
        }

        // On a bouncy material (bounciness above 0.5), vertical speed is halved on impact when x
        // and z are under 5. For example, (2, -20, 3) becomes (2, -10, 3). The comparisons are
        // signed, so any negative x or z passes.
        if (physicMat.bounciness > .5f && 
            ballRigid.velocity.x < 5f && 
            ballRigid.velocity.z < 5f)
        {
            ballRigid.velocity = new Vector3(
                ballRigid.velocity.x,
                ballRigid.velocity.y * 0.5f,
                ballRigid.velocity.z);
        }

        // ClickBounce is called from enter, stay and exit alike;
        // gameController.willBounceWhileCollision decides whether it acts.
        ClickBounce(collision);
    }
    
    void OnCollisionExit(Collision collision)
    {
        // Removes the exiting collider. Once the list is empty, the ball counts as airborne, and
        // the next contact plays the impact sound again.
        for (int i = 0; i < collisionColliders.Count; i++)
        {
            if (collisionColliders[i] == collision.collider)
            {
                collisionColliders.RemoveAt(i);
            }
        }

        if (collisionColliders.Count == 0)
        {
            hasCollisionOthers = false;
        }

        ClickBounce(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        hasCollisionOthers = true;

        ClickBounce(collision);
    }
    
    /// <summary>
    /// Colliders currently touching the ball, with no duplicates.
    /// </summary>
    private List<Collider> collisionColliders = new List<Collider>();
    
    private void Init()
    {
        // Sized to the number of ball types, so ball IDs from 1 to BallCount map to slots 0 to
        // BallCount - 1.
        Balls = new GameObject[UI_Ball.BallCount];

        ballRigid = rigidbody;
        curSphereCol = GetComponent<SphereCollider>();
        curCapsuleCol = GetComponent<CapsuleCollider>();
        // sharedMaterial is the physics material asset, so bounciness written here applies to
        // every collider that shares it.
        physicMat = GetComponent<SphereCollider>().sharedMaterial;
        
        fx_Parent = transform.Find("Fx_Point").transform;
        perfectTrail = fx_Parent.Find("Trail_1").gameObject;
        trailControl = perfectTrail.GetComponentInChildren<TrailControl>();
        greatTrail = fx_Parent.Find("Trail_2").gameObject;

        ballParent = transform.Find("Ball_Parent");

        // Detaching the effects root lets the trails stay in world space. UpdateFxParentPos copies
        // the ball position into it on each running frame.
        fx_Parent.parent = null;
        
        gameController = MonoSingleton<GameController>.Instance;

        camController = CameraController.GetCamController();

        if (CurTrajectory == null)
            CurTrajectory = GetComponent<Trajectory>();

        // BounceTrailTimer hides the great trail when it runs out, and DragTimer reports its time
        // to OnDragTimerChanged.
        BounceTrailTimer = new Timer();
        BounceTrailTimer.OnTimeUp += DisablegreatTrail;
        DragTimer = new Timer();
        DragTimer.OnTimeChange += OnDragTimerChanged;

        // With effects off, the whole effects root stays inactive.
        if (!QualityManager.WillShowFx)
            UnityVersionUtil.SetActiveRecursive(fx_Parent.gameObject, false);
    }

    /// <summary>
    /// Hides the current perfect trail and switches to the child named Trail_1_ followed by the
    /// color. SwingTheBall shows the new trail after a Perfect evaluation.
    /// </summary>
    public void ChangeBallColor(string colorname)
    {
        UnityVersionUtil.SetActiveRecursive(perfectTrail, false);

        perfectTrail = fx_Parent.Find("Trail_1_" + colorname).gameObject;
    }

    void BallStopMove()
    {
        // Stop detection runs only while the game state is Run.
        if (GameController.gameState != GameController.GameState.Run)
            return;

        // Falling below y = -5 stops the ball at once and makes it kinematic whatever its collider
        // type. The steps match the still-ball branch below.
        if (transform.position.y < -5)
        {
            Debug.Break();
            // The guard makes the stop actions run once, not on every frame below the floor.
            if (!IsBallStopFlag)
            {
                ballRigid.velocity = Vector3.zero;

                ballRigid.isKinematic = true;

                SetBallStopState();
                
                MonoSingleton<GameController>.Instance.SetClickBounceDisabled();
                MonoSingleton<GameController>.Instance.ShowFlag(transform.localPosition);

                hasCollisionOthers = false;

                if (CurTrajectory != null)
                    CurTrajectory.Reset();
            }

            return;
        }

        // A frame counts as still when every velocity axis is within 0.5. Otherwise it counts when
        // x and z are exactly unchanged and y moved less than 0.05 since the last frame.
        if (!IsBallStopFlag)
        {
            if (IsVelocityStop())
            {
                speedStayFrame++;
            }
            else if (IsPosSame())
            {
                speedStayFrame++;
            }

            // Updated on every moving frame, so IsPosSame compares consecutive frames.
            lastPos = transform.localPosition;

            // After 10 counted frames the ball is stopped. Only ColliderType 0 balls are made
            // kinematic; a capsule-type ball is left to physics.
            if (speedStayFrame >= VELOCITY_STOP_STAY_FRAME && !IsBallStopFlag)
            {
                ballRigid.velocity = Vector3.zero;

                SetBallStopState();

                if (curballdata != null && curballdata.ColliderType == 0)
                {
                    ballRigid.isKinematic = true;
                }
                               
                MonoSingleton<GameController>.Instance.SetClickBounceDisabled();
                MonoSingleton<GameController>.Instance.ShowFlag(transform.localPosition);
                
                hasCollisionOthers = false;

                if (CurTrajectory != null)
                    CurTrajectory.Reset();
            }
        }
        else
        {
            speedStayFrame = 0;
        }
    }
    
    public void SwingTheBall()
    {
        // Drag comes from the game controller's speed value and is restored to it by
        // stopDragTimer.
        ballRigid.drag = MonoSingleton<GameController>.Instance.GetSpeed();

        Vector3 swingForce = MonoSingleton<GameController>.Instance.swingController.GetForce();
        UpgradeBallProperty();

        ballRigid.isKinematic = false;
        ballRigid.useGravity = true;
        SetBallMoveState();
        
        // Clearing velocity first means the swing force alone sets the launch, whatever motion was
        // left over.
        ballRigid.velocity = Vector3.zero;
        ballRigid.AddForce(swingForce);

        // The trajectory and item path are simulated from the same force that was just applied.
        CurTrajectory.ScaleTimeToSpeed(ballRigid, swingForce, VELOCITY_STOP_STAY_FRAME);

        if (SingletonUnity<ItemsToolManager>.Exists)
            SingletonUnity<ItemsToolManager>.Instance.SimulateAirItemPath(ballRigid, swingForce);

        // A Perfect swing moves the ball and its trigger to other layers so it does not collide
        // with cars. BallChangeToCollision restores car collisions after the ball touches
        // something and slows down.
        if (curEvaluation == EularEvaluation.Perfect)
            SetBallCollisionWithCars(false);
        else
            SetBallCollisionWithCars(true);

        // willShowPerfectTrail is set by FxSet for a Perfect evaluation.
        if (willShowPerfectTrail)
            UnityVersionUtil.SetActiveRecursive(perfectTrail, true);

        MonoSingleton<GameController>.Instance.SetClickBounceEnabled();

        // Moves the model to its in-flight offset; SetBallShowNormal moves it back on reset.
        SetBallShowFire();
    }

    void CheckRotationUpdate()
    {
        if (IsSelfRotation)
        {
            // Spins about the axis perpendicular to up and to horizontal velocity. The angle is
            // horizontal speed × fixedDeltaTime × 8 degrees, so 20 units/s at 0.02 s turns about
            // 3.2 degrees per step.
            this.rotateRatio = new Vector3(ballRigid.velocity.x, 0, ballRigid.velocity.z);
            this.rotateDir = Vector3.Cross(Vector3.up, rotateRatio).normalized;
            transform.Rotate(rotateRatio.magnitude * Time.fixedDeltaTime * rotationSpeed * rotateDir, Space.World);

            if (!IsBallStopFlag)
            {
                // When the ball is slow (speed under 1.5), near the ground (local y under 10) and
                // capsule-type, scripted spin ends: rotation is unfrozen, the drag ramp starts and
                // the capsule collider takes over. In every other case the ball keeps spinning
                // with rotation frozen.
                if (GameController.gameState == GameController.GameState.Run && IsVelocityRotationStop())
                {
                    if (transform.localPosition.y < 10 && curballdata.ColliderType == 1)
                    {
                        IsSelfRotation = false;
                        ballRigid.constraints = rotationConsNone;

                        startDragTimer();

                        CheckCollider(true);
                    }
                    else
                    {
                        IsSelfRotation = true;

                        // Constraints are assigned only when they differ from the current ones.
                        if (ballRigid.constraints != rotationCons)
                            ballRigid.constraints = rotationCons;
                    }
                }
                else
                {
                    IsSelfRotation = true;

                    if (ballRigid.constraints != rotationCons)
                        ballRigid.constraints = rotationCons;
                }
            }
        }
    }

    void SetBallStopState()
    {
        IsBallStopFlag = true;

        // A stopped ball has rotation unfrozen, so physics can turn it if it is not kinematic.
        ballRigid.constraints = rotationConsNone;
    }

    void SetBallMoveState()
    {
        IsBallStopFlag = false;
        IsSelfRotation = true;

        ballRigid.constraints = rotationCons;

        // A moving ball always uses the sphere collider.
        CheckCollider(false);
    }

    void startDragTimer()
    {
        // The current drag becomes the start of the lerp in OnDragTimerChanged.
        startDrag = ballRigid.drag;
        DragTimer.SetTimerStart(maxdragtime, true);
    }

    /// <summary>
    /// Cancels the ramp and restores swing drag. It also calls SetBallMoveState, which clears the
    /// stop flag and resumes scripted spin.
    /// </summary>
    void stopDragTimer()
    {
        DragTimer.stopTimer();
        SetBallMoveState();
        ballRigid.drag = MonoSingleton<GameController>.Instance.GetSpeed();
    }

    void OnDragTimerChanged(float time)
    {
        // The first half of maxdragtime leaves drag unchanged, and the second half lerps from
        // startDrag to MaxDrag. With maxdragtime 2, a time of 1.5 gives ratio 0.5, which is
        // halfway to 100.
        if (time > maxdragtime * .5f)
        {
            var ratio = (time - maxdragtime * .5f) / (maxdragtime * .5f);
            ballRigid.drag = Mathf.Lerp(startDrag, MaxDrag, ratio);
        }
    }

    bool IsVelocityRotationStop()
    {
        // Uses total speed, so a ball still drifting at 1.4 on one axis counts as slow.
        if (ballRigid.velocity.magnitude < 1.5f)
        {
            return true;
        }

        return false;
    }
    
    bool IsVelocityStop()
    {
        // Each axis has to be within 0.5 on its own, which is stricter per axis than the speed
        // test above.
        if (Mathf.Abs(ballRigid.velocity.x) <= 0.5f)
            if (Mathf.Abs(ballRigid.velocity.y) <= 0.5f)
                if (Mathf.Abs(ballRigid.velocity.z) <= 0.5f)
                    return true;

        return false;
    }

    private Vector3 lastPos = Vector3.zero;
    bool IsPosSame()
    {
        // x and z use exact float equality, while y allows a change under 0.05.
        if (transform.localPosition.x == lastPos.x)
            if (transform.localPosition.z == lastPos.z)
                if (Mathf.Abs(transform.localPosition.y - lastPos.y) < 0.05f)
                    return true;

        return false;
    }

    void UpdateDistanceSlider()
    {
        if (!IsBallStopFlag)
            distanceUIUpdate(transform.localPosition.z);
    }

    public void ResetBallState()
    {
        // fx_Parent has no parent after Init, so its localPosition is its world position.
        transform.localPosition = BALL_GENERATE_POINT;
        fx_Parent.localPosition = BALL_GENERATE_POINT;
        transform.localEulerAngles = Vector3.zero;

        // The swing elasticity is copied to both the ball's physics material and the floor.
        BounCiness_Start = MonoSingleton<GameController>.Instance.GetElastic();
        physicMat.bounciness = BounCiness_Start;

        MonoSingleton<GameController>.Instance.road.SetFloorMaterial(BounCiness_Start);

        // The ball waits as a kinematic body until SwingTheBall makes it dynamic again.
        ballRigid.isKinematic = true;
        
        SetBallStopState();

        UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
        UnityVersionUtil.SetActiveRecursive(greatTrail.gameObject, false);

        hasCollisionOthers = false;

        // Cars hidden during the last flight are shown again.
        ResetCars();

        if (trailControl != null)
        {
            trailControl.Reset();
        }

        SetBallShowNormal();
    }

    void SetBallShowNormal()
    {
        if (curballdata != null)
        {
            // Index CurBallID - 1 follows the 1-based IDs used by ChangeBall.
            Balls[CurBallID - 1].transform.localPosition = curballdata.GetBallStartPos();
        }
    }

    void SetBallShowFire()
    {
        if (curballdata != null)
        {
            Balls[CurBallID - 1].transform.localPosition = curballdata.GetBallPos();
        }
    }

    public void UpgradeBallProperty()
    {
        BounCiness_Start = MonoSingleton<GameController>.Instance.GetElastic();

        // Re-fetches the material if it is unset, so this can run before Init has cached it.
        if (physicMat == null)
            physicMat = GetComponent<SphereCollider>().sharedMaterial;

        if (physicMat != null)
            physicMat.bounciness = BounCiness_Start;

        MonoSingleton<GameController>.Instance.road.SetFloorMaterial(BounCiness_Start);
    }

    public void ChangeBall(int ID)
    {
        // IDs are 1-based, so slot i holds ID i + 1. An ID at or above BallCount is clamped to
        // BallCount, the last slot.
        if (ID >= UI_Ball.BallCount)
            ID = UI_Ball.BallCount;

        curballdata = DataManager.GetBallDataById(ID.ToString());
        CurBallID = ID;

        for (int i = 0; i < Balls.Length; i++)
        {
            if (ID == i + 1)
            {
                if (Balls[i] == null)
                {
                    // The prefab is loaded by the ball's data name and parented under Ball_Parent,
                    // with rotation and scale taken from the ball data.
                    Balls[i] = Instantiate(Resources.Load("Prefabs/Balls/" + curballdata.Name)) as GameObject;
                    Balls[i].transform.parent = ballParent;
                    Balls[i].transform.localRotation = Quaternion.Euler(curballdata.GetBallRot());
                    Balls[i].transform.localScale = curballdata.GetBallSca();
                }

                Balls[i].transform.localPosition = curballdata.GetBallStartPos();

                UnityVersionUtil.SetActiveRecursive(Balls[i].gameObject, true);

                if (curballdata.LightFlag == 1)
                {
                    curBallMat = Balls[i].GetComponent<Renderer>().sharedMaterial;
                    startL = curBallMat.GetVector("_LightPos");
                    // Gives startL a negative z and endL a positive one. A material value of (x,
                    // y, 0.6) gives startL (x, y, -0.6) and endL (x, y, 0.6), while (x, y, -0.6)
                    // keeps startL and mirrors it for endL.
                    if( startL.z > 0  )
                    {
                        endL = startL;
                        startL = new Vector4(startL.x, startL.y, -startL.z, startL.w);
                    }
                    else
                    {
                        endL = new Vector4(startL.x, startL.y, -startL.z, startL.w);
                    }
                    // The material is left at endL here; Awake then moves it to startL.
                    curBallMat.SetVector("_LightPos", endL);
                }
                else
                {
                    curBallMat = null;
                }
            }
            else
            {
                if (Balls[i] != null)
                    UnityVersionUtil.SetActiveRecursive(Balls[i].gameObject, false);
            }
        }

        // The outline material and realtime shadow are added only when effects are enabled.
        if (QualityManager.WillShowFx) {
            AddXRayMat(Balls[ID - 1].gameObject);
            ResetBallShadow();
        }
        CheckCollider(false);
    }

    /// <summary>
    /// With isStop true, the capsule is used only for ColliderType 1. With false, the sphere is
    /// restored, with radius 0.27 for type 1 and 0.2 otherwise.
    /// </summary>
    public void CheckCollider(bool isStop)
    {
        if (isStop)
        {
            if (curballdata.ColliderType == 1)
            {
                curSphereCol.enabled = false;
                curCapsuleCol.enabled = true;
            }
        }
        else
        { 
            curSphereCol.enabled = true;
            curCapsuleCol.enabled = false;

            if (curballdata.ColliderType == 1)
            {
                curSphereCol.radius = 0.27f;
            }
            else
            {
                curSphereCol.radius = 0.2f;
            }
        }
    }

    public void BallRotateLerp(float r)
    {
        // r from 0 to 1 turns the ball from 0 to -180 degrees about y and moves the light from
        // startL to endL, so r = 0.5 gives -90 degrees and the midpoint light.
        transform.localEulerAngles = Vector3.up * Mathf.Lerp(0, -180.0f, r);

        if (curBallMat != null) { 
            Vector4 LightLerp = Vector4.Lerp(startL, endL, r);
            curBallMat.SetVector("_LightPos", LightLerp);
        }
    }

    public void ClickBounce(Collision collision)
    {
        if (gameController.willBounceWhileCollision)
        {
            gameController.SetCollision();

            Vector3 bounceForce = ballRigid.velocity;

            // Velocity is normalized only when it is longer than 1; a slower velocity keeps its
            // smaller length.
            if (bounceForce.sqrMagnitude > 1)
                bounceForce.Normalize();

            // A nearly stopped ball gets no bounce, though SetCollision has already been called.
            if (IsVelocityStop() || IsVelocityRotationStop())
                return;

            stopDragTimer();

            // Replaces the vertical part with 0.5, so the push follows the current horizontal
            // direction plus a fixed upward share.
            bounceForce.y = MinBounceForce_Y;

            // With elasticity e, upgradePower is (10e - 1) × 0.5 + 1, so e = 0.3 gives 2.
            float upgradePower = (MonoSingleton<GameController>.Instance.GetElastic() * 10 - 1) * BounceUpgradeEffect + 1;

            // Indexed by RemainBounceTimes, which must be 0 to 2. With power 2, the direction
            // vector is scaled by 750 × 2 × 2.9 = 4350.
            bounceForce = bounceForce * JumpStrength[gameController.RemainBounceTimes] * upgradePower * 2.9f;

            ballRigid.AddForce(bounceForce);
            // A collision that ends carries no contact points, so it shows no bounce effect.
            if (collision != null && collision.contacts.Length > 0)
            {
                MonoSingleton<FxManager>.Instance.ShowBounce(collision.contacts[0].point, collision.contacts[0].normal);
            }
            FXElastTrail();
            gameController.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.CLICK_BOUNCE_TIMES, 1);
        }
    }

    readonly float MinBounceForce_Y = .5f;
    float BounCiness_Start = 1;
    /// <summary>
    /// One strength for each remaining-bounce count; all three are currently equal.
    /// </summary>
    float[] JumpStrength = { 750.0f, 750.0f, 750.0f };
    float BounceUpgradeEffect = 0.5f;

    private Transform fx_Parent;
    private GameObject perfectTrail;
    private GameObject greatTrail;

    /// <summary>
    /// Null when the current ball has no light flag, in which case BallRotateLerp skips the light.
    /// </summary>
    private Material curBallMat;

    #region "Effects Manager" (ElasticClickEffectManager)
    /// <summary>
    /// 通过判定来显示弹力效果
    /// </summary>
    /// <param name="evaluation"></param>
    public void FxSet(EularEvaluation evaluation)
    {
        // With effects off, the evaluation is not stored, so curEvaluation keeps its previous
        // value.
        if (!QualityManager.WillShowFx)
        {
            UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
            UnityVersionUtil.SetActiveRecursive(greatTrail, false);
            return;
        }

        curEvaluation = evaluation;
        willShowPerfectTrail = false;
        switch (curEvaluation)
        {
            case EularEvaluation.Normal:
                UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
                UnityVersionUtil.SetActiveRecursive(greatTrail, false);
                break;
            case EularEvaluation.Great:
                UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
                UnityVersionUtil.SetActiveRecursive(greatTrail, false); 
                break;
            // Perfect only arms the perfect trail; SwingTheBall shows it at launch.
            case EularEvaluation.Perfect:
                willShowPerfectTrail = true;
                UnityVersionUtil.SetActiveRecursive(greatTrail, false);
                break;
            default:
                break;

        }
    }
    #endregion

    #region fxElasticTrail （great trail）
    bool willShowPerfectTrail;
    Timer BounceTrailTimer;
    float FXElastTrailTime = 1.5f;
    bool IsShowFXElastTrail;
    public void FXElastTrail()
    {
        // Ignored while the trail is already showing, so bounces inside the 1.5 seconds do not
        // restart the timer.
        if( QualityManager.WillShowFx && !IsShowFXElastTrail)
        {
            IsShowFXElastTrail = true;
            UnityVersionUtil.SetActiveRecursive(greatTrail, true);
            BounceTrailTimer.SetTimerStart(FXElastTrailTime, true);
        }
    }
    
    public void DisablegreatTrail()
    {
        IsShowFXElastTrail = false;
        UnityVersionUtil.SetActiveRecursive(greatTrail, false);
    }

    public void UpdateFXElastTrail()
    {
        // The bounce trail timer advances only while the trail shows, and only through
        // UpdateFxParentPos during Run.
        if (IsShowFXElastTrail)
        {
            BounceTrailTimer.TimerUpdate(Time.deltaTime);
        }
    }

    #endregion

    public void UpdateFxParentPos()
    {
        if (GameController.gameState == GameController.GameState.Run)
        {
            fx_Parent.position = ballParent.position;

            UpdateFXElastTrail();

            if (trailControl != null)
            {
                Vector3 velocity = ballRigid.velocity;
                Vector3 curPos = transform.position;
                float velocityPow2 = velocity.sqrMagnitude;

                // StartChangeTrail(true) fires when climbing above y 35 faster than 90 (squared
                // 8100). StartChangeTrail(false) fires when falling below y 30 slower than 80.
                // Between these bands nothing is called.
                if ( velocity.y > 1 && curPos.y > 35f && velocityPow2 > 90.0f * 90.0f) {
                    trailControl.StartChangeTrail(true);
                }
                else if (velocity.y < -1 && curPos.y < 30f && velocity.sqrMagnitude < 80 * 80)
                {
                    trailControl.StartChangeTrail(false);
                }
            }
        }
    }

    #region effect eat gold and jump

    public ParticleSystem GoldEat;
    public ParticleSystem BouncerEffect;

    private Timer goldeffecttimer;
    private Timer bouncereffecttimer;
    
    private float effectGoldduring = 1.2f;
    private float effectbouncerduring = 0.6f;

    private float curHeight;

    private void initEffecttimer()
    {
        goldeffecttimer = new Timer();
        // Each timer deactivates its particle object when it runs out.
        goldeffecttimer.OnTimeUp = endEatgold;

        bouncereffecttimer = new Timer();
        bouncereffecttimer.OnTimeUp = endBouncerEffect;
    }

    private void UpdateEffectTimer()
    {
        goldeffecttimer.TimerUpdate(Time.deltaTime);
        bouncereffecttimer.TimerUpdate(Time.deltaTime);
    }

    public void PlayEatGoldEffect()
    {
        if ( GoldEat != null ){
            GoldEat.transform.localRotation = Quaternion.Euler(new Vector3(-90f - MonoSingleton<GameController>.Instance.camController.TargetRota.localEulerAngles.x, -180f, 0));

            UnityVersionUtil.SetActiveRecursive(GoldEat.gameObject, true);
            GoldEat.Play();

            // The gold effect is hidden after 1.2 seconds.
            goldeffecttimer.SetTimerStart(effectGoldduring, true);
        }
    }

    public void PlayEnterDoorEffect(GameObject Door)
    {

    }

    private void endEatgold()
    {
        UnityVersionUtil.SetActiveRecursive(GoldEat.gameObject, false);
    }

    public void PlayBouncerEffect()
    {
        if ( BouncerEffect != null ) {
            UnityVersionUtil.SetActiveRecursive(BouncerEffect.gameObject, true);
            BouncerEffect.Play();

            // The bouncer effect is hidden after 0.6 seconds.
            bouncereffecttimer.SetTimerStart(effectbouncerduring, true);
        }
    }

    private void endBouncerEffect()
    {
        UnityVersionUtil.SetActiveRecursive(BouncerEffect.gameObject, false);
    }
    #endregion
    
    
    Vector3 TempVelocity = Vector3.zero;
    Vector3 XZVel;
    Vector3 tempVel;
    float XZVelRatio;
    private void LockBallVelocity()
    {
        if (IsBallStopFlag)
            return;
        tempVel = ballRigid.velocity;
        // Past x = -561 while moving left, the x velocity is reversed and the ball is placed back
        // at -560; the right side mirrors this.
        if (ballRigid.position.x < -BORDER_WIDTH-1 && tempVel.x < 0)
        {
            tempVel.x *= -1;
            ballRigid.velocity = tempVel;
            ballRigid.MovePosition(new Vector3(-BORDER_WIDTH, ballRigid.position.y, ballRigid.position.z));
            
        }
        if (ballRigid.position.x > BORDER_WIDTH+1 && tempVel.x > 0)
        {
            tempVel.x *= -1;
            ballRigid.velocity = tempVel;

            ballRigid.MovePosition(new Vector3(BORDER_WIDTH, ballRigid.position.y, ballRigid.position.z));
        }

        // Fall speed is capped at 1000.
        if (ballRigid.velocity.y < -1000f)
        {
            TempVelocity = ballRigid.velocity;
            TempVelocity.y = -1000f;
            ballRigid.velocity = TempVelocity;
        }

        if (!IsBallStopFlag)
        {
            XZVel = new Vector3(ballRigid.velocity.x, 0, ballRigid.velocity.z);
            // When vertical speed exceeds 10, horizontal speed is raised to vertical speed × ratio
            // (1.2 moving forward, 1.0 backward) unless it is already faster. For example, (0,
            // -20, 5) becomes (0, -20, 24). A zero horizontal velocity normalizes to zero and
            // stays zero.
            if (ballRigid.velocity.z < 0)
                XZVelRatio = 1.0f;
            else
                XZVelRatio = 1.2f;
            if (Mathf.Abs(ballRigid.velocity.y) > 10f)
            {
                if (Mathf.Abs(ballRigid.velocity.y) * XZVelRatio >= XZVel.magnitude)
                {
                    XZVel = XZVel.normalized * Mathf.Abs(ballRigid.velocity.y) * XZVelRatio + ballRigid.velocity.y * Vector3.up;
                    ballRigid.velocity = XZVel;
                }
            }
        }
    }
    #region Car Collider Manager
    private void SetBallCollisionWithCars(bool willCollision)
    {
        if (willCollision)
        {
            gameObject.layer = 12; // Ball's layer
            // When cars are solid, the trigger sits on Default.
            ballTrigger.layer = LayerMask.NameToLayer("Default");
        }
        else
        {
            gameObject.layer = 19; // Solo ball's layer
            ballTrigger.layer = 20;
        }

        willCollisionCars = willCollision;
        // Every layer switch restarts the slow-frame count used by BallChangeToCollision.
        startCollisionFrame = 0;
    }
    
    private void InitCarTrigger()
    {
        ballTrigger = transform.Find("Ball_Trigger").gameObject;
        // Every car the trigger enters goes through OnCarsTriggerEnter.
        transform.Find("Ball_Trigger").GetComponent<BallTrigger>().OnCarTriggerEnter += OnCarsTriggerEnter;
    }

    private void ResetCars()
    {
        // Pops cars in reverse hit order and reactivates each one.
        while (movedCars.Count != 0) {
            UnityVersionUtil.SetActiveRecursive(movedCars.Pop().gameObject, true);
        }
    }

    private void OnCarsTriggerEnter(Collider other)
    {
        // A tagged collider is the car itself; otherwise its parent transform is hidden as the
        // car.
        if (other.gameObject.CompareTag(CAR_TAG))
        {
            car = other.transform;
        }
        else
        {
            car = other.transform.parent;
        }
        
        UnityVersionUtil.SetActiveRecursive(car.gameObject, false);
        // Pushed so that ResetCars can show it again on the next reset.
        movedCars.Push(car);
        
        MonoSingleton<FxManager>.Instance.ShowSmokeFx(car.position);
        MonoSingleton<SoundManager>.Instance.PlayCarDestroyEffect();
        gameController.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.DESTROY_CAR, 1);
    }

    void BallChangeToCollision()
    {
        // Runs only while cars are passed through and the ball touches something. After 10 slow
        // frames (speed under 4), cars become solid again and the perfect trail is hidden.
        if (hasCollisionOthers && !willCollisionCars)
        {
            if (ballRigid.velocity.sqrMagnitude < COLLISION_START_SPEED_SQR)
            {
                // The outer check already guarantees this branch, so the count only grows. It
                // resets with each layer change, so slow frames add up over one flight.
                if (ballRigid.velocity.sqrMagnitude < COLLISION_START_SPEED_SQR)
                    startCollisionFrame++;
                else
                    startCollisionFrame = 0;
                if (startCollisionFrame >= VELOCITY_STOP_STAY_FRAME)
                {
                    willCollisionCars = true;
                    SetBallCollisionWithCars(true);
                    UnityVersionUtil.SetActiveRecursive(perfectTrail, false);
                }
            }
        }
    }

    private bool willCollisionCars = false;
    /// <summary>
    /// Cars hidden by the trigger, in hit order.
    /// </summary>
    private Stack<Transform> movedCars = new Stack<Transform>();
    private GameObject ballTrigger;
    private int startCollisionFrame = 0;
    private Transform car;
    #endregion

    private List<GameObject> TargetRenderObjList = new List<GameObject>();
    /// <summary>
    /// With effects off, an existing shadow is only disabled. Otherwise the active ball models are
    /// collected and handed to the shadow, which is created from Resources on first use.
    /// </summary>
    public void ResetBallShadow()
    {
        if (! QualityManager.WillShowFx)
        {
            if (SingletonUnity<RealTimeShadowBall>.Exists)
            {
                SingletonUnity<RealTimeShadowBall>.Instance.DisableRealTimeShadow();
            }
        }
        else
        {
            TargetRenderObjList.Clear();
            for (int i = 0; i < Balls.Length; ++i)
            {
                if (Balls[i] != null)
                {
                    if (UnityVersionUtil.IsActive(Balls[i]))
                    {
                        TargetRenderObjList.Add(Balls[i].gameObject);
                    }
                }
            }
            if (!SingletonUnity<RealTimeShadowBall>.Exists)
            {
                GameObject go = Instantiate(Resources.Load("Items/BallRealTimeShadow")) as GameObject;
                RealTimeShadowBall lshadow  = go.GetComponent<RealTimeShadowBall>();
                lshadow.Reset(TargetRenderObjList);
            }
            else
            {
                SingletonUnity<RealTimeShadowBall>.Instance.EnableRealTimeShadow();
                SingletonUnity<RealTimeShadowBall>.Instance.Reset(TargetRenderObjList);
            }
        }
    }

    /// <summary>
    /// Copies the shared materials into an array one slot longer and puts the outline last. If any
    /// material name contains Balloutline, the loop stops and the renderer is left unchanged, so
    /// repeated calls add the outline once.
    /// </summary>
    public void AddXRayMat(GameObject BallObj)
    {
        Material[] NewMat = null;
        Renderer CurRender = null;

        if (BallObj != null)
        {
            CurRender = BallObj.GetComponent<Renderer>();
            NewMat = new Material[CurRender.sharedMaterials.Length + 1];
            bool isContain = false;
            for (int i = 0; i < CurRender.sharedMaterials.Length; ++i)
            {
                if (CurRender.sharedMaterials[i].name.Contains("Balloutline"))
                {
                    isContain = true;
                    break;
                }
                NewMat[i] = CurRender.sharedMaterials[i];
            }

            if (!isContain)
            {
                NewMat[CurRender.sharedMaterials.Length] = BallXRayMat;
                CurRender.sharedMaterials = NewMat;
            }
        }
    }

    /// <summary>
    /// Drops the last entry of the renderer's materials, the slot AddXRayMat appends to. A renderer
    /// with a single material is left alone.
    /// </summary>
    public void RemoveXRayMat(GameObject BallObj)
    {
        Material[] NewMat = null;
        Renderer CurRender = null;

        if (BallObj != null)
        {
            CurRender = BallObj.GetComponent<Renderer>();

            if (CurRender.materials.Length > 1 )
            {
                NewMat = new Material[CurRender.materials.Length - 1];
                for (int i = 0; i < NewMat.Length; ++i)
                {
                    NewMat[i] = CurRender.materials[i];
                }
                CurRender.materials = NewMat;
            }
        }
    }
    
    public void DoBouncerJump()
    {
        // Also resumes the moving state, which clears the stop flag and restores scripted spin.
        stopDragTimer();
        MonoSingleton<SoundManager>.Instance.PlayBouncerEffect();
        // At 45 degrees the direction is (0, 0.5, 0.5), about (0, 0.707, 0.707) after normalizing.
        // Scaled by 2000 × 1 × 3.92 = 7840, the force is about (0, 5544, 5544).
        Vector3 force = new Vector3(0, BouncerAngle / 90.0f, 1 - BouncerAngle / 90.0f);
        Vector3 jump = force.normalized * BouncerStrength * curBouncerVal * 3.92f;

        Vector3 velocity = ballRigid.velocity;
        // A falling ball has its vertical velocity flipped and scaled by elasticity before the
        // force is added, so y = -10 with elasticity 0.4 becomes 4.
        if (velocity.y < 0)
        {
            velocity.y *= -1 * BounCiness_Start;
            ballRigid.velocity = velocity;
        }

        ballRigid.AddForce(jump);

        PlayBouncerEffect();
    }

    public void DoRoadBoardJump()
    {
        Vector3 velocity = ballRigid.velocity;
        if (velocity.y < 0)
        {
            velocity.y *= -1 * BounCiness_Start;
            ballRigid.velocity = velocity;
        }

        stopDragTimer();

        Vector3 bounceForce = Vector3.up;

        // Maps speed 0 to 200 onto a multiplier of 1.1 to 5.5, clamped at both ends; speed 100
        // gives 3.3. The speed is taken after the vertical flip above.
        var mapped_spd = Mathf.Lerp(1.1f, 5.5f, Mathf.InverseLerp(0f, 200f, velocity.magnitude));
                
        // In test mode the ElasticClick setting replaces the 2.9 factor, so the normal path at
        // speed 100 pushes up by 750 × 3.3 × 2.9 = 7177.5.
        if (GameSettingManager.IsGameTestFlag)
        {
            bounceForce = bounceForce * JumpStrength[0] * mapped_spd * SingletonUnity<GameSettingManager>.Instance.ElasticClick;
        }
        else
        {
            bounceForce = bounceForce * JumpStrength[0] * mapped_spd * 2.9f;
        }
        
        ballRigid.AddForce(bounceForce);
    }

    #region Bouncer Variables 
    #region Properties
    /// <summary>
    /// Multiplier, angle in degrees from horizontal, and base strength used by DoBouncerJump.
    /// </summary>
    private float curBouncerVal = 1;
    private float BouncerAngle = 45f;
    private float BouncerStrength = 2000f;
    #endregion
    #endregion

}
