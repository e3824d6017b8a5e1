/*
 * A singleton camera that drives its behaviour through the inherited state machine. The overrides
 * create seven states, start in Init and map game events to state changes. The states that move
 * the camera call UpdatePosition and UpdateColliders on each fixed step. Together these scroll the
 * camera upward at speed, set its x from the player's x, and carry the tagged boundary colliders
 * along with the screen. CatchUp raises speed and restores it on leave. LevelComplete lowers speed
 * to zero over stopLag seconds and then clears isMoving.
 */
using Automata;

using Utility;
using Time = UnityEngine.Time;
using UnityEngine;

public class ShmupCamera : StateMachine
{
    public float speed = 1.0f;
    /// <summary>
    /// Divides the player's x before the sine in Drift, so larger values need more player movement
    /// per unit of drift; player x 100 with 200 gives sin(0.5) ≈ 0.479.
    /// </summary>
    public float driftSensitivity = 200.0f; //drift sensitivitiy based on player position
    /// <summary>
    /// Multiplies the sine in Drift, so the camera's x stays within plus or minus this value; with
    /// the example above it is about 0.96.
    /// </summary>
    public float driftAmplitude = 2.0f; //drift bounds from center of camera 
    public bool isMoving;
    public float levelWidth = 50.0f; //for setting boundary colliders on screens
    /// <summary>
    /// Read by CatchUp on entry; with speed 1 and factor 1.4 the camera scrolls at 1.4 until it
    /// leaves that state.
    /// </summary>
    public float catchUpFactor = 1.4f; //multiple of default speed for when events catch up
    public bool doesWrap;

    /// <summary>
    /// Seconds over which LevelComplete lowers speed to zero before it clears isMoving.
    /// </summary>
    [SerializeField] float stopLag = 3.0f; //how long it takes the camera to stop
    /// <summary>
    /// Below this absolute x, Center stops moving the camera.
    /// </summary>
    float centerThreshold = 0.01f; //threshold within which the camera is considered centered

    /// <summary>
    /// Set by the first ShmupCamera to run Awake; later instances still run but are not reachable
    /// through Instance.
    /// </summary>
    private static ShmupCamera instance = null;
    public static ShmupCamera Instance { get { return instance; } }

    Transform levelBeginMarker;

    GameObject topCollider; //collider for scene
    GameObject bottomCollider; //collider for leaving
    GameObject garbageCollector; //garbage collector collider. free memory on gameobjects that leave this collider

    Vector3 topColliderPos; //position of top scene collider
    Vector3 bottomColliderPos; //position of bottom scene collider
    Vector3 garbageCollectorPos;//position of garbage collecto

    Transform _transform;
    float _fov; //camera field of view
    Camera _camera;

    float scrWidth, scrHeight, aspectRatio;
   

    Player player;

    //state machine
    Init init;
    Moving moving;
    Stationary stationary;
    CatchUp catchUp;
    Stop stop;
    FollowBoss followBoss;
    LevelComplete levelComplete;
    //state machine


