/*
 * Drives the player craft as a state machine: it waits in standby, descends into view and flies
 * under pointer control with its weapons on, then leaves the screen with a timed dash. Events from
 * the message dispatcher (game start, boss death or exit, escort death) move it between states
 * through the transitions the base class registers in Start. The Flying and Leaving states call
 * back into UpdatePosition each frame to steer. UpdatePosition projects the pointer onto the
 * player's z plane and clamps it inside the camera frustum, moving the side limits when the camera
 * moves. Stats come either from a PlayerStats asset or from saved upgrade levels, and both
 * initializers may add or destroy the magnet and missile launcher, so code that touches the
 * launcher checks it for null first.
 */
using UnityEngine;
using Automata;
using Messaging;
using Utility;
using Time = UnityEngine.Time;
using Common.Audio;
using CooldownSystem;
using EasyMobile;

/// <summary>
/// Main player component,
/// Controls player movement and holds important components..
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class Player : StateMachine 
{
    /// <summary>
    /// Initial state with no behaviour of its own; the player stays put until BeginGame moves it to
    /// Flying.
    /// </summary>
    class StandBy : State
    {
        Player owner_;

        public StandBy(StateMachine owner)
            : base(owner)
        {
            owner_ = (Player)owner;
        }

        public override void OnEnter(GameEvent.EventNames eventName)
        {
        }
    }

    class Flying : State    
    {
        Player owner_;
        float descentEndTime;
        float descentStartTime;
        float descentDuration = 1f;
        bool isDescending = true;

        public Flying(StateMachine owner)
            : base(owner) 
        {
            owner_ = (Player)owner;
        }

        /// <summary>
        /// Caches the first child with a MeshRenderer as the jet model and offsets it to z =
        /// -descentHeight in local space, so FixedUpdate can ease it back to 0 while the parent
        /// keeps its place.
        /// </summary>
        public override void OnEnter(GameEvent.EventNames eventName)
        {
            owner_.jetTransform = owner_.transform.GetComponentInChildren<MeshRenderer>().gameObject.transform;
            var position = owner_.jetTransform.localPosition;
            position.z = -owner_.descentHeight;
            owner_.jetTransform.localPosition = position;
            descentStartTime = Time.time;
            descentEndTime = descentStartTime + descentDuration;
            AudioManager.PlaySoundSingle("Descending");
        }

        public override void FixedUpdate()
        {
            owner_.UpdatePosition();
            var localPosition = owner_.jetTransform.localPosition;
            if (isDescending)
            {
                // With the defaults of 45 and 1 second, half a second in gives z = Lerp(-45, 0,
                // 0.5) = -22.5; Mathf.Lerp clamps t to 1, so a late frame lands exactly on 0
                // instead of overshooting.
                localPosition.z = Mathf.Lerp(-owner_.descentHeight, 0f, (Time.time - descentStartTime) / descentDuration);
                owner_.jetTransform.localPosition = localPosition;
                // This branch runs once because isDescending is then cleared, so music starts and
                // the weapons turn on only after the descent ends.
                if (Time.time >= descentEndTime)
                {
                    AudioManager.PlayLevelBackgroundMusic();
                    isDescending = false;
                    owner_.mainCannon.Activate();
                    if (null != owner_.missileLauncher)
                    {
                        owner_.missileLauncher.Activate();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exit state in three timed phases: free steering until dashStartTime, a straight dash until
    /// dashEndTime, then a repeated out-of-view signal.
    /// </summary>
    class Leaving : State
    {
        private Player _owner;
        private float dashStartTime;
        private float dashEndTime;
        private float dashSpeed = 30f;
        public Vector3 dashDirection = Vector3.up;

        public Leaving(StateMachine owner)
            : base(owner)
        {
            _owner = (Player)owner;
        }

        public float DashDelay
        {
            private get;
            set;
        }

        public float DashDuration
        {
            private get;
            set;
        }

        public override void OnEnter(GameEvent.EventNames eventName)
        {
            // OnPlayerLeaving is Player's static event; it is raised before the weapons shut down.
            if (OnPlayerLeaving != null)
            {
                OnPlayerLeaving();
            }
            // Example: entering at t = 10 with DashDelay 3 and DashDuration 3 steers until 13,
            // dashes from 13 to 16, and from 16 on sends the out-of-view event.
            dashStartTime = Time.time + DashDelay;
            dashEndTime = Time.time + DashDelay + DashDuration;
            _owner.mainCannon.Deactivate();
            if (null != _owner.missileLauncher)
            {
                _owner.missileLauncher.Deactivate();
            }
            
        }

        public override void Update()
        {
            if (Time.time >= dashStartTime && Time.time < dashEndTime)
            {
                //dash upward
                _owner.transform.Translate(dashDirection * dashSpeed * Time.deltaTime);
            }
            else if(Time.time < dashStartTime)
            {
                //allow control
                _owner.UpdatePosition();
            }
            else
            {
                // Sent to GameController directly, not through the dispatcher, and repeated on
                // every frame while this state stays active.
                GameController.Instance.PushEvent(GameEvent.EventNames.PlayerOutOfView);
            }
        }
    }

    public Transform muzzle;
    public float cameraDistance;
    public float speed = 1f;
    public float trackThreshold = .1f;
    public float touchOffset = .5f;
    public float rollSensitivity = 3.5f;
    public float rollAmplitude = 40f;
    public float rollThreshold = 1f;
    public static event GameEvent.Empty OnPlayerLeaving;
    private float trackSensitivity = 100;
	public float topMargin = 5f;
	public float bottomMargin = 5f;
    public float leftMargin = 1f;
    public float rightMargin = 1f;
    public float dashDelay = 3f;
    [SerializeField]
    private float dashDuration = 3f;
    private Vector3 screenPosition;
    [SerializeField]
    private GameObject fireParticles;
	private Camera camera;
	private MainCannon mainCannon;
	private MissileLauncher missileLauncher;
    private Magnet magnet;
    /// <summary>
    /// Overwritten by Initialize() with the spawned transform's z.
    /// </summary>
    private float playerHeight = -7.5f;
    [SerializeField]
    private Ability[] abilityPrefabs = new Ability[2];
    private Ability[] abilities = new Ability[2];
    /// <summary>
    /// Starting charges for the two abilities; UseAbility spends them and nothing here refills
    /// them.
    /// </summary>
    private int[] abilityCount = { 3, 3 };
    private bool isInputEnabled = true;
    /// <summary>
    /// Local z offset the jet model starts from when Flying is entered.
    /// </summary>
    private float descentHeight = 45f;

	protected override void Awake()
	{
        // base.Awake creates the transition list that SetTransitions fills in Start, so it must
        // run first.
        base.Awake();
		camera = Camera.main;
        cameraTransform = camera.transform;
		mainCannon = GetComponentInChildren<MainCannon>();
        missileLauncher = GetComponentInChildren<MissileLauncher>();
        magnet = GetComponent<Magnet>();
		trackThreshold = speed / trackSensitivity;
		_transform = transform;
        // Exactly two prefabs are expected; abilities holds the live copies, not the prefabs.
        for (int i = 0; i < 2; i++)
        {
            abilities[i] = Instantiate(abilityPrefabs[i]);
        }
        // CalculateFrustumPlanes returns left, right, bottom, top, near, far in that order, so
        // indices 0 and 1 are the side planes, taken at the camera's starting pose.
        Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(camera);
        leftPlane = frustumPlanes[0];
        rightPlane = frustumPlanes[1];
        // Reference pose for UpdateClampValues, which moves the stored planes by the camera's
        // later displacement.
        cameraStartPosition = cameraTransform.position;
        // Input turned off by AbilityUI comes back on when GameController raises this event;
        // OnDestroy removes the handler so the static event does not keep calling a destroyed
        // player.
        GameController.OnHalfUnpaused += EnableInput;
	}

    void OnDestroy()
    {
        GameController.OnHalfUnpaused -= EnableInput;
    }

    /// <summary>
    /// Must run after the player is placed; cameraDistance is the depth ScreenToWorldPoint needs so
    /// the pointer projects onto the player's z plane.
    /// </summary>
    public void Initialize()
    {
        playerHeight = transform.position.z;
        cameraDistance = Mathf.Abs(camera.transform.position.z - playerHeight);
    }

    /// <summary>
    /// Reads saved upgrade levels from PlayerPrefs and indexes the UpgradeStats tables with them; a
    /// missing key gives level 0 for cannon and health and -1 for magnet and missile.
    /// </summary>
    public void InitializeFromDisk(UpgradeStats upgradeStats)
    {
        var cannonLevel = PlayerPrefs.GetInt("Cannon", 0);
        float maxDelay;
        if (cannonLevel < 5)
        {
            // Below level 5 the maximum delay is the next level's interval; for example, level 2
            // uses intervals[3].
            maxDelay = upgradeStats.mainCannonIntervals[cannonLevel + 1];
        }
        else
        {
            // At level 5 there is no next entry, so the maximum delay becomes 2 × intervals[5] +
            // intervals[4]; with intervals 0.2 and 0.25 that is 0.65.
            maxDelay = 2f * upgradeStats.mainCannonIntervals[cannonLevel] + upgradeStats.mainCannonIntervals[cannonLevel - 1];
        }
        mainCannon.Initialize(upgradeStats.mainCannonDamages[cannonLevel], upgradeStats.mainCannonIntervals[cannonLevel], maxDelay);
        var healthLevel = PlayerPrefs.GetInt("Health", 0);
        var playerDamageable = PlayerDamageable.Instance;
        playerDamageable.SetMaxHP(upgradeStats.healthUpgrades[healthLevel]);

        var magnetLevel = PlayerPrefs.GetInt("Magnet", -1);
        // A level of -1 means the magnet is absent, and any existing component is destroyed.
        if (magnetLevel >= 0)
        {
            if (!magnet)
            {
                magnet = gameObject.AddComponent<Magnet>();
            }
            magnet.Initialize(upgradeStats.magnetRanges[magnetLevel], upgradeStats.magnetPowers[magnetLevel]);
        }
        else if(magnet)
        {
            Destroy(magnet);
        }

        var missileLevel = PlayerPrefs.GetInt("Missile", -1);
        if (missileLevel >= 0)
        {
            if (!missileLauncher)
            {
                missileLauncher = gameObject.AddComponent<MissileLauncher>();
            }
            missileLauncher.Initialize(upgradeStats.missileDamages[missileLevel], upgradeStats.missileIntervals[missileLevel]);
        }
        else if(missileLauncher)
        {
            Destroy(missileLauncher);
        }
    }

    /// <summary>
    /// Alternative to InitializeFromDisk; PlayerSpawner calls this one when a PlayerStats asset is
    /// assigned.
    /// </summary>
    public void Initialize(PlayerStats playerStats)
    {
        mainCannon.Initialize(playerStats.damage, playerStats.shootInterval, playerStats.maxShootInterval);
        if(playerStats.missileLauncherStats)
        {
            if(!missileLauncher)
            {
                missileLauncher = gameObject.AddComponent<MissileLauncher>();
            }
            missileLauncher.Initialize(playerStats.missileLauncherStats);
        }
        else
        {
            // Removal searches children, while the magnet branch below only checks this
            // GameObject.
            MissileLauncher launcher = gameObject.GetComponentInChildren<MissileLauncher>();
            if(launcher)
            {
                Destroy(launcher);
            }
        }
        if(playerStats.magnetStats)
        {
            if(!magnet)
            {
                magnet = gameObject.AddComponent<Magnet>();
            }
            magnet.Initialize(playerStats.magnetStats);
        }
        else
        {
            var m = gameObject.GetComponent<Magnet>();
            if(m)
            {
                Destroy(m);
            }
        }
        // The flag only ever adds a DoubleJeopardy component; nothing here removes one.
        if(playerStats.isKindaInvincible)
        {
            gameObject.AddComponent<DoubleJeopardy>();
        }

        var  damageable = PlayerDamageable.Instance;
        damageable.Initialize(playerStats);
    }



    //Movement and camera clamping stuff
    //Some from http://forum.unity3d.com/threads/how-to-calculate-visible-range-of-the-camera.2102/
    [SerializeField]
	private Transform jetTransform;
	private Transform _transform;
	float cameraBottomPos;
    float cameraTopPos;
    float cameraLeftPos;
    float cameraRightPos;
    private StandBy standBy;
    private Flying flying;
    private Leaving leaving;
    private Leaving leavingSide;
    private Plane leftPlane;
    private Plane rightPlane;
    private Transform cameraTransform;
    private Vector3 cameraStartPosition;

    void UpdatePosition()
	{
        // Returns without moving or rolling when the pointer is over UI or input is off.
        if (InputUtilities.IsPointerOverUIObject() || !isInputEnabled)
            return;


        // Input.mousePosition follows the pointer; z is set to the camera-to-player depth so the
        // world point lands on the player's plane.
        screenPosition = Input.mousePosition;
        screenPosition.z = cameraDistance;
        Vector3 position = camera.ScreenToWorldPoint(screenPosition);
        position.z = playerHeight;
        // The target sits touchOffset above the pointer.
        position.y += touchOffset;

        // The first call only supplies the top and bottom limits; the side planes slant, so left
        // and right are recomputed at the clamped y.
        UpdateClampValues(position.y);
        position.y = Mathf.Clamp(position.y, cameraBottomPos, cameraTopPos);
        //camera's left & right depends on camera's top & bottom
        UpdateClampValues(position.y);
        
        position.x = Mathf.Clamp(position.x, cameraLeftPos, cameraRightPos);

        //move the player to target position
        //use deltatime and touch-target distance to prevent too fast/slow movement
		Vector3 translate = position - _transform.position;
        translate.z = 0;
		Vector3 displacement = speed * Time.deltaTime * translate.normalized;
        // Moves at most speed × deltaTime per frame: with speed 1, deltaTime 0.02 and a target 3
        // units away the step is 0.02; once the target is closer than one step it snaps onto it.
        if (translate.sqrMagnitude >= displacement.sqrMagnitude)
        {
            _transform.Translate(displacement);
        }
        else
        {
            _transform.position = position;
        }

        float newRoll = 0;
		// Roll applies only when the horizontal gap is beyond rollThreshold on either side;
		// otherwise roll returns to 0.
		if((translate.x > 0 && translate.x > rollThreshold) || (translate.x < 0 && translate.x < -rollThreshold))
        {
            // Maps the gap from [-rollSensitivity, rollSensitivity] onto [rollAmplitude,
            // -rollAmplitude]; with defaults and a gap of 2, InverseLerp gives 5.5/7 ≈ 0.786 and
            // the roll is 40 - 80 × 0.786 ≈ -22.9 degrees.
            newRoll = Mathf.Lerp(rollAmplitude, -rollAmplitude, Mathf.InverseLerp(-rollSensitivity, rollSensitivity, translate.x));
        }
        // Only the y Euler angle is replaced; x and z keep their current values.
        jetTransform.localRotation = Quaternion.Euler(new Vector3(jetTransform.localEulerAngles.x, newRoll, jetTransform.localEulerAngles.z));
    }

    /// <summary>
    /// Updates camera limit values for given world Y position
    /// </summary>
    /// <param name="worldY">World Y position</param>
    void UpdateClampValues(float worldY)
    {
        // Top and bottom come from CameraUtilities and do not depend on worldY.
        cameraBottomPos = CameraUtilities.Bottom + bottomMargin;
        cameraTopPos = CameraUtilities.Top - topMargin;
        
        // Moving a plane n·p + d = 0 by offset c gives n·p + (d - n·c) = 0, which is how the
        // start-time side planes follow the camera.
        Vector3 change = cameraTransform.position - cameraStartPosition;
        float rightValue = rightPlane.distance - Vector3.Dot(rightPlane.normal, change);
        cameraRightPos = GetXOfBoundary(rightPlane.normal, rightValue, worldY) - rightMargin;

        float leftValue = leftPlane.distance - Vector3.Dot(leftPlane.normal, change);
        cameraLeftPos = GetXOfBoundary(leftPlane.normal, leftValue, worldY) + leftMargin;
    }

    /// <summary>
    /// Helper method for finding the x boundary value of the player on a vertical plane
    /// that intersects the boundary
    /// </summary>
    /// <param name="normal">Normal vector of the boundary plane</param>
    /// <param name="distance">Distance of the boundary plane from (0,0,0)</param>
    /// <param name="y0">Y value of the horizontal plane the player can move on</param>
    /// <returns></returns>
    float GetXOfBoundary(Vector3 normal, float distance, float y0)
    {
        // Solves normal.x·x + normal.y·y0 + distance = 0 for x, the Unity plane equation at a
        // point with z = 0; for example, normal (-0.8, 0.6, 0), distance 4 and y0 = 2 give x = 5.2
        // / 0.8 = 6.5.
        var u = normal.y * y0 + distance;
        return u / -normal.x;
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        // Leaving the trigger tagged TopCollider broadcasts LevelComplete through the dispatcher
        // to all subscribers.
        if(collider.tag == "TopCollider")
        {
            DispatchEvent(GameEvent.EventNames.LevelComplete);
        }
    }

    public override void Update()
    {
        // base.Update forwards to the active state before ability keys are checked.
        base.Update();
        CheckAbilityInput();
        CheckGodModeInput();
    }

    public void EnableInput()
    {
        isInputEnabled = true;
    }

    public void DisableInput()
    {
        isInputEnabled = false;
    }

    void CheckAbilityInput()
    {
        
        // Each ability's own KeyCode triggers it from the keyboard.
        for (int i = 0; i < abilities.Length; i++)
        {
            if (Input.GetKeyDown(abilities[i].KeyCode))
            {
                UseAbility(i);
            }
        }
    }
    
    void CheckGodModeInput()
    {
    }
    

    public void DeactivateWeapons()
    {
        mainCannon.Deactivate();
        if (null != missileLauncher)
        {
            missileLauncher.Deactivate();
        }
    }

    public void PlayFireParticles()
    {
        fireParticles.SetActive(true);
    }

    public int GetAbilityCount(int index) { return abilityCount[index]; }

    public Ability GetAbility(int index) { return abilities[index]; }

    /// <summary>
    /// Runs in StateMachine.Start, so a dashDelay set after instantiation (as PlayerSpawner does)
    /// still reaches the main Leaving state.
    /// </summary>
    protected override void SetStates()
    {
        standBy = new StandBy(this);
        flying = new Flying(this);
        leaving = new Leaving(this);
        leaving.DashDelay = dashDelay;
        leaving.DashDuration = dashDuration;
        leavingSide = new Leaving(this);
        // A second Leaving instance that dashes up and to the left after only 0.3 seconds.
        leavingSide.dashDirection = (Vector3.up + Vector3.left).normalized;
        leavingSide.DashDelay = .3f;
        leavingSide.DashDuration = dashDuration;
    }

    protected override void SetInitialState()
    {
        InitialState = standBy;
    }

    /// <summary>
    /// Only the first matching transition from the active state fires, so the two Flying-to-leaving
    /// events go to the same state.
    /// </summary>
    protected override void SetTransitions()
    {
        AddTransition(standBy, flying, GameEvent.EventNames.BeginGame);
        AddTransition(flying, leaving, GameEvent.EventNames.BossDied);
        AddTransition(flying, leaving, GameEvent.EventNames.BossOutOfView);
        AddTransition(flying, leavingSide, GameEvent.EventNames.EscortDied);
    }

    /// <summary>
    /// Without these subscriptions the dispatcher never delivers these events and the transitions
    /// above never fire.
    /// </summary>
    protected override void SetSubscriptions()
    {
        SubscribeToEvent(GameEvent.EventNames.BeginGame);
        SubscribeToEvent(GameEvent.EventNames.BossDied);
        SubscribeToEvent(GameEvent.EventNames.BossOutOfView);
        SubscribeToEvent(GameEvent.EventNames.EscortDied);
    }



    /// <summary>
    /// A charge is spent only when the count is positive and the ability accepts the request.
    /// </summary>
    public void UseAbility(int id)
    {
        if (abilityCount[id] > 0)
        {
            if(abilities[id].RequestUse())
            {
                abilityCount[id]--; 
            }
        }
    }
}
