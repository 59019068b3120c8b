/*
 * Bundles one web request's address, method, parameters, success and failure callbacks, and a
 * MonoBehaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// One queued web request of NetworkHelper.
public class RequestOperation
{
    public string uri;
    public string method;
    public Dictionary<string, string> param;
    public Action<string> success;
    public Action<long, string> fail;
    public MonoBehaviour monoBehavior;
}
