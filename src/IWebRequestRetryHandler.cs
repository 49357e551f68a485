/*
 * Retries a request by URI with its form data and a use-latest flag.
 */
using UnityEngine;

/// <summary>
/// Interface for handling Laboratory web request retries.
/// </summary>
public interface IWebRequestRetryHandler
{
  void Retry(string p_uri, WWWForm p_data, bool p_isUseLatest);
}
