/*
 * On enable, a coroutine counts up in 0.1 second real-time steps and shows countTime as a
 * percentage of minTime. It stops once countTime passes minTime, which is when loadingDone becomes
 * true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPopup : MonoBehaviour
{
    [SerializeField]
    private float minTime;

    [SerializeField]
    private Text progressText;

    private float countTime;

    public bool loadingDone
    {
        get { return countTime > minTime; }
    }

    private void OnEnable()
    {
        StartCoroutine(Loading());
    }

    private IEnumerator Loading()
    {
        // Starting at -0.1 makes the first value shown 0%.
        countTime = -0.1f;
        do
        {
            countTime += 0.1f;
            progressText.text = string.Format("{0:P0}", countTime / minTime);
            yield return new WaitForSecondsRealtime(0.1f);
        } while (!loadingDone);
    }

    public void UpdateProgress(float progress)
    {
    }
}
