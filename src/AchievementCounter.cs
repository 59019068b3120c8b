using System;

// The names are saved prefs keys (ToString()).
public enum AchievementCounter
{
    KilledTotal = 0,
    CollectedGold = 1,
    CollectedStar = 2,
    GotLevel = 3,
    MaxUpgrade = 4
}

// The names are saved prefs keys (ToString()).
public enum DailyQuestCounter
{
    DailyKilledEnemy = 0,
    DailyKilledBoss = 1,
    DailyCollectedGold = 2,
    DailyMaxCombo = 3,
    DailyPassedEasyStage = 4,
    DailyPassedNormalStage = 5,
    DailyPassedHardStage = 6
}

public enum ActivationRule
{
    Greater = 0,
    GreaterOrEqual = 1,
    Less = 2,
    LessOrEqual = 3,
    Equal = 4
}

[Flags]
public enum PreItemType
{
    Damange = 1,
    Health = 2,
    Skill = 4,
    Support = 8
}

// Which stage outcomes may show an interstitial (remote config).
[Flags]
public enum AdStageStatus
{
    None = 0,
    Lose = 1,
    Pass = 2
}
