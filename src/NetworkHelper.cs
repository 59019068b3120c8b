using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Runs requests one at a time in FIFO order through a single shared queue.
/// </summary>
public class NetworkHelper
{
    public static string zaldatoURL = "http://sdk.adnetwork.example";

    const string METHOD_GET = "GET";
    const string METHOD_POST = "POST";

    const int TIME_OUT = 30;
    private static Coroutine queueCoroutine;
    private static MonoBehaviour queueOwner;

    private static Queue<RequestOperation> requestQueue = new Queue<RequestOperation>();
    private static bool requesting;

    public static void Get(MonoBehaviour monoBehavior, string uri, System.Action<string> success, System.Action<long, string> fail)
    {
        RequestOperation operation = new RequestOperation();
        operation.uri = uri;
        operation.method = METHOD_GET;

        operation.success = success;
        operation.fail = fail;
        operation.monoBehavior = monoBehavior;

        requestQueue.Enqueue(operation);
        // Only the first caller starts the queue coroutine, on its own MonoBehaviour; later
        // requests join that run. The engine stops that run with its object, and the next
        // caller starts a new one.
        if (queueCoroutine == null || !Runs(queueOwner))
        {
            queueOwner = monoBehavior;
            queueCoroutine = monoBehavior.StartCoroutine(ExecuteQueue());
        }
    }

    public static void Post(MonoBehaviour monoBehavior, string uri, Dictionary<string, string> param, System.Action<string> success, System.Action<long, string> fail)
    {
        RequestOperation operation = new RequestOperation();
        operation.uri = uri;
        operation.method = METHOD_POST;
        operation.param = param;

        operation.success = success;
        operation.fail = fail;
        operation.monoBehavior = monoBehavior;

        requestQueue.Enqueue(operation);
        if (queueCoroutine == null || !Runs(queueOwner))
        {
            queueOwner = monoBehavior;
            queueCoroutine = monoBehavior.StartCoroutine(ExecuteQueue());
        }
    }

    private static IEnumerator ExecuteQueue()
    {
        while (requestQueue.Count > 0)
        {
            var requestOperation = requestQueue.Dequeue();

            requesting = true;
            // Each request runs on the MonoBehaviour that queued it; the loop polls until it
            // clears the requesting flag, or until the engine stops it with that object.
            if (Runs(requestOperation.monoBehavior))
                requestOperation.monoBehavior.StartCoroutine(WaitForRequest(requestOperation));

            while (requesting && Runs(requestOperation.monoBehavior))
            {
                yield return new WaitForFixedUpdate();
            }
        }

        // Cleared so the next Get or Post starts a new queue run.
        queueCoroutine = null;
    }

    // The engine runs coroutines only on a MonoBehaviour that is not destroyed and whose object is active.
    private static bool Runs(MonoBehaviour monoBehavior)
    {
        return monoBehavior != null && monoBehavior.gameObject.activeInHierarchy;
    }

    private static IEnumerator WaitForRequest(RequestOperation requestOperation)
    {
        bool requestErrorOccurred = false;

        // A Post's param dictionary goes up as a form body; a Get has none.
        using var request = new UnityWebRequest(requestOperation.uri, requestOperation.method, new DownloadHandlerBuffer(),
            requestOperation.param == null ? null : new UploadHandlerRaw(UnityWebRequest.SerializeSimpleForm(requestOperation.param)) { contentType = "application/x-www-form-urlencoded" });
        request.timeout = TIME_OUT;
        yield return request.SendWebRequest();

        // Cleared before the callbacks run, so the queue can move on while this request is still
        // being handled.
        requesting = false;

        if (request.isNetworkError)
        {
            requestErrorOccurred = true;

            requestOperation.fail(request.responseCode, request.error);
        }
        else
        {
            // Any status other than 200, redirects and 204 included, goes to fail.
            if (request.responseCode != 200)
            {
                requestErrorOccurred = true;

                requestOperation.fail(request.responseCode, request.error);
            }

            if (!requestErrorOccurred)
            {
                // Waits one frame before calling success.
                yield return null;
                requestOperation.success(request.downloadHandler.text);
            }
        }
    }
}
