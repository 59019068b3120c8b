// What lives for one run of the app: which first-visit popups the menu has already offered.
public class Session
{
    private static Session instance;

    public static Session Instance
    {
        get
        {
            if (instance == null)
                instance = new Session();
            return instance;
        }
    }

    public int currentPopupIndex;
    public FirstPresent[] popups = { FirstPresent.StarterPack };
}
