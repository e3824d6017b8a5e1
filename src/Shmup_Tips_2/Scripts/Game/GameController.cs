/*
 * Runs the level flow as a state machine. The first press leaves standby and begins the level;
 * releasing the pointer half-pauses by slowing time, and pressing again ramps time back up. Player
 * or escort death, the start of a boss fight and the end of the level each move the machine to
 * another state. The states drive Time.timeScale from FixedUpdate and raise static events, such as
 * OnGameOver and OnLevelComplete, that the UI and objective scripts subscribe to. Start builds the
 * player, camera, pools, stars and in-game UI in a fixed order.
 */
using UnityEngine;
using Automata;

public class GameController : StateMachine {
	public Material lootMaterial;
	
	/// <summary>
	/// The new modifier hides a base member of the same name. Only the first GameController to run
	/// Awake is stored here.
	/// </summary>
	private new static GameController instance = null;

	/// <summary>
	/// If this is read before Awake has set the instance, it logs an error but still returns null.
	/// </summary>
	public static GameController Instance {
		get {
			if (null == instance) {
				Debug.LogError ("GameController instance null. Check instantiation order.");
			}
			return instance;
		}
	}

	public static event GameEvent.Empty OnHalfPaused;
	public static event GameEvent.Empty OnHalfUnpaused;
	public static event GameEvent.Empty OnLevelBegin;
	public static event GameEvent.Empty OnGameOver;
	public static event GameEvent.Empty OnLevelComplete;
	public static event GameEvent.Empty OnPlayerInstantiated;

	public float DefaultFixedDeltaTime {
		get {
			return defaultFixedDeltaTime;
		}
	}

	/// <summary>
	/// Captured in Awake, before any state scales it, so every slowdown and speed-up can rescale
	/// from the unmodified physics step.
	/// </summary>
	private float defaultFixedDeltaTime;
	public float minTimeScale = 0.5f;
	public float maxTimeScale = 4.0f;
	public float timeScaleStep = 0.5f;

	/// <summary>
	/// These defaults are overwritten in Initialize from the spawned player's z, keeping ground
	/// enemies airToGround above the player: a player at -17.5 gives -15.
	/// </summary>
	private float playerHeight = -17.5f;
	private float groundEnemyHeight = -15.0f;
	private float airToGround = 2.5f;


	/// <summary>
	/// The instance and the unscaled physics step are stored before base.Awake, so both are in
	/// place before any Start reads them.
	/// </summary>
	protected override void Awake() {
		if (null == instance) {
			instance = this;
		}
		defaultFixedDeltaTime = Time.fixedDeltaTime;
		base.Awake ();
	}

	protected override void Start() {
		base.Start ();
		Initialize ();
	}


	/// <summary>
	/// The order matters. The spawner returns both the player and the statOrUpgrade flag that
	/// PoolManager needs. OnPlayerInstantiated fires after player.Initialize but before the camera
	/// receives the player. The UI object must be named exactly InGameUI for GameObject.Find to
	/// locate it.
	/// </summary>
	private void Initialize() {
		bool statOrUpgrade;
		GameObject playerGO = PlayerSpawner.Instance.Initialize (out statOrUpgrade);
		Player player = playerGO.GetComponentInChildren<Player> ();
		player.Initialize ();

		// Sending player instantiated Event
		if (null != OnPlayerInstantiated) {
			OnPlayerInstantiated ();
		}

		ShmupCamera.Instance.InitPlayer ();
		PoolManager.Instance.Initialize (statOrUpgrade);

		StarManager.Instance.Initialize();


		GameObject InGameUIGO = GameObject.Find ("InGameUI");
		InGameUI inGameUI = InGameUIGO.GetComponentInChildren<InGameUI> ();
		inGameUI.Initialize ();
		playerHeight = player.transform.position.z;
		groundEnemyHeight = playerHeight + airToGround;
		Utility.CameraUtilities.Initialize ();
	}


	private void EvaluateObjectives() {
	}
		


	#region state
	/// <summary>
	/// Two separate HalfPaused instances let a Press from each paused state return to the state it
	/// was paused from, either playing or boss fight.
	/// </summary>
	protected override void SetStates() {
		standBy = new StandBy(this, "StandBy");
		playing = new Playing(this, "Playing");
		cutScene = new CutScene (this, "CutScene");

		gameOver = new GameOver(this, "Died");
		levelComplete = new LevelComplete(this, "LevelComplete");

		bossFight = new BossFight (this, "BossFight");

		playingPaused = new HalfPaused (this, "PlayingPaused");
		bossFightPaused = new HalfPaused (this, "BossFightPaused");
	}

	protected override void SetInitialState() {
		InitialState = standBy;
	}

