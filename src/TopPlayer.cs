/// <summary>
/// Leaderboard kinds with fixed numbers, and the plain data of one row.
/// </summary>
public enum LeaderboardType
{
    Campaign = 0,
    Endless = 1,
    PvP = 2
}

// One leaderboard row.
public class TopPlayer
{
    public string name;
    public bool isCurrentPlayer;
    public long score;
    public int rank;
}
