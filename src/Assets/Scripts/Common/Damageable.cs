/*
 * Base health component. It takes damage unless invincible or already dead, and updates an
 * optional health bar and percent text. Each hit flashes a tint that Update fades over a few
 * frames. On death it raises two events, plays pooled explosion particles and a sound, creates
 * stars, and shakes the camera. It then either swaps the mesh and material or frees the object
 * through its pool (or destroys it). Initialize calls Reset itself only for objects with no
 * PoolObject parent; pooled objects need their spawner to call Reset to fill hp.
 */
using System;
using UnityEngine;

public abstract class Damageable : MonoBehaviour
{
    /// <summary>
    /// The static event fires for every Damageable's death and passes the GameObject. The instance
    /// event fires only for this object.
    /// </summary>
    static public event Action<GameObject> OnDamageableDied;
    public event GameEvent.Empty OnDamagebaleDied;

    public PoolManager.PooledObject explosionPrefabID = PoolManager.PooledObject.None;

    public int           maxHp = 100;
    
    [HideInInspector]
    public int           StarCount = 3;

    public    bool       isInvincible;

    [HideInInspector]
    public   bool        dropsLoot;

    [SerializeField]
    protected CameraShaker.ShakeLevel   cameraShakeLevel = 0;

    [SerializeField]
    Vector3          explosionOffset = 0.04f * Vector3.back;

    protected int    hp;
    Vector3          newHpScale = new Vector3(1.0f, 1.0f, 1.0f);

    public    bool   IsDead     { get { return hp <= 0; } }
    /// <summary>
    /// Maps hp to the bar's x scale. With defaultScale.x 2 and maxHp 100, 50 hp gives 1.
    /// </summary>
    float    healthBarFactor  { get { return defaultScale.x / maxHp; } }
    /// <summary>
    /// Maps hp to a percentage. With maxHp 40, 30 hp gives 2.5 × 30 = 75.
    /// </summary>
    float    txtHealthFactor { get { return 100.0f / maxHp; } }

    // hp visualization
    public Transform hpVisualization;
    TextMesh         txtHealth;
    Transform        healthBar;
    Animation        healthAnim;
    Vector3          defaultScale;

    // Renderer mesh swap
    [SerializeField]
	protected Mesh      swapMesh;
    protected Mesh      originalMesh;

    [SerializeField]
    protected Material  swapMaterial;
    protected Material  originalMaterial;
    bool                isModelSwapped = false;

    PoolObject poolObject;

    protected Transform _transform;

    protected virtual void Awake ()
    {
        Initialize();
    }

    protected virtual void Initialize()
    {
        _transform = transform;

        if (null != hpVisualization)
        {
            healthAnim   = hpVisualization.GetComponent<Animation>();
            // The hp visualization needs the bar as child 0 and the TextMesh as child 1, because
            // they are read by index.
            healthBar    = hpVisualization.GetChild(0).GetComponent<Transform>();
            txtHealth    = hpVisualization.GetChild(1).GetComponent<TextMesh>();
            defaultScale = healthBar.localScale;
        }

        poolObject = GetComponentInParent<PoolObject>();

        // damageable was spawned on stage, not in spawner
        if (null == poolObject)
        {
            Reset();
        }

        // get refernces to original mesh and material
        if (GetComponent<MeshFilter>())
        {
            originalMesh = GetComponent<MeshFilter>().sharedMesh;
        }
        
        if (GetComponent<Renderer>())
        {
            // The renderer's material property gives this object its own material instance, so
            // tinting it does not change the shared asset.
            material         = GetComponentInChildren<MeshRenderer>().material;
            originalMaterial = GetComponent<Renderer>().sharedMaterial;
        }
    }

    public virtual void Reset()
	{
        // reset  mesh if Damageable was changed
        if (null != originalMesh)
        {
            SetMeshAndMaterial(originalMesh, originalMaterial);
        }

        isModelSwapped = false;

        hp = maxHp;

        if (null != hpVisualization)
        {
            txtHealth.text    = "100";
            healthAnim.Rewind();
            healthBar.localScale = defaultScale;
        }

        if (material)
        {
            ResetTint();
        }

        // Re-reads the renderer's material, which SetMeshAndMaterial may have replaced, so later
        // tints reach the material now shown.
        ResetMaterial();
    }

