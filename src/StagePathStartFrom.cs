/// <summary>
/// Three separate option sets; None is 0 in each, so unset fields read None.
/// </summary>
public enum StagePathStartFrom
{
    None = 0,
    Top = 1,
    Left = 2,
    Right = 3
}

public enum StagePathRoll
{
    None = 0,
    Left = 1,
    Right = 2
}

public enum TweenPathFlip
{
    None = 0,
    Horizontal = 1,
    Vertical = 2
}
