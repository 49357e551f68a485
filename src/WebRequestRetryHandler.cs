/*
 * Queues failed form posts per URI and resends them one at a time, waiting longer after each
 * failure. The component stays disabled, so Update does not run, until Retry is called. Its
 * enabled flag doubles as IsError and is cleared once the pending packet count reaches zero. Each
 * Update either polls the single request in flight or starts the next queued post once the wait
 * has passed, then stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebRequestRetryHandler : MonoBehaviour, IWebRequestRetryHandler
{
    private const float RETRY_OFFSET_MIN = 5f;
    private const float RETRY_OFFSET_MAX = 50f;

    private int m_failCount = 0;
    /// <summary>
    /// Count of queued posts across all URIs.
    /// </summary>
    private int m_packetsToSend = 0;
    private Dictionary<string, Requests> m_pendingRequests = new Dictionary<string, Requests>();

    /// <summary>
    /// Real time at which the next send may start; -1 allows it at once.
    /// </summary>
    private float m_nextRequestTime = -1f;

    private class Requests
    {
        public Requests()
        {
            www = null;
            DataList = new List<WWWForm>();
        }

        public WWW www
        {
            get;
            set;
        }

        public List<WWWForm> DataList
        {
            get;
            private set;
        }
    }

    private static WebRequestRetryHandler s_instance = null;
    public static WebRequestRetryHandler Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = (new GameObject("WebRequestRetryHandler")).AddComponent<WebRequestRetryHandler>();
                DontDestroyOnLoad(s_instance.gameObject);
                // Starts disabled, so IsError is false until the first Retry.
                s_instance.enabled = false;
            }

            return s_instance;
        }
    }

    public bool IsError
    {
        get { return enabled; }
    }

    public string ErrorMessage
    {
        get { return "Could not send data to server (e.g. highscores, replays, etc...). Maybe your internet connection was lost. If you want to submit all your highscores, then please wait until all packets are sent.\n" + m_failCount + " failed attempts\n" + m_packetsToSend + " packets to send\nnext attempt in " + (int)(m_nextRequestTime - Time.realtimeSinceStartup) + "s"; }
    }

    /// <summary>
    /// Records one failed post. With p_isUseLatest set, the URI's in-flight request and queued
    /// forms are dropped and the count is reduced, so only this newest form remains.
    /// </summary>
    public void Retry(string p_uri, WWWForm p_data, bool p_isUseLatest)
    {
        enabled = true;

        ++m_failCount;
        ++m_packetsToSend;

        if (!m_pendingRequests.ContainsKey(p_uri))
        {
            m_pendingRequests.Add(p_uri, new Requests());
        }

        if (p_isUseLatest)
        {
            if (m_pendingRequests[p_uri].www != null)
                m_pendingRequests[p_uri].www.Dispose();
            m_pendingRequests[p_uri].www = null;
            m_packetsToSend -= m_pendingRequests[p_uri].DataList.Count;
            m_pendingRequests[p_uri].DataList.Clear();
        }

        m_pendingRequests[p_uri].DataList.Add(p_data);
    }

    private void Update()
    {
        // Breaking after the first active or newly started request keeps at most one request in
        // flight, served in dictionary order.
        foreach (var item in m_pendingRequests)
        {
            Requests lRequests = item.Value;

            if (lRequests.www != null)
            {
                if (lRequests.www.isDone)
                {
                    if (!String.IsNullOrEmpty(lRequests.www.error))
                    {
                        lRequests.www.Dispose();
                        lRequests.www = null;
                        // The wait grows with the failure count and is capped: 3 failures give
                        // min(50, 15) = 15 s, and from 10 failures on it is 50 s.
                        m_nextRequestTime = Time.realtimeSinceStartup + Mathf.Min(RETRY_OFFSET_MAX, RETRY_OFFSET_MIN * m_failCount);
                        ++m_failCount;
                    }
                    else
                    {
                        lRequests.www.Dispose();
                        lRequests.www = null;
                        --m_packetsToSend;
                        m_failCount = 0;
                        m_nextRequestTime = Time.realtimeSinceStartup;

                        // On success the sent form is removed; the URI's next form starts on a
                        // later Update.
                        if (lRequests.DataList.Count > 0)
                            lRequests.DataList.RemoveAt(0);

                        if (m_packetsToSend == 0)
                            enabled = false;
                    }
                }
                break;
            }
            else if (lRequests.DataList.Count > 0 && m_nextRequestTime <= Time.realtimeSinceStartup)
            {
                lRequests.www = new WWW(item.Key, lRequests.DataList[0]);
                break;
            }
        }
    }
}
