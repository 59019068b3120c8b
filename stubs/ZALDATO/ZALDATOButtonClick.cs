// Stand-in for the ZALDATO SDK: its button-click hooks (global namespace, as the game reaches them).
using System;

public static class ZALDATOButtonClick
{
    public static event Action OnGalriTraClick;
    public static event EventHandler<string> OnGalriTraHandler;
    public static Action acHandler;

    public static void Click(string value)
    {
        UnityEngine.Debug.Log("[ZALDATO] button click " + value);
        OnGalriTraClick?.Invoke();
        OnGalriTraHandler?.Invoke(null, value);
        acHandler?.Invoke();
    }
}
