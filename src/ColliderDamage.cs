using UnityEngine;

public class ColliderDamage : MonoBehaviour
{
	#region Inner
	[System.Serializable]
	public class DamageEffect
	{
		public GameObject Effect;
		public Transform Placement;
		[HideInInspector]
		public bool Created = false;

		public GameObject InstantiatedObject { get; set; }
		public float HealthThreshold;

		public void CreateIfNecessary(float currentHealth)
		{
			// Effects appear once health drops to or below the threshold, and only once per
			// enable; OnDisable recycles the spawned object and clears Created.
			if (Created || HealthThreshold < currentHealth) { return; }
			InstantiatedObject = Effect.Spawn(Placement, Vector3.zero, Quaternion.identity);
			Created = true;
		}
	}

	public enum DamageSource
	{
		Impact,
		Projectile
	}
	#endregion

    #region Static
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private const float DamageMultiplier = 750f;
    private const string CheckRotationKey = "CheckRotation";
    #endregion

	#region Unity Properties
	[SerializeField]
	protected float _maxImpulse = 100000f;

	[SerializeField]
	public float _impulseThreshold = 40000f;

	[SerializeField]
	public float _impulseDmgMultiplier = 0.0001f;

	[SerializeField] public float Health;

	/// <summary>
	/// SHOULD WE FLIP THIS BAD BOY
	/// </summary>
	[SerializeField] protected bool DestroyFlipped = false;

	[SerializeField]
	private float _startingHealth = 100f;

	private float _startingImpulseDmgMultiplier;

	private float _startingImpulseThreshold;

	[SerializeField]
	private Vector3 destroyedExplosionOffset;

	[SerializeField]
	public float destroyTime;

	[SerializeField]
	public Renderer[] carMesh;

	[SerializeField]
	public MonoBehaviour[] ToggleComponents;

	public bool destroy = true;

	public bool replaceObjectWhenDestroyed;

	public GameObject destroyedPrefab;

	[SerializeField]
	protected Texture DestroyedTexture;

	private Texture _originalTexture;

	/// <summary>
	/// Defaults add a first effect at 50 health and a second at 25, in that order, as health falls.
	/// </summary>
	[SerializeField]
    private DamageEffect[] _damageEffects = { new DamageEffect() { HealthThreshold = 50f }, new DamageEffect() { HealthThreshold = 25f } };

    [SerializeField]
    private bool createExplosion;

    [SerializeField]
    private float explosionForce;

    [SerializeField]
    private float explosionRadius;

    [SerializeField]
    private float explosionDamage;

    /// <summary>
    /// Set once the object has been destroyed; while true, Damage and Destroy do nothing.
    /// </summary>
    private bool _destroyed;
	#endregion

	#region Properties
	/// <summary>
	/// Health reaching exactly zero also counts as destroyed.
	/// </summary>
	public bool Destroyed
	{
		get
		{
			return Health <= 0f;
		}
	}
	#endregion

	#region Unity Methods	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake()
	{
		// Only the first renderer's texture is remembered, and it is restored onto every renderer
		// on reset.
		if (carMesh.Length > 0) {
			_originalTexture = carMesh[0].material.mainTexture;
		}
		// The starting values are captured before any armour multiplier is applied, so OnEnable
		// can undo upgrades.
		_startingImpulseDmgMultiplier = _impulseDmgMultiplier;
		_startingImpulseThreshold = _impulseThreshold;
	}

