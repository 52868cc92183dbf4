using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// HTTP for the game (GET, form POST, file download). A request runs in the background; its
/// callback runs on the frame loop (a coroutine on Game.Mono), in the first frame after the answer
/// has arrived. AbortAllRequests cancels every request in flight: their callbacks never run.
/// </summary>
public class HttpManager
{
    public const int DEFAULT_TIMEOUT_SECONDS = 10;

    private static readonly HttpClient _client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

    private readonly List<CancellationTokenSource> _requests = new List<CancellationTokenSource>();

    /// <summary>
    /// Requests sent whose callback has not run yet (the host keeps running frames while any is).
    /// </summary>
    public int pendingCount
    {
        get { return _requests.Count; }
    }

    public void GET(string url, Action<ResponseResult> callback, int timeoutSeconds = DEFAULT_TIMEOUT_SECONDS)
    {
        Send(() => new HttpRequestMessage(HttpMethod.Get, url), timeoutSeconds, callback);
    }

    /// <summary>
    /// POSTs form as application/x-www-form-urlencoded.
    /// </summary>
    public void POST(string url, Dictionary<string, string> form, Action<ResponseResult> callback)
    {
        Send(() => new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) }, DEFAULT_TIMEOUT_SECONDS, callback);
    }

    /// <summary>
    /// Saves the file at url into saveDir (named after the last part of the url's path), then calls
    /// back with true and the saved file's path, or false and null.
    /// </summary>
    public void Download(string url, string saveDir, Action<bool, string> callback)
    {
        CancellationTokenSource cancel = Begin(DEFAULT_TIMEOUT_SECONDS);
        System.Threading.Tasks.Task<string> task = System.Threading.Tasks.Task.Run(async () =>
        {
            using (HttpResponseMessage response = await _client.GetAsync(url, cancel.Token))
            {
                response.EnsureSuccessStatusCode();
                byte[] bytes = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                Directory.CreateDirectory(saveDir);
                string path = Path.Combine(saveDir, Path.GetFileName(new Uri(url).LocalPath));
                File.WriteAllBytes(path, bytes);
                return path;
            }
        });
        Game.Mono.StartCoroutine(Deliver(task, cancel, () =>
        {
            if (task.IsCompletedSuccessfully)
            {
                callback(true, task.Result);
            }
            else
            {
                Log.Warn("Download failed:", url, task.Exception == null ? "timeout" : task.Exception.GetBaseException().Message);
                callback(false, null);
            }
        }));
    }

    /// <summary>
    /// Cancels every request in flight; none of them calls back.
    /// </summary>
    public void AbortAllRequests()
    {
        foreach (CancellationTokenSource cancel in _requests.ToArray())
        {
            cancel.Cancel();
        }
        _requests.Clear();
    }

    private void Send(Func<HttpRequestMessage> createRequest, int timeoutSeconds, Action<ResponseResult> callback)
    {
        CancellationTokenSource cancel = Begin(timeoutSeconds);
        System.Threading.Tasks.Task<ResponseResult> task = System.Threading.Tasks.Task.Run(async () =>
        {
            try
            {
                using (HttpRequestMessage request = createRequest())
                using (HttpResponseMessage response = await _client.SendAsync(request, cancel.Token))
                {
                    ResponseResult result = new ResponseResult();
                    result.statusCode = (int)response.StatusCode;
                    result.ok = response.IsSuccessStatusCode;
                    result.dataAsText = await response.Content.ReadAsStringAsync(cancel.Token);
                    if (!result.ok)
                    {
                        result.errorMessage = result.statusCode + " " + response.ReasonPhrase;
                    }
                    return result;
                }
            }
            catch (Exception e)
            {
                ResponseResult result = new ResponseResult();
                result.errorMessage = e is OperationCanceledException ? "Request timeout" : e.GetBaseException().Message;
                return result;
            }
        });
        Game.Mono.StartCoroutine(Deliver(task, cancel, () => callback(task.Result)));
    }

    private CancellationTokenSource Begin(int timeoutSeconds)
    {
        CancellationTokenSource cancel = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));
        _requests.Add(cancel);
        return cancel;
    }

    private IEnumerator Deliver(System.Threading.Tasks.Task task, CancellationTokenSource cancel, Action deliver)
    {
        do
        {
            yield return null;
        }
        while (!task.IsCompleted);
        if (!_requests.Remove(cancel))
        {
            // Aborted.
            yield break;
        }
        cancel.Dispose();
        deliver();
    }
}
