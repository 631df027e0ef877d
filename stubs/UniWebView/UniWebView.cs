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

// A message from a page, parsed from its "scheme://path?key=value&..." url.
public struct UniWebViewMessage
{
    private readonly string rawMessage;

    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        args = new Dictionary<string, string>();
        int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
        string rest = schemeEnd < 0 ? rawMessage : rawMessage.Substring(schemeEnd + 3);
        int query = rest.IndexOf('?');
        path = Uri.UnescapeDataString(query < 0 ? rest : rest.Substring(0, query));
        if (query >= 0)
        {
            foreach (string pair in rest.Substring(query + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                args[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
        }
    }

    public string path { get; }

    public Dictionary<string, string> args { get; }

    public override string ToString()
    {
        return rawMessage;
    }
}
