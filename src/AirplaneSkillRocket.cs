/*
 * On activation, launches pooled missiles from the start points, one per start point or per enemy
 * tagged Enemy, whichever count is larger, aiming each at an enemy when there is one.
 */
using UnityEngine;

public class AirplaneSkillRocket: AirplaneSkill 
{
	public Transform[] missleStartPoints; 
	public float bulletDamage;
	public Bullet misslePrefab;
	
	public override void Activate () 
	{
		if(missleStartPoints.Length == 0)
		{
			return;
		}
		
		int i = 0;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// Start points and enemies are both cycled by index modulo their count: 3 points and 5
		// enemies give five missiles from points 0, 1, 2, 0, 1, one per enemy. With no enemies,
		// one untargeted missile leaves each point.
		while(i < missleStartPoints.Length || i < enemies.Length)
		{
			Transform missleStartPoint = missleStartPoints[i % missleStartPoints.Length];
			Bullet obj = misslePrefab.GetPooledInstance<Bullet>(missleStartPoint.position, null);
			obj.transform.rotation = missleStartPoint.rotation;
			obj.bulletDamage = bulletDamage;
			obj.canHit = false;

			if(enemies.Length > 0)
			{	
				GameObject enemyObj = enemies[i % enemies.Length];
				Airplane anotherPlane = enemyObj.GetComponent<Airplane>();
				if(anotherPlane != null)
				{
					FindTarget finder = obj.gameObject.GetComponent<FindTarget>();
					finder.target = anotherPlane;
					finder.targetTag = "Enemy";
					if(!(anotherPlane is Boss))
					{
						obj.bulletDamage= anotherPlane.maxHealthPoint; // kill all another planes exclude boss
					}
					else {
						obj.bulletDamage = bulletDamage;
					}
				}
			}

			i++;
		}
	}
	
	public override void Deactivate () 
	{
	}
}
