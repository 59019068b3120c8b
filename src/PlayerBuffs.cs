/*
 * Defines pickups. `PowerUp` turns its collider back on when enabled and pools itself once
 * off-screen. On touch it applies its effect to the parent object of the touching collider, pops
 * its localized name and returns to the pool. Each subclass looks up a `Player` on the collector
 * and calls one matching method. `GoldBuff` instead flies to the collector and holds off pooling
 * until it arrives.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Renderer))]
public abstract class PowerUp : PooledObject
{
    public LocalizedString displayName;

    public PooledObject popText;
    public GameObject applyEff;

    private void OnBecameInvisible()
    {
        // Pooling happens only while the object is still active.
        if (gameObject.activeInHierarchy)
        {
            ReturnToPool();
        }
    }

    private void OnEnable()
    {
        var col = gameObject.GetComponent<Collider2D>();
        if (col != null)
            col.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // The collector is the parent of the touching collider, so a collider with no parent
        // transform would fail here.
        Apply(col.transform.parent.gameObject);
        PopText();
        ReturnToPool();
    }

    public virtual void Apply(GameObject collector)
    {
        // Disabling the collider stops a second trigger before the pickup is gone; `OnEnable`
        // turns it back on.
        var col = gameObject.GetComponent<Collider2D>();
        if (col != null)
            col.enabled = false;
    }

    private void PopText()
    {
        // An empty term shows no text.
        if (displayName.mTerm.Length <= 0)
            return;
        if (popText == null)
            return;
        var newText = popText.GetPooledInstance<PooledObject>();
        newText.transform.position = transform.position;
        newText.GetComponentInChildren<Text>().text = displayName.ToString().ToUpper();
    }
}

public class HealthBuff : PowerUp
{
    public override void Apply(GameObject collector)
    {
        base.Apply(collector);
        var player = collector.gameObject.GetComponent<Player>();
        if (player)
        {
            player.BuffHealth();
        }
    }
}

public class ShieldActivate : PowerUp
{
    public override void Apply(GameObject collector)
    {
        base.Apply(collector);
        var player = collector.gameObject.GetComponent<Player>();
        if (player)
        {
            player.OpenShield();
        }
    }
}

public class UpgradeGun : PowerUp
{
    public override void Apply(GameObject collector)
    {
        base.Apply(collector);
        var player = collector.gameObject.GetComponent<Player>();
        if (player)
        {
            player.UpgradeGun();
        }
    }
}

public class UpgradeSuper : PowerUp
{
    public override void Apply(GameObject collector)
    {
        base.Apply(collector);
        var player = collector.gameObject.GetComponent<Player>();
        if (player)
        {
            player.UpgradeSuper();
        }
    }
}

public class Boost : PowerUp
{
    public override void Apply(GameObject collector)
    {
        base.Apply(collector);
        var player = collector.gameObject.GetComponent<Player>();
        if (player)
        {
            player.Boost();
        }
    }
}
public class GoldBuff : PowerUp
{
    private GameObject target;
    private float speed = 5;
    public override void Apply(GameObject collector)
    {
        base.Apply(collector);
        // Jumps any running tween on this transform to its end without callbacks, so it cannot
        // fight the movement in `Update`.
        transform.DOComplete(false);

        target = collector;
        var player = collector.gameObject.GetComponent<Player>();
        if (player)
        {
            player.BuffGold(1);
        }
    }
    public override void ReturnToPool()
    {
        // While flying to a target this does nothing, so the `ReturnToPool` in `OnTriggerEnter2D`
        // and `OnBecameInvisible` is held off. Afterwards the parent pooled object is returned and
        // this one snaps back onto it.
        if (target == null)
        {
            transform.parent.GetComponent<PooledObject>().ReturnToPool();
            transform.position = transform.parent.position;
            return;
        }
    }
    private void Update()
    {
        if (target != null)
        {
            float distance = (transform.position - target.transform.position).sqrMagnitude;
            // A squared distance of 0.3 means arriving within about 0.55 units; speed is reset to
            // 5 for reuse.
            if (distance <= (0.3f))
            {
                speed = 5;
                target = null;
                ReturnToPool();
                return;
            }
            // Speed grows by 1 each second, and the Lerp factor `deltaTime` × `speed` makes the
            // approach speed up as it goes.
            speed += Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, target.transform.position, Time.deltaTime * speed);
        }
    }
}