    public virtual void TakeDamage(int amount)
    {

        // Pooled objects keep hp 0 until Reset, so damage is ignored before Reset and after death.
        // Die therefore runs once per life.
        if (isInvincible || IsDead)
        {
            return;
        }

        hp -= amount;
        // Clamping keeps hp at zero. For example, 5 hp taking 20 damage gives 0, not −15, so the
        // death check below matches and the bar ends at zero.
        hp = Mathf.Max(hp, 0);

        UpdateHPVisual();

        if (0 == hp)
        {
            Die();
        }

        // The flash also starts on the killing blow.
        isTinted       = true;
        tintedFrameCount = 0;
    }

    protected void UpdateHPVisual()
    {
        if (null != hpVisualization)
        {
            if (hp > 0)
            {
                healthAnim.Play("HealthApearing");
            }

            // The int cast truncates, for example 33.3 becomes 33.
            txtHealth.text    = ((int)(txtHealthFactor * hp)).ToString();
            newHpScale.x      = healthBarFactor * hp;
            healthBar.localScale = newHpScale;
        }
    }

    void PlayExplosionParticles()
    {
        ObjectPool pool = PoolManager.Instance.GetPool(explosionPrefabID);

        if (pool != null)
        {
            GameObject explostion = pool.GetInstance(_transform.position + explosionOffset, Quaternion.identity);
            explostion.GetComponent<ParticleSystem>().Play();
            // The explosion is handed back after its particle duration.
            explostion.GetComponent<PoolObject>().Free(explostion.GetComponent<ParticleSystem>().duration);
        }
    }

    public virtual void Die()
    {
        if (OnDamagebaleDied != null)
        {
            OnDamagebaleDied();
        }

        if (OnDamageableDied != null)
        {
            OnDamageableDied(gameObject);
        }
        
        if (PoolManager.PooledObject.None != explosionPrefabID)
        {
            PlayExplosionParticles();
            AudioManager.PlaySound("Explosion");
        }

        StarManager.CreateStars(_transform.position, StarCount);

        if (CameraShaker.ShakeLevel.NoShake != cameraShakeLevel)
        {
            CameraShaker.Shake((float)cameraShakeLevel);
        }
        
        // With both swap assets set, the object stays in the scene with the new model. hp stays at
        // 0, so it takes no more damage. Otherwise it is freed or destroyed.
        if (!SwapMeshAndMaterial())
        {
			PoolObject.FreeOrDestroy(poolObject, gameObject);
        }
    }

    public bool SwapMeshAndMaterial()
    {
        if (null != swapMesh && null != swapMaterial)
        {
            SetMeshAndMaterial(swapMesh, swapMaterial);
            isModelSwapped = true;
            return true;
        }

        return false;
    }

    protected void SetMeshAndMaterial(Mesh mesh, Material material)
    {
        GetComponent<MeshFilter>().mesh    = mesh;
        GetComponent<Renderer>().material = material;
    }

    // Damage visualization
    bool           isTinted;
    int            tintedFrameCount;
    /// <summary>
    /// The hit tint fades to black, ResetTint's resting value, over this many frames.
    /// </summary>
    int            maxTintedFrameCount = 6;
    public Color   tintColor = Color.white;
    Material       material;

    void SetTint(Color color)
    {
        if (material)
        {
            material.SetColor("_Tint", color);
        }
    }

    void ResetTint()
    {
        tintedFrameCount = 0;
        isTinted         = false;

        SetTint(Color.black);
    }

    protected virtual void Update()
    {
        if (isTinted)
		{
			// The post-increment runs counts 0 through 6, giving tintColor at 0, halfway at 3 and
			// black at 6. At 7 the tint resets, so a flash lasts seven frames.
			SetTint(Color.Lerp(tintColor, Color.black, (float)(tintedFrameCount++) / maxTintedFrameCount));

            if (tintedFrameCount > maxTintedFrameCount)
            {
                ResetTint();
            }
		}
    }

    public void ResetMaterial()
    {
        MeshRenderer renderer = GetComponent<MeshRenderer>();

        if (null != renderer)
        {
            material = renderer.material;
        }
    }

    public float GetHpRatio()
    {
        // Stays between 0 and 1 because hp starts at maxHp and is clamped at zero.
        return (float)hp / maxHp;
    }
}
