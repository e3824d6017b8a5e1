/*
 * Creates the player from a prefab under this spawner and configures it from whichever stats asset
 * is assigned. A PlayerStats asset takes priority over saved upgrades via UpgradeStats, and the
 * out flag tells the caller which was used. The first spawner becomes the static Instance, and
 * Player exposes the spawned component.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{

    [SerializeField]
    private GameObject playerPrefab;
    [SerializeField]
    private PlayerStats playerStats;
    [SerializeField]
    private UpgradeStats upgradeStats;
    private Player player;
    private static PlayerSpawner instance;
    [SerializeField]
    [Tooltip("Negative amounts are not applied")]
    private float dashDelay = -1f;

    public static PlayerSpawner Instance { get { return instance; } }

    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }
    }

    public Player Player { get { return player; } }

    /// <summary>
    /// Initializes the player according to available scriptable object assets
    /// </summary>
    /// <returns>The GameObject created by the spawner</returns>
    /// <param name="statOrUpgrade">If set to <c>true</c> the initializer was a UpgradeStats object, otherwise a PlayerStats object.</param>
    public GameObject Initialize(out bool statOrUpgrade)
    {
        // Instantiate runs the player's Awake at once, but Start, where its states are built, runs
        // later, so the settings below are in place before then.
        var playerObject = Instantiate(playerPrefab);
        statOrUpgrade = InitializePlayer(playerObject);
        return playerObject;
    }
    
    private bool InitializePlayer(GameObject playerObject)
    {
        playerObject.transform.parent = transform;
        // The prefab's world position is reused as a local offset from the spawner.
        playerObject.transform.localPosition = playerPrefab.transform.position;
        playerObject.transform.rotation = playerPrefab.transform.rotation;

        player = playerObject.GetComponentInChildren<Player>();
        // The default of -1 leaves the player's own dashDelay unchanged.
        if (dashDelay >= 0)
        {
            player.dashDelay = dashDelay;
        }
        if (playerStats)
        {
            player.Initialize(playerStats);
            // Returns false for PlayerStats and true for UpgradeStats; with neither assigned it
            // throws.
            return false;
        }
        else if (upgradeStats)
        {
            player.InitializeFromDisk(upgradeStats);
            return true;
        }
        else
        {
            throw new System.Exception("No suitable initializer found.");
        }
    }

}
