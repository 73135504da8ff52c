/*
 * Runs the main menu. Start hides the loading dialog and wires the four buttons' touch-down events
 * to their handlers. On a first run it also seeds the stored progress keys, requests an
 * interstitial and starts polling Chartboost for one. Starting the game shows the loading dialog,
 * removes banners and scene objects, then loads level_6. The network callbacks pass fetched data,
 * or null, to the ad SDK's init.
 */
using UnityEngine;

public class MainMenu : PelderixAdSdk.PELDERIXNetworkHandlerDelegate
{


	public GameObject playButton;
	public GameObject moreButton;
	public GameObject rateUsButton;
	public GameObject gameCenterButton;
	public GameObject splashDialog;
	public GameObject loadingDialog;
    
	// Use this for initialization
	void Start()
	{
   
		loadingDialog.gameObject.SetActive(false); 
	    
		playButton.GetComponent<DialogButton> ().TouchDown_Click_Event += startGame;
		moreButton.GetComponent<DialogButton> ().TouchDown_Click_Event += moreGame;
		rateUsButton.GetComponent<DialogButton> ().TouchDown_Click_Event += RateUS;
		gameCenterButton.GetComponent<DialogButton> ().TouchDown_Click_Event += GameCenter;

	     // GetInt returns 0 for a missing key, so the else branch runs until FirstRun has been
	     // stored as 1.
	     if(PlayerPrefs.GetInt("FirstRun") == 1){

		}else{
            PlayerPrefs.SetInt("total_score", 0);
			PlayerPrefs.SetInt("FirstRun",1);
			PlayerPrefs.SetInt("LevelTwo",0);
			PlayerPrefs.SetInt("LevelThree",0);
			PlayerPrefs.SetInt("LevelFour",0);
			PlayerPrefs.SetInt("LevelFive",0);

			AlternateAdCall.CallInterstitialAd("MainMenu");
            
            // Polls every 0.4 seconds from 0.1 seconds in; each miss asks Chartboost to cache an
            // ad, and the first available ad is shown and stops the polling.
            InvokeRepeating ("callChartAds", 0.1f, 0.4f);
		}
	
	}

    void callChartAds(){

        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default)) {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
            CancelInvoke("callChartAds");
        }
       else
           ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
    }

	void startGame(GameObject sender){

		loadingDialog.gameObject.SetActive(true); 
		splashDialog.gameObject.SetActive (false);
		PelderixAdSdk.MelrovikAds.getInterestitial("Loading");
        
	PelderixAdSdk.MelrovikAds.destroyBanners (); 
        // Every object not tagged "loading" is destroyed before the level loads, this menu
        // included.
        DestroyAllGameObjects ();
		Application.LoadLevel ("level_6");
	}

	void moreGame(GameObject sender){
		Application.OpenURL (AdNetworkID_Android.MORE_APPS_URL);
	}

	void RateUS(GameObject sender )
	{
	
		Application.OpenURL( AdNetworkID_Android.Rate_US_URL);

	}


	void GameCenter(GameObject sender )
	{
	

		GooglePlayCenterWrapper.Instance();
		GooglePlayCenterWrapper.beginSignIn ();
	}

    public void DestroyAllGameObjects()
    {
        GameObject[] gameobjects = (GameObject[]) FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < gameobjects.Length; i++) {
            if(gameobjects[i].tag != "loading")
                Destroy(gameobjects[i]);
        }
    }
    


    public override void NetworkCallFailure(string errorMsg)
	{

		// A failed network call still initializes the ad SDK, passing null in place of data.
		PelderixAdSdk.MelrovikAds.init (null);
	}


	public override void NetworkCallSuccess(string data)
	{


		PelderixAdSdk.MelrovikAds.init (data);
	}


	void OnApplicationQuit(){

		PelderixAdSdk.MelrovikAds.onApplicationQuit ();
      
	}

	void onApplicationPause(bool isPaused){
	
      

	}

	void onApplicationResume(bool isPaused){


	}

	void initializeSDK(){


	}


	void callAds(){

	}
         
}