	/// <summary>
	/// Only the pairs listed here change state. For example, Release in playing goes to
	/// playingPaused, and Press returns to playing, whose entry starts the unpause ramp. No listed
	/// transition leaves gameOver or levelComplete.
	/// </summary>
	protected override void SetTransitions() {
		AddTransition(standBy, playing, GameEvent.EventNames.Press);

		AddTransition (playing, gameOver, GameEvent.EventNames.PlayerDied);
		AddTransition (bossFight, gameOver, GameEvent.EventNames.PlayerDied);

		AddTransition (playing, gameOver, GameEvent.EventNames.EscortDied);
		AddTransition (bossFight, gameOver, GameEvent.EventNames.EscortDied);

		AddTransition (playing, bossFight, GameEvent.EventNames.BossFight);
		AddTransition (bossFight, levelComplete, GameEvent.EventNames.LevelComplete);

		AddTransition(playing, levelComplete, GameEvent.EventNames.LevelComplete);

		AddTransition (playing, playingPaused, GameEvent.EventNames.Release);
		AddTransition (playingPaused, playing, GameEvent.EventNames.Press);

		AddTransition(bossFight, bossFightPaused, GameEvent.EventNames.Release);
		AddTransition(bossFightPaused, bossFight, GameEvent.EventNames.Press);

		AddTransition (bossFight, levelComplete, GameEvent.EventNames.PlayerOutOfView);
		AddTransition (playing, levelComplete, GameEvent.EventNames.PlayerOutOfView);

		AddTransition(playingPaused, gameOver, GameEvent.EventNames.PlayerDied);
		AddTransition (bossFightPaused, gameOver, GameEvent.EventNames.PlayerDied);

		AddTransition(playingPaused, gameOver, GameEvent.EventNames.EscortDied);
		AddTransition (bossFightPaused, gameOver, GameEvent.EventNames.EscortDied);

		AddTransition (playing, cutScene, GameEvent.EventNames.CutSceneBegin);
		AddTransition (playingPaused, cutScene, GameEvent.EventNames.CutSceneBegin);
		AddTransition (bossFightPaused, cutScene, GameEvent.EventNames.CutSceneBegin);
	}

	protected override void SetSubscriptions() {
		SubscribeToEvent(GameEvent.EventNames.Press);
		SubscribeToEvent(GameEvent.EventNames.Release);
		SubscribeToEvent(GameEvent.EventNames.BossFight);
		SubscribeToEvent(GameEvent.EventNames.PlayerDied);
		SubscribeToEvent(GameEvent.EventNames.EscortDied);
		SubscribeToEvent(GameEvent.EventNames.LevelComplete);
	}

	public override void Update() {
		base.Update ();
		CheckUserInput ();
	}

	public class StandBy : State {
		public StandBy(StateMachine owner, string name) : base(owner, name){}

		/// <summary>
		/// Leaving standby, which the table allows only on Press, starts the level.
		/// </summary>
		public override void OnLeave(GameEvent.EventNames eventName) {
			((GameController)stateMachine).StartGame ();
		}
	}

	#region Inner_State_Machines

	/// <summary>
	/// Base for the states that restore normal speed: entering one sets isUnpausing, and
	/// FixedUpdate then multiplies timeScale by unpauseTimeRatio on each step.
	/// </summary>
	public class UnpauseableState : State {
		private GameController owner_;

		private float startUnpauseTime;

		public UnpauseableState(StateMachine owner, string name) : base(owner, name) {
			owner_ = (GameController)owner;
		}

		public override void OnEnter (GameEvent.EventNames eventName) {
			owner_.isUnpausing = true;
		}

		/// <summary>
		/// fixedDeltaTime is scaled with timeScale, so fixed steps keep the same real-time rate and
		/// the ramp takes a fixed number of steps. From the paused 0.08 at a ratio of 1.2, it takes
		/// about 14 steps to pass 1. At that point time is clamped to exactly 1, the physics step
		/// is reset, the overlay alpha goes to 0 and OnHalfUnpaused is raised once. If the state is
		/// entered at normal speed, the first step reaches 1.2, is clamped back to 1 and still
		/// raises the event.
		/// </summary>
		public override void FixedUpdate() {
			if(owner_.isUnpausing) {
				Time.timeScale *= owner_.unpauseTimeRatio;
				Time.fixedDeltaTime = owner_.DefaultFixedDeltaTime * Time.timeScale;
				InGameUI.Instance.SetBackGroundAlpha(1.0f-Time.timeScale);
				if(Time.timeScale >= 1.0f) {
					Time.timeScale = 1.0f;
					Time.fixedDeltaTime = owner_.defaultFixedDeltaTime;
					owner_.isUnpausing = false;
					InGameUI.Instance.SetBackGroundAlpha(1.0f-Time.timeScale);
					if(null != GameController.OnHalfUnpaused) {
						GameController.OnHalfUnpaused();
					}
				}
			}
		}
	}

	public class CutScene : UnpauseableState {
		public CutScene(StateMachine owner, string name) : base(owner, name) {

		}
	}

	public class Playing : UnpauseableState {
		public Playing(StateMachine owner, string name) : base(owner, name) {

		}
	}
		

	/// <summary>
	/// Entered on Release, this state raises OnHalfPaused at once. Its FixedUpdate then divides
	/// timeScale by unpauseTimeRatio on each step until the scale reaches pauseTimeScale.
	/// </summary>
	public class HalfPaused : State {
		private GameController owner_;

