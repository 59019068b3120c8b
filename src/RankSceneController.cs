/*
 * Loads and shows one leaderboard type. OnView ignores calls while the loading indicator is
 * active, requests the scores, and on success rebuilds the container with one RankItem per entry.
 * A single border row is inserted before the first entry ranked below 10th. OnUnview clears the
 * rows unless a load is still running.
 */
using UnityEngine;

public class RankSceneController : MonoBehaviour
{
    public LeaderboardType type;
    public GameObject loading;
    public Transform container;
    public RankItem rankItemPrefab;
    public GameObject borderItemPrefab;
    private bool hasBorder;

    public void OnView()
    {
        lock (this)
        {
            // The active loading object doubles as the in-progress flag, so a second OnView during
            // a load is ignored.
            if (loading.activeInHierarchy)
                return;
            loading.SetActive(true);
            LeaderboardManager.Instance.LoadScore(type, delegate(TopPlayer[] topPlayers)
            {
                lock (this)
                {
                    // On a null result only the spinner is hidden; rows from an earlier load stay.
                    if (topPlayers == null)
                    {
                        loading.SetActive(false);
                        return;
                    }

                    foreach (Transform t in container.transform)
                    {
                        Destroy(t.gameObject);
                    }

                    hasBorder = false;
                    for (int i = 0; i < topPlayers.Length; i++)
                    {
                        TopPlayer item = topPlayers[i];
                        // Inserted once, before the first rank above 10. For ranks 1 to 10
                        // followed by 57, the border sits between 10 and 57.
                        if (item.rank > 10 && !hasBorder)
                        {
                            hasBorder = true;
                            GameObject borderObj = Instantiate(borderItemPrefab);
                            borderObj.transform.SetParent(container, false);
                        }
                        RankItem rankItem = Instantiate(rankItemPrefab);
                        rankItem.UpdateView(item);
                        rankItem.transform.SetParent(container, false);
                    }

                    loading.SetActive(false);
                }
            });
        }
    }

    public void OnUnview()
    {
        // Rows are kept while a load is active, because the callback will rebuild them.
        if (loading.activeInHierarchy)
            return;
        foreach (Transform t in container.transform)
        {
            Destroy(t.gameObject);
        }
        hasBorder = false;
    }
}
