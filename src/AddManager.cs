using UnityEngine;


public class AddManager : CSingleton<AddManager>
{
    public bool isReadySupersonic = false;
    public bool _completedContinueAdd = false;
    public bool _completedExtraHeart = false;


    void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start ()
    {
        Debug.Log("Add Manager Start()");


       string appKey = string.Empty;


#if UNITY_ANDROID
        appKey = "IRONSOURCE_ANDROID_APP_KEY";
#else
         appKey = "IRONSOURCE_IOS_APP_KEY";
#endif

        string id = SystemInfo.deviceUniqueIdentifier;
        IronSource.Agent.setUserId(id);

        IronSource.Agent.init (appKey,IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        // The first interstitial is loaded here; showInterstial loads the next one.
        IronSource.Agent.loadInterstitial();

        //interstitial
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccessEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        // Rewarded Video
        IronSourceEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        IronSourceEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoShowFailEvent;

        Debug.Log("inicio el add manager");

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}



    
    
    public void showInterstial()
    {

        if (IronSource.Agent.isInterstitialReady())
        {
         
            IronSource.Agent.showInterstitial();
            IronSource.Agent.loadInterstitial();
        }
        
    }

    public void addReward(string reward_video)
    {
        if (CGame.Inst._showingAdd)
        {
            Debug.Log("allready showing ad");
            return;
        }
        Debug.Log("entre a addReward " + reward_video);
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            Debug.Log("video available");
            IronSource.Agent.showRewardedVideo(reward_video);
            CAudioManager.Inst.PauseAll();
            Debug.Log("set time scale to 0");
            Time.timeScale = 0;
            CGame.Inst._showingAdd = true;
            if (reward_video == "ContinueReward")
            {
                _completedContinueAdd = false;
            }
            if (reward_video == "ExtraHeart")
            {
                _completedExtraHeart = false;
            }
        }
        else
        {
            Debug.Log("no video available");
        }
    }
    
    
    void InterstitialAdClickedEvent()
    {
    }




    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }



    ///interstitial add events
    /************* Interstitial AdInfo Delegates *************/
    void InterstitialInitSuccessEvent()
    {
        Debug.Log("I got InterstitialInitSuccessEvent");
        IronSource.Agent.loadInterstitial();
    }

    void InterstitialReadyEvent()
    {
        Debug.Log("I got InterstitialReadyEvent");
    }

    void InterstitialLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("I got InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
    }

    void InterstitialInitFailEvent(IronSourceError error)
    {
        Debug.Log("I got InterstitialInitFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    void InterstitialShowSuccessEvent()
    {
        Debug.Log("I got InterstitialShowSuccessEvent");
    }

    void InterstitialShowFailEvent(IronSourceError error)
    {
        Debug.Log("I got InterstitialShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    void InterstitialAdOpenedEvent()
    {
        Debug.Log("I got InterstitialAdOpenedEvent");
    }

    void InterstitialAdClosedEvent()
    {
        Debug.Log("I got InterstitialAdClosedEvent");
    }


    ///rewarded video add events
    /************* RewardedVideo AdInfo Delegates *************/
    void RewardedVideoInitSuccessEvent()
    {
        Debug.Log("I got RewardedVideoInitSuccessEvent");
    }

    //Invoked when the Video Ad availability has changed.
    void VideoAvailabilityChangedEvent(bool canShowAd)
    {
        Debug.Log("I got VideoAvailabilityChangedEvent, value = " + canShowAd);
    }

    // Indicates an error when the video ad experince has failed to initialize.
    void RewardedVideoInitFailEvent(IronSourceError error)
    {
        Debug.Log("I got RewardedVideoInitFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    // Invoked when the Rewarded Video ad view has opened.
    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("I got RewardedVideoAdOpenedEvent");
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        Debug.Log("enter RewardedVideoAdRewardedEvent");

        Debug.Log(ssp.getRewardName() as object);

        Debug.Log("set time scale to 1");
        Time.timeScale = 1;
        CAudioManager.Inst.ResumeAll();
        if (ssp.getPlacementName() == "ContinueReward")
        {
            CGame.Inst._showingAdd = false;
            _completedContinueAdd = true;
            Debug.Log("give ContinueReward");
        }
        else if (ssp.getPlacementName() == "ExtraHeart")
        {
            CGame.Inst._showingAdd = false;
            _completedExtraHeart = true;
            CGame.Inst.ContinueWithExtraHeart();
            Debug.Log("give ExtraHeart");
        }

        Debug.Log(ssp.getPlacementName());
    }

    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("I got RewardedVideoAdClosedEvent");
        // Closed with or without a reward, the game runs again.
        Time.timeScale = 1;
        CAudioManager.Inst.ResumeAll();
        CGame.Inst._showingAdd = false;
    }

    void VideoStartEvent()
    {
        Debug.Log("I got VideoStartEvent");
    }

    void VideoEndEvent()
    {
        Debug.Log("I got VideoEndEvent");
    }
    void RewardedVideoShowFailEvent(IronSourceError error)
    {
        Debug.Log("I got RewardedVideoShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        Time.timeScale = 1;
        CAudioManager.Inst.ResumeAll();
        CGame.Inst._showingAdd = false;
    }

    public bool IsRewardedVideoAvailable()
    {
        if (CGame.Inst.IsInternetAvailable() == false)
            return false;

        return IronSource.Agent.isRewardedVideoAvailable();
    }
}