	protected void OnEnable()
	{
		// Restoring the base values here stops SetArmorMultiplier from compounding each time a
		// pooled object is re-enabled.
		_impulseDmgMultiplier = _startingImpulseDmgMultiplier;
		_impulseThreshold = _startingImpulseThreshold;
		Health = _startingHealth;

		if (DestroyFlipped)
		{
			Invoke(CheckRotationKey, 1f);
		}
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{		
		// A replaced object has already been recycled by Destroy, so its state is not reset here.
		if (!replaceObjectWhenDestroyed)
		{
			Reset();
		} 

        for (var i = 0; i < _damageEffects.Length; i++)
		{
            if (!_damageEffects[i].Created) { continue;  }
            _damageEffects[i].InstantiatedObject.Recycle();
            _damageEffects[i].Created = false;
        }
		
		_destroyed = false;

		if (DestroyFlipped)
		{
			CancelInvoke(CheckRotationKey);
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Resets this instance.
	/// </summary>
	public virtual void Reset()
	{
		// Textures and scripts are switched only on a non-replacing destroy, so they are restored
		// only when one has happened.
		if (_destroyed)
		{
			SetTextures(_originalTexture);
			ToggleScripts(true);
		}

		_destroyed = false;
		Health = _startingHealth;		
	}

	/// <summary>
	/// Setups the mesh.
	/// </summary>
	/// <param name="renderer">Renderer.</param>
	public void SetupMesh(Renderer renderer)
	{
		carMesh = new Renderer[] { renderer };
		_originalTexture = renderer.material.mainTexture;
	}
	#endregion

	#region Protected Methods
	protected void ToggleScripts(bool on)
	{		
		for (int i = 0; i < ToggleComponents.Length; i++)
		{			
			ToggleComponents[i].enabled = on;
		}
	}

    private void SetTextures(Texture tex)
    {
        if (carMesh.Length == 0) {
            return;
        }

        for (int i = 0; i < carMesh.Length; i++)
        {
            carMesh[i].material.mainTexture = tex;
        }
    }

     /// <summary>
     /// Multiply armor, first so threshold multiply last, making it lineage
     /// </summary>
     /// <param name="multiplier">Multiplier.</param>
    public void SetArmorMultiplier(float multiplier)
    {
        // Armour both lowers damage per unit of impulse and raises the impulse needed to cause
        // any. For example, at 1.5 the multiplier 0.0001 becomes about 0.0000667 and the threshold
        // 40000 becomes 60000.
        _impulseDmgMultiplier *= 1f / multiplier;
        _impulseThreshold *= multiplier;
    }

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="coll">Coll.</param>
	public virtual void OnCollisionEnter(Collision coll)
	{		
		// Only the impulse above the threshold does damage, capped at _maxImpulse. For example, an
		// impulse of 50000 gives (50000 - 40000) * 0.0001 = 1 damage.
		if (coll.impulse.magnitude > _impulseThreshold)
		{						
			Damage(Mathf.Clamp(coll.impulse.magnitude - _impulseThreshold, 0f, _maxImpulse) * _impulseDmgMultiplier, false, DamageSource.Impact);
		}

        // Effects are checked on every collision, even one too weak to cause damage.
        for (int i = 0; i < _damageEffects.Length; i++)
        {
            _damageEffects[i].CreateIfNecessary(Health);
        }
	}

	/// <summary>
	/// Damage the specified amount and use Impact Multiplier.
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="useCollisionMultiplier">If set to <c>true</c> use collision multiplier.</param>
	/// <param name="source">Source for type consideration.</param>
	public virtual void Damage(float amount, bool useCollisionMultiplier, DamageSource source)
	{
		if (_destroyed) { return; }
					
		// Negative amounts are rejected so that damage can never heal.
		if (amount < 0)
		{
			Debug.LogError(gameObject.name + " corrupted damage " + amount);
			return;
		}

		float eventualAmount = amount;

		if (useCollisionMultiplier)
		{
			eventualAmount *= _impulseDmgMultiplier;
		}
			
		Health -= eventualAmount;

		if (Health <= 0f)
		{
			Destroy();
		}
	}

	/// <summary>
	/// Destroys this object, optionally creating an explosion.
	/// </summary>
	/// <returns>The transform of the destroyed object or its replacement.</returns>
	public virtual Transform Destroy()
	{
		if (_destroyed) { return null; }

		// Health is forced to zero so Destroyed is true even when Destroy is called directly.
		Health = 0f;
		_destroyed = true;

        if (createExplosion)
        {
            FXManager.Instance.CreateExplosion(transform.position + destroyedExplosionOffset, explosionForce, explosionDamage, explosionRadius);
        }

		if (!replaceObjectWhenDestroyed)
		{
			// A destroyTime of 999 or more keeps the wreck in the scene until it is disabled.
			if(destroyTime < 999f)
				Invoke("DestroyObject", destroyTime);

			SetTextures(DestroyedTexture);

			ToggleScripts(false);

			return transform;
		}
		else
		{
			GameObject instantiatedObject = Instantiate (destroyedPrefab, transform.position + destroyedExplosionOffset, transform.rotation);

			// This object goes back to the pool, and the spawned prefab stands in as the wreck.
			gameObject.Recycle();

			return instantiatedObject.transform;
		}
	}

	public void DestroyObject()
	{
		if (destroy) {
			gameObject.Recycle();
		} else {
			gameObject.SetActive(false);
		}
	}

	protected void CheckRotation()
	{
		// A roll between 85 and 275 degrees counts as upside down and costs 15 health every half
		// second.
		if (gameObject.transform.eulerAngles.z > 85f)
		{
			if (gameObject.transform.eulerAngles.z < 275f)
			{
				Damage(15f, false, DamageSource.Impact);
			}
		}

		// The check always reschedules itself; only OnDisable stops the loop.
		Invoke(CheckRotationKey, 0.5f);
	}
	#endregion
}
