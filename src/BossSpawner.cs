/*
 * Moves each arriving plane along its path and, two seconds later, enables its 2D collider if it
 * has one and runs setup. Setup also gives a boss's mitosis skill a reference to this spawner.
 */
using System.Collections;
using UnityEngine;

public class BossSpawner : EnemySpawner {
	public void OnCompleteMove (Airplane plane, int index) {
		MoveAlongPath (plane, index);
		StartCoroutine (ActiveAfter (2f, plane, index));
	}

	private IEnumerator ActiveAfter (float sec, Airplane plane, int index) {
		yield return new WaitForSeconds (sec);
		var col = plane.GetComponent<UnityEngine.Collider2D>();
		if (col != null) {
			col.enabled = true;
		}
		SetUpPlane (plane, index);
	}

	protected override void SetUpPlane (Airplane plane, int index) {
		base.SetUpPlane (plane, index);
		if (plane is Boss) {
			var boss = plane as Boss;
			if (boss.skill != null && boss.skill is AirplaneSkillMitosis) {
				var mitosis = boss.skill as AirplaneSkillMitosis;
				mitosis.spawner = this;
			}
		}
	}
}
