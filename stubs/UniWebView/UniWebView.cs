// Stand-in for UniWebView 2.x (plugin not available here): no page is loaded; Show logs and finishes at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);

    public event LoadCompleteDelegate OnLoadComplete;

    public event ReceivedMessageDelegate OnReceivedMessage;

    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;

    public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        Debug.Log("UniWebView Show " + name);
        if (finishAction != null)
        {
            finishAction();
        }
    }
}

// A message from a page. No page is loaded here, so none is ever received.
public struct UniWebViewMessage
{
    public string path { get; }

    public Dictionary<string, string> args { get; }
}