		public HalfPaused(StateMachine owner, string name) : base(owner, name) {
			owner_ = (GameController)owner;
		}

		public override void OnEnter(GameEvent.EventNames eventName) {
			owner_.isPausing = true;
			if(null != GameController.OnHalfPaused) {
				GameController.OnHalfPaused();
			}
		}

		/// <summary>
		/// From 1.0 at a ratio of 1.2, the scale drops below 0.08 after about 14 steps and is
		/// clamped there. The overlay alpha tracks 1 minus timeScale, so it ends near 0.92.
		/// </summary>
		public override void FixedUpdate() {
			if(owner_.isPausing) {
				Time.timeScale /= owner_.unpauseTimeRatio;
				Time.fixedDeltaTime = owner_.DefaultFixedDeltaTime * Time.timeScale;
				if(Time.timeScale <= owner_.pauseTimeScale) {
					Time.timeScale = owner_.pauseTimeScale;
					Time.fixedDeltaTime = owner_.DefaultFixedDeltaTime * Time.timeScale;
					owner_.isPausing = false;
				}
				InGameUI.Instance.SetBackGroundAlpha(1.0f-Time.timeScale);
			}
		}
	}

	/// <summary>
	/// The base entry runs first, so time ramps back to normal speed before OnGameOver reaches the
	/// status rows.
	/// </summary>
	public class GameOver : UnpauseableState {
		public GameOver (StateMachine owner, string name) : base (owner, name) {

		}

		public override void OnEnter(GameEvent.EventNames eventName) {
			base.OnEnter (eventName);
			if(null != GameController.OnGameOver) {
				GameController.OnGameOver();
			}
		}
	}

	/// <summary>
	/// This is a plain State, so it leaves the time ramp alone; it only raises OnLevelComplete for
	/// the objective status rows.
	/// </summary>
	public class LevelComplete : State {
		GameController _owner;

		public LevelComplete (StateMachine owner, string name) : base (owner, name) {
			_owner = (GameController)owner;
		}

		public override void OnEnter(GameEvent.EventNames eventName) {
			if(null != GameController.OnLevelComplete) {
				GameController.OnLevelComplete();
			}
			_owner.EvaluateObjectives ();
		}
	}

	public class BossFight : UnpauseableState {
		EnemyBoss.BossType _type;

		public BossFight (StateMachine owner, string name) : base (owner, name) {
		}
			

		public override void OnEnter (GameEvent.EventNames eventName) {
			base.OnEnter (eventName);
			DispatchEvent (GameEvent.EventNames.MobileBoss);
		}
	}

	#endregion
	#endregion


	#region state_actions

	/// <summary>
	/// Called only from StandBy.OnLeave.
	/// </summary>
	private void StartGame() {
		DispatchEvent(GameEvent.EventNames.BeginGame);
		if (null != OnLevelBegin) {
			OnLevelBegin ();
		}
	}

	#endregion

	#region Properties_and_Variables

	/// <summary>
	/// The per-fixed-step factor shared by both ramps: HalfPaused divides by it and
	/// UnpauseableState multiplies by it.
	/// </summary>
	[SerializeField]
	private float unpauseTimeRatio = 1.2f;
	private float pauseTimeScale = 8.0e-2f;

	private bool isUnpausing;
	private bool isPausing;

	private StandBy standBy;
	private Playing playing;
	private CutScene cutScene;
	private GameOver gameOver;
	private LevelComplete levelComplete;
	private BossFight bossFight;

	private HalfPaused playingPaused;
	private HalfPaused bossFightPaused;
	#endregion

	#region Input

	/// <summary>
	/// Pressing or releasing the mouse or a touch pushes Press or Release only when the pointer is
	/// not over a UI element, so UI taps do not start, pause or resume play.
	/// </summary>
	private void CheckUserInput() {
		if (Input.GetMouseButtonDown (0)) {
			if (!InputUtilities.IsPointerOverUIObject ()) {
				PushEvent (GameEvent.EventNames.Press);
			}
		} else if (Input.GetMouseButtonUp (0)) {
			if (!InputUtilities.IsPointerOverUIObject ()) {
				PushEvent (GameEvent.EventNames.Release);
			}
		}

		// From 1.0, a plus press gives 1.5, capped at 4, and minus floors at 0.5. The physics step
		// is rescaled to match, and the unpause ramp later returns the scale to exactly 1.
		if (Input.GetKeyDown (KeyCode.KeypadPlus)) {
			Time.timeScale += timeScaleStep;
			if (Time.timeScale > maxTimeScale) {
				Time.timeScale = maxTimeScale;
			}
			Time.fixedDeltaTime = defaultFixedDeltaTime * Time.timeScale;
		} else if (Input.GetKeyDown (KeyCode.KeypadMinus)) {
			Time.timeScale -= timeScaleStep;
			if (Time.timeScale < minTimeScale) {
				Time.timeScale = minTimeScale;
			}
			Time.fixedDeltaTime = defaultFixedDeltaTime * Time.timeScale;
		} else if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}
	#endregion
}
