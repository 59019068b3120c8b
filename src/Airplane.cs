/*
 * Base for pooled planes: it tracks health, feeds an optional UI slider and runs the death
 * sequence that ends in a return to the pool. Hit lowers health; at zero or below it stops firing,
 * plays death feedback, raises onKilled and calls ReturnToPool. That call runs OnDeathAirplane to
 * kill tweens and raise onDied before the base pool return. Fire and CeaseFire do nothing here and
 * are meant for subclasses. Each physics step the horizontal movement since the previous step
 * drives the animator's pose unless manualTurn is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Airplane : PooledObject, IHitable
{
    public delegate void OnAirplaneDied(Airplane plane);
    public delegate void OnUpdateHealthPoint(float healthPoint);

    public string name;

    private float _healthPoint;
    /// <summary>
    /// Setting caps only from above at maxHealthPoint, so values below zero pass through; every set
    /// raises onUpdateHealthPoint and shows the slider once health is below the maximum.
    /// </summary>
    public float healthPoint
    {
        get { return _healthPoint; }
        set
        {
            _healthPoint = Mathf.Min(value, maxHealthPoint);
            if (onUpdateHealthPoint != null)
            {
                onUpdateHealthPoint(_healthPoint);
            }
            if (hpSlider != null)
            {
                hpSlider.maxValue = maxHealthPoint;
                hpSlider.value = healthPoint;
                if (hpSlider.value < hpSlider.maxValue && !hpSlider.IsActive())
                {
                    hpSlider.gameObject.SetActive(true);
                }
            }
        }
    }

    public float maxHealthPoint = 100;
    public float bulletDamage = 1;
    public float damageDelta = 0.05f;
    public float healthPointDelta = 0.1f;

    public int goldReward = 1;

    public AirplaneType airplaneType;
    public Animator animator;

    public AudioClip diedSound;
    public AirplaneBehavior behavior;

    public event OnUpdateHealthPoint onUpdateHealthPoint;
    public event OnAirplaneDied onDied;
    public event OnAirplaneKilled onKilled;

    public PooledObject diedEffect;
    public Slider hpSlider;
    public PowerUpType powerUp;

    public bool present;
    private Vector3 lastPosition;
    protected Transform cachedTransform;

    public bool manualTurn;
    public int killCount;

    
    public virtual void Awake()
    {
        if (!Extension.IsNull(animator))
        {
            animator.logWarnings = false;
        }
        cachedTransform = gameObject.transform;
    }

    public virtual void OnEnable()
    {
        // Health is reset before the slider is hidden; the reset leaves value equal to maxValue,
        // so the setter does not show it again.
        healthPoint = maxHealthPoint;
        if (!Extension.IsNull(animator) && !animator.isInitialized)
        {
            animator.Rebind();
        }
        // Planes marked present start firing when enabled, and ReturnToPool ceases their fire
        // again.
        if (present)
        {
            Fire();
        }

        if (hpSlider != null)
        {
            hpSlider.gameObject.SetActive(false);
        }
    }

    public void StartSound(AudioClip clip)
    {
        SoundManager.instance.PlaySingle(clip);
    }

    public virtual void Hit(float damage)
    {
        healthPoint -= damage;
        if (!Extension.IsNull(animator))
        {
            animator.SetTrigger("hit");
        }

        if (healthPoint <= 0)
        {
            CeaseFire();
            if (!Extension.IsNull(animator))
            {
                animator.SetTrigger("die");
            }

            // DOPause only freezes tweens on the transform; they are killed later by
            // OnDeathAirplane during the pool return.
            cachedTransform.DOPause();

            if (!Extension.IsNull(diedEffect))
            {
                PooledObject instance = diedEffect.GetPooledInstance<PooledObject>();
                instance.transform.position = cachedTransform.position;
            }

            SoundManager.instance.PlaySingle(diedSound, 0.5f, false);

            // Raises onKilled and then returns to the pool, which raises onDied, so listeners see
            // onKilled first.
            OnKilledAirplane();
        }
    }

    public virtual float GetHP()
    {
        return healthPoint;
    }

    public virtual void Fire(bool aPresent = false) { }
    public virtual void CeaseFire() { }

    public bool isVisible()
    {
        if (!gameObject.activeInHierarchy)
        {
            return false;
        }

        if (!cachedTransform)
        {
            return false;
        }

        return Extension.isVisible(cachedTransform.position);
    }

    public virtual void OnKilledAirplane()
    {
        if (onKilled != null)
        {
            onKilled(this);
        }

        ReturnToPool();
    }

    public virtual void OnDeathAirplane()
    {
        cachedTransform.DOKill(false);

        if (onDied != null)
        {
            onDied(this);
        }

    }

    void FixedUpdate()
    {
        if (manualTurn)
            return;

        // lastPosition is not reset on enable, so the first value after a spawn is measured from
        // the last recorded position; moving from x 1.0 to 1.2 gives a pose of 0.2.
        Turn(cachedTransform.position.x - lastPosition.x);

        lastPosition = cachedTransform.position;
    }

    public void Turn(float value)
    {
        if (!Extension.IsNull(animator))
        {
            animator.SetFloat("pose", value);
        }
    }

    public override void ReturnToPool()
    {
        OnDeathAirplane();
        if (present)
        {
            CeaseFire();
        }
        base.ReturnToPool();
    }


    /// <summary>
    /// Sets both the cap and the current health to hp so the plane starts full, then refreshes the
    /// slider.
    /// </summary>
    public virtual void SetupAirplane(float hp, float dam)
    {
        maxHealthPoint = hp;
        healthPoint = hp;
        bulletDamage = dam;
        UpdateHealthBar();
    }

    public virtual void Score(int theScore)
    {

    }

    public void UpdateHealthBar()
    {
        if (hpSlider != null)
        {
            hpSlider.maxValue = maxHealthPoint;
            hpSlider.value = healthPoint;
        }
    }
}
