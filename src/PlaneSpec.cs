using System;

// The saved state of one player plane. A class, because callers change the shared list entry.
[Serializable]
public class PlaneSpec
{
    // Stored as a number (plane_state_N); 0 is a plane with no saved keys, not yet owned.
    public enum PlayerPlaneState
    {
        Locked = 0,
        Available = 1
    }

    public int currentLevel;
    public PlayerPlaneState state;
    public bool unlockSkill;
}
