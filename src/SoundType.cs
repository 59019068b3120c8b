// Keys of DataManager.defaultSounds; cast from numbers (PlayDefaultSound, menu music 5-6, play music 7-8).
public enum SoundType
{
    LoseSound = 0,
    WinSound = 1,
    ItemCollected = 2,
    CoinCollected = 3,
    ButtonClick = 4,
    MenuMusic1 = 5,
    MenuMusic2 = 6,
    PlayMusic1 = 7,
    PlayMusic2 = 8
}
