/*
 * Tracks progress through an ordered chain of achievements by caching the index of the highest
 * rewarded one. In that cache, int.MinValue means stale and -1 means none; Reward claims the
 * current entry and clears the cache.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Custom/Achievement Group")]
public class AchievementGroup : ScriptableObject
{
	[SerializeField]
	private Achievement[] achievements;

	private int _state = int.MinValue;

	private int state
	{
		get
		{
			if (_state <= int.MinValue)
			{
				for (int i = achievements.Length - 1; i >= 0; i--)
				{
					if (achievements[i].rewarded)
					{
						_state = i;
						return i;
					}
				}
				_state = -1;
				return -1;
			}
			return _state;
		}
	}

	/// <summary>
	/// With three entries, state -1 gives index 0, and state 2 is clamped to 1 so the last entry
	/// stays current after completion.
	/// </summary>
	public Achievement currentAchievement => achievements[Mathf.Max(-1, Mathf.Min(state, achievements.Length - 2)) + 1];

	public bool isDone => state >= achievements.Length - 1;

	public int weight
	{
		get
		{
			if (currentAchievement.CanReward())
			{
				return 100;
			}
			if (isDone)
			{
				return -100;
			}
			return 0;
		}
	}

	public void Reward()
	{
		currentAchievement.Reward();
		_state = int.MinValue;
	}
}
