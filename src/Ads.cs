/*
 * Shows full-screen interstitial ads from a singleton that survives scene loads. Start picks the
 * ad unit by platform, creates the ad with its event handlers and starts a load. From then on, the
 * ad's events and Update loop through loading, showing and reloading. Callers only ask for a show
 * through the static showInterstitial, which sets a flag that Update acts on once an ad has
 * loaded.
 */
using System;

using UnityEngine;

using GoogleMobileAds.Api;
public class Ads : MonoBehaviour {

    private const string GOOGLE_PLAY_AD_ID = "YOUR_AD_UNIT_ID";
    private const string AMAZON_AD_ID = "YOUR_AD_UNIT_ID";
    /// <summary>
    /// Seconds after an accepted request during which further requests are ignored.
    /// </summary>
    private const float NO_SPAM_TIME = 12.0f;

    private static Ads instance;
    private InterstitialAd interstitial;
    private AdRequest request;
    private bool needShow=false;
    private float showTime=0;
    private float _nextShowAllowTime;
    private string adId;
    /// <summary>
    /// Seconds since the last load started; Update starts a new load once this passes 15.
    /// </summary>
    private float loading;
    private bool loaded;

    void Awake(){
     if (instance != null){
            Destroy(gameObject);
            return;
        }
        instance=this;
        DontDestroyOnLoad(gameObject);

        _nextShowAllowTime = 0;

        transform.parent = null;
    }

	// Use this for initialization
	void Start () {
        adId = GeneralProperties.instance.platform == GeneralProperties.EPlatform.googlePlay?GOOGLE_PLAY_AD_ID : AMAZON_AD_ID;
		inicializaAds ();
		createInterstitial ();
	}


	private void inicializaAds()
	{
        interstitial = new InterstitialAd(adId);
		interstitial.AdLoaded+=AdLoaded;
		interstitial.AdClosed+=AdClosed;
		interstitial.AdFailedToLoad+=AdFailedToLoad;
		interstitial.AdOpened+=AdOpened;
	}

    /// <summary>
    /// The throttle applies even when no ad is loaded: a request at 5 s blocks all others until 17
    /// s.
    /// </summary>
    public static void showInterstitial() {
        if (Time.time < instance._nextShowAllowTime) {
            return;
        }

        instance._nextShowAllowTime = Time.time + NO_SPAM_TIME;
        instance.needShow=true;
        instance.showTime=Time.time;
    }

	// Update is called once per frame
	void Update () {
		if (loaded) {
			if (needShow) {
				needShow=false;
				// A request more than a second old is dropped: asked at 5 s but loaded at 7 s, 7 -
				// 1 < 5 fails and the ad is not shown.
				if (Time.time-1<showTime) {
					interstitial.Show ();
					// Negative infinity keeps Update from reloading while the ad is on screen;
					// AdClosed starts the next load.
					loading = float.NegativeInfinity;
				}
			}
		} else if (loading > 15f) {
			createInterstitial ();
		} else {
			loading += Time.deltaTime;
		}
	}

	private void createInterstitial()
	{
		request = new AdRequest.Builder()
			.AddTestDevice("YOUR_TEST_DEVICE_ID_1")  // My test device.
			.AddTestDevice("YOUR_TEST_DEVICE_ID_2")  // My test device.
			.Build ();
		interstitial.LoadAd (request);
		loading = 0;
	}

	public void AdLoaded (object sender, System.EventArgs args)
	{
		Debug.Log ("AD LOADED event received.");
		loaded = true;
	}
	public void AdClosed (object sender, System.EventArgs args)
	{
		Debug.Log ("AD CLOSED event received.");
		createInterstitial ();
	}
	public void AdFailedToLoad (object sender, System.EventArgs args)
	{
		Debug.Log ("AD FAILED To LOAD event received.");
		// Retries after 10 seconds, before Update's 15-second timeout on the same load would fire.
		StartCoroutine(Util.functionWithDelay(createInterstitial, 10));
	}
	public void AdOpened (object sender, System.EventArgs args)
	{
		Debug.Log ("AD OPENED event received.");
		loaded = false;


	}

}
