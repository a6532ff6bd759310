/*
 * Keeps one FlurryAgent analytics session alive across scene loads. The first instance starts the
 * session with its key and logs a page view, and any later copy destroys itself. The static
 * logEvent methods pass events to that shared agent and do nothing before it exists. Pausing the
 * app ends the session, and resuming starts it again with the same key and a new page view.
 * Quitting ends it.
 */
using UnityEngine;
using System.Collections.Generic;

// https://github.com/flurry/flurry-unity-adapter/wiki/Creating-a-Flurry-Analytics-project

public class Flurry : MonoBehaviour {

  public string	androidKey;
  public string	iosKey;

  private string	key;

  private static FlurryAgent _flurry = null;
  
  private void Awake() {
    // A shared agent that already exists means an earlier instance owns the session, so this copy
    // removes itself.
    if (_flurry != null) {
      Destroy(gameObject);
      return;
    }
    key	= androidKey;
    if (string.IsNullOrEmpty(key)) {
      Debug.LogError("La clave de flurry no deberia ser nula");
    }
    DontDestroyOnLoad(gameObject);
    _flurry = new FlurryAgent();
    _flurry.onStartSession(key);
    _flurry.onPageView();
    transform.parent = null;
  }

  private void Start() {
    // Runs after Awake has created the agent, and reads GeneralProperties.instance, which must
    // already be set.
    string eventLogg	= "OpenGame";
    Dictionary<string, string> parameters	= new Dictionary<string, string>();
    parameters.Add("Platform", GeneralProperties.instance.platform.ToString());
    logEvent(eventLogg, parameters);
  }

  public static void logEvent(string log) {
    if (_flurry == null) {
      return;
    }
    _flurry.logEvent(log);
  }

  public static void logEvent(string log, Dictionary<string, string> parameters) {
    if (_flurry == null) {
      return;
    }
    _flurry.logEvent(log, parameters);
  }

  public void OnApplicationPause(bool pause) {
    if (_flurry == null) {
      return;
    }
    if (pause) {
      _flurry.onEndSession();
    } else {
      _flurry.onStartSession( key );
      _flurry.onPageView();
    }
  }

  public void OnApplicationQuit() {
    if (_flurry == null) {
      return;
    }
    _flurry.onEndSession();
  }
  
  /// <summary>
  /// Joins each pair as {key,value} with no separator, for example {a,1}{b,2}. An empty dictionary
  /// gives an empty string.
  /// </summary>
  public static string dictionaryToString(Dictionary<string, string> dic) {
    Dictionary<string, string>.Enumerator enumerator = dic.GetEnumerator();
    string msg = string.Empty;
    while (enumerator.MoveNext()) {
      var data = enumerator.Current;
      msg += "{" + data.Key + "," + data.Value + "}";
    }
    return msg;
  }
}
