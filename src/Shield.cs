/*
 * A hittable shield whose health starts full on first read, is capped at its max, mirrors into an
 * optional slider, and switches the object off at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shield : MonoBehaviour, IHitable
{
    [SerializeField]
    private float maxHealthPoint;

    /// <summary>
    /// Negative infinity marks "not set yet", so the first read fills in `maxHealthPoint` without
    /// needing `Awake`.
    /// </summary>
    private float _healthPoint = float.NegativeInfinity;

    public float healthPoint
    {
        get
        {
            if (_healthPoint == float.NegativeInfinity)
            {
                _healthPoint = maxHealthPoint;
            }
            return _healthPoint;
        }
        set
        {
            // Only the upper bound is capped: max 50, health 20 and damage 30 leave -10, and `Hit`
            // then turns the shield off.
            _healthPoint = Mathf.Min(value, maxHealthPoint);
            if (hpSlider != null)
            {
                hpSlider.maxValue = maxHealthPoint;
                hpSlider.value = _healthPoint;
            }
        }
    }
    [SerializeField]
    private Slider hpSlider;

    public void Hit(float damage)
    {
        healthPoint -= damage;
        if (healthPoint <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    public float GetHP()
    {
        return healthPoint;
    }
}
