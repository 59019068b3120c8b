// Stored as a number (quick_view_screen) and passed as a number by UI events.
public enum QuickViewScreen
{
    None = 0,
    Menu = 1,
    PlaneShop = 2,
    GoldShop = 3,
    DiamondShop = 4,
    EnergyShop = 5,
    Rank = 6,
    Map = 7,
    EndlessPrepare = 8,
    PvPMenu = 9
}

// Tutorial steps saved in check_Step_tutorial; 17 is the last step (Menu checks 17).
public enum Tutorial
{
    START = 1,
    END = 17
}

// Stored as a number (settings_control).
public enum GameControl
{
    Touch = 0,
    Drag = 1
}

public enum NotiType
{
    FullEnergy = 0
}

public enum FirstPresent
{
    StarterPack = 0
}

// Shop tabs as SelectTab receives them: 0 the packs, then gold 1, diamond 2, energy 3.
public enum AllItemTab
{
    Pack = 0,
    Gold = 1,
    Diamond = 2,
    Energy = 3
}