    protected override void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }

        base.Awake();

        Initialize();
    }

    void Initialize()
    {
        // orthographicSize is half the view height in world units, so scrWidth is half the view
        // width; a size of 5 on a 1920x1080 screen gives about 8.89.
        aspectRatio = (float)Screen.width / Screen.height;
        scrHeight = Camera.main.orthographicSize;
        scrWidth = scrHeight * aspectRatio;

        _transform = transform;

        _camera = GetComponent<Camera>();
        _fov = _camera.fieldOfView;

        // Objects with these three tags must exist when Awake runs, and each must carry a
        // BoxCollider2D, or the size assignments below throw.
        topCollider = GameObject.FindGameObjectWithTag("TopCollider");
        bottomCollider = GameObject.FindGameObjectWithTag("BottomCollider");
        garbageCollector = GameObject.FindGameObjectWithTag("GarbageCollector");

        // Each boundary collider spans levelWidth across and is one unit tall; UpdateColliders
        // only moves them vertically.
        var colliderSize = new Vector2(levelWidth, 1);

        topCollider.GetComponent<BoxCollider2D>().size = colliderSize;
        bottomCollider.GetComponent<BoxCollider2D>().size = colliderSize;
        garbageCollector.GetComponent<BoxCollider2D>().size = colliderSize;
    }

    public void InitPlayer()
    {
        var go = GameObject.FindGameObjectWithTag("Player");

        // If no Player-tagged object exists, player stays null and Drift falls back to Center.
        if (null != go)
        {
            player = go.GetComponent<Player>();
        }
        else
        {
            Debug.LogError("PLAYER NOT FOUND");
        }
    }

    void Move()
    {
        // isMoving gates only the upward scroll; Drift still adjusts x when this is false.
        if (isMoving)
        {
            // Uses fixedDeltaTime because the states call this from FixedUpdate; speed 1 with a
            // 0.02 step moves 0.02 units up per step.
            _transform.Translate(speed * Time.fixedDeltaTime * Vector3.up);
        }
    }

    void Drift()
    {
        var targetPosition = _transform.position;

        if (null != player)
        {
            // Sets x straight to the sine value with no smoothing; y and z come unchanged from the
            // current position.
            targetPosition.x = Mathf.Sin(player.transform.position.x / driftSensitivity) * driftAmplitude;
            _transform.position = targetPosition;
        }
        else
        {
            Center();
        }
    }

    void UpdatePosition()
    {
        Move();
        Drift();
    }

    void Center()
    {
        // Moves toward x = 0 by a step proportional to the offset; at x = 2, speed 1 and a 0.02
        // step it moves 0.04 left, and a negative x moves it right.
        if (Mathf.Abs(_transform.position.x) >= centerThreshold)
        {
            transform.Translate(speed * Time.fixedDeltaTime * _transform.position.x * Vector3.left);
        }
        else
        {
            
        }
    }

    void UpdateColliders()
    {
        // Both positions have x and z of zero; only y follows the screen edges reported by
        // CameraUtilities.
        topColliderPos = Vector3.up * CameraUtilities.Top;
        bottomColliderPos = Vector3.up * CameraUtilities.Bottom;

        // Puts the garbage collector below the bottom edge by half the screen span; Top 10 and
        // Bottom 0 give -5.
        garbageCollectorPos = bottomColliderPos - (topColliderPos - bottomColliderPos) * 0.5f;

        topCollider.transform.position = topColliderPos;
        bottomCollider.transform.position = bottomColliderPos;
        garbageCollector.transform.position = garbageCollectorPos;
    }

    //----  begin state machine ----
    protected override void SetStates()
    {
        init = new Init(this, "Camera Init");
        moving = new Moving(this, "Camera Moving");
        stationary = new Stationary(this, "Camera Stationary");
        catchUp = new CatchUp(this, "CameraCatchUp");
        stop = new Stop(this, "Stop");
        followBoss = new FollowBoss(this, "FollowBoss");
        levelComplete = new LevelComplete(this, "LevelComplete");
    }

    protected override void SetInitialState()
    {
        // The camera waits in Init until BeginGame arrives.
        InitialState = init;
    }

    /// <summary>
    /// LevelComplete has no outgoing transitions, so it is final; every other state except Init
    /// reaches it on PlayerDied or EscortDied.
    /// </summary>
    protected override void SetTransitions()
    {
        //Begin Game
        AddTransition(init, moving, GameEvent.EventNames.BeginGame);
        // Stationary-boss path: Stop on BossInView, then LevelComplete on BossDied.
        AddTransition(stationary, stop, GameEvent.EventNames.BossInView);
        AddTransition(stop, levelComplete, GameEvent.EventNames.BossDied);

        // Mobile-boss path: speed up on MobileBoss, follow once the boss is in view, and finish
        // once it leaves view.
        AddTransition(moving, catchUp, GameEvent.EventNames.MobileBoss);
        AddTransition(catchUp, followBoss, GameEvent.EventNames.BossInView);
        AddTransition(followBoss, levelComplete, GameEvent.EventNames.BossOutOfView);
        AddTransition(moving, levelComplete, GameEvent.EventNames.BossOutOfView);

        AddTransition(moving, levelComplete, GameEvent.EventNames.PlayerDied);
        AddTransition(stationary, levelComplete, GameEvent.EventNames.PlayerDied);
        AddTransition(stop, levelComplete, GameEvent.EventNames.PlayerDied);
        AddTransition(catchUp, levelComplete, GameEvent.EventNames.PlayerDied);
        AddTransition(followBoss, levelComplete, GameEvent.EventNames.PlayerDied);

        AddTransition(moving, levelComplete, GameEvent.EventNames.EscortDied);
        AddTransition(stationary, levelComplete, GameEvent.EventNames.EscortDied);
        AddTransition(stop, levelComplete, GameEvent.EventNames.EscortDied);
        AddTransition(catchUp, levelComplete, GameEvent.EventNames.EscortDied);
        AddTransition(followBoss, levelComplete, GameEvent.EventNames.EscortDied);
    }

    protected override void SetSubscriptions()
    {
        // Only the events subscribed here are delivered to the machine to drive the transitions
        // above.
        SubscribeToEvent(GameEvent.EventNames.BeginGame);

        SubscribeToEvent(GameEvent.EventNames.MobileBoss);
        SubscribeToEvent(GameEvent.EventNames.BossInView);
        SubscribeToEvent(GameEvent.EventNames.BossOutOfView);

        SubscribeToEvent(GameEvent.EventNames.PlayerDied);

        SubscribeToEvent(GameEvent.EventNames.EscortDied);
    }

    /// <summary>
    /// The cast lets nested states reach the camera's private members; it throws if a state is
    /// built with any other kind of StateMachine.
    /// </summary>
    class CameraState : State
    {
        protected ShmupCamera _owner;

        public CameraState(StateMachine owner, string name) : base(owner, name)
        {
            _owner = (ShmupCamera)owner;
        }
    }


    /// <summary>
    /// Init has no behaviour, so the camera and its colliders stay still until BeginGame.
    /// </summary>
    class Init : CameraState
    {
        public Init(StateMachine owner, string name) : base(owner, name)
        {

        }
    }

    class Moving : CameraState
    {
        public Moving(StateMachine owner, string name) : base(owner, name)
        {

        }

        public override void OnEnter(GameEvent.EventNames eventName)
        {
            // Moving sets isMoving on entry so that Move scrolls.
            _owner.isMoving = true;
        }

        public override void FixedUpdate()
        {
            _owner.UpdatePosition();
            _owner.UpdateColliders();
        }
    }

    class Stationary : CameraState
    {
        public Stationary(StateMachine owner, string name) : base(owner, name)
        {

        }

        public override void FixedUpdate()
        {
           
            // Stationary never sets isMoving itself, so it keeps scrolling only if an earlier
            // state left the flag on.
            if (_owner.isMoving)
            {
                _owner.UpdatePosition();
                _owner.UpdateColliders();
            }
        }
    }

    class CatchUp : CameraState
    {
        /// <summary>
        /// Captured when SetStates builds the state, so OnLeave restores the speed the camera had
        /// then, not the speed at entry.
        /// </summary>
        float defaultSpeed;
        public CatchUp(StateMachine owner, string name) : base(owner, name)
        {
            defaultSpeed = _owner.speed;
        }

        public override void OnEnter(GameEvent.EventNames eventName)
        {
            _owner.speed = _owner.catchUpFactor * defaultSpeed;
        }

        public override void FixedUpdate()
        {
            _owner.UpdatePosition();
            _owner.UpdateColliders();
        }

        public override void OnLeave(GameEvent.EventNames eventName)
        {
            // Restores the captured speed whichever transition leaves CatchUp.
            _owner.speed = defaultSpeed;
        }
    }

    /// <summary>
    /// Stop has no FixedUpdate, so the camera and its colliders hold still.
    /// </summary>
    class Stop : CameraState
    {
        public Stop(StateMachine owner, string name) : base(owner, name)
        {

        }
    }

    class FollowBoss : CameraState
    {
        public FollowBoss(StateMachine owner, string name) : base(owner, name)
        {

        }

        public override void FixedUpdate()
        {
            _owner.UpdatePosition();
            _owner.UpdateColliders();
        }
    }

    class LevelComplete : CameraState
    {
        float startTime, stopTime, originalSpeed;

        public LevelComplete(StateMachine owner, string name) : base(owner, name)
        {

        }

        public override void OnEnter(GameEvent.EventNames eventName)
        {
            startTime = Time.time;
            stopTime = Time.time + _owner.stopLag;

            // The ramp starts from the speed the camera has on entry.
            originalSpeed = _owner.speed;
        }

        public override void FixedUpdate()
        {
            base.Update();

            if (Time.time < stopTime)
            {
                // Linear ramp: originalSpeed 1 and stopLag 3 give speed 0.5 at 1.5 seconds.
                _owner.speed = Mathf.Lerp(originalSpeed, 0, ((Time.time - startTime) / _owner.stopLag));
            }
            else
            {
                // After stopLag, UpdatePosition is no longer called, so both scrolling and drift
                // stop; this state never updates the colliders.
                _owner.isMoving = false;
            }


            if (_owner.isMoving)
            {
                _owner.UpdatePosition();
            }

        }
    }

    //----  end state machine  ----
}
