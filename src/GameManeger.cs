/*
 * Runs one level. It counts a displayed timer down from one minute and mirrors AS_Bullet.oldPoints
 * as the score. When the level-load time reaches tempTime, it schedules game over. The end screens
 * freeze time, save scores to PlayerPrefs and hook DialogButton click events to handlers that show
 * the loading dialog, hide the HUD and destroy scene objects before loading another scene.
 */
using UnityEngine;

public class GameManeger : MonoBehaviour {
	
	public Transform Goal;
	public Camera gunCam;
	public GameObject levelComp;
	public GameObject gameOver;
	public GameObject gameTimer;
	public GameObject timerDialog;
	public GameObject loadingDialog;
	public GameObject scoreDialog;
	public GameObject gORetryBtn;
	public GameObject gOHomeBtn;
	public GameObject nLnextLevelBtn;
	public GameObject nLRetryBtn;
	public GameObject gameOverBestScoreText;
	public GameObject gameOverYourScoreText;
	public AudioClip deadSound;
	public AudioClip levelCompSound;
	public GameObject textofPoints;
	/// <summary>
	/// These fields drive only the displayed countdown; the moment of game over comes from
	/// Time.timeSinceLevelLoad against tempTime.
	/// </summary>
	float minutes = 1;
	float seconds;
	float miliseconds;
	
	public int levelNo = 1;
	/// <summary>
	/// Keeps the end-screen sound to one play even if the end handlers run more than once.
	/// </summary>
	bool playOnce = true;
	bool killedPlayer = true;
	int timer ;
	int tempTime = 60;
	string levelName = "Level_1";
	
	void Start () 
	{
		// Static points and Time.timeScale outlive scene loads, and the end screens set the time
		// scale to 0, so both are reset here.
		AS_Bullet.oldPoints = 0;
		Time.timeScale = 1f;
		if(levelNo == 1)
		{
			levelName = "Level_1";
			minutes = 1;
			tempTime= 60;
		}
		gameOver.SetActive(false);
		timerDialog.SetActive(true);
		scoreDialog.SetActive(true);
		loadingDialog.SetActive(false);
		FPSInputController.levelComplete = true;
		FPSInputController.pauseBool = false;
		
	}
	
	void Update () 
	{
		GameTimer();
	}
	private void GameTimer()
	{
		timer = (int) Time.timeSinceLevelLoad;
		// Game over is scheduled 1.5 s later, in scaled time, from each frame whose whole-second
		// level time equals tempTime.
		if(timer ==  tempTime)
		{
			Invoke("boolGameOver",1.5f);
		}
		else if(miliseconds <= 0)
		{
			if(seconds  <= 0)
			{
				minutes--;
				seconds = 59;
			}
			else if(seconds >= 0)
			{
				seconds--;	
			}
			miliseconds = 100;
			
		}
		miliseconds -= Time.deltaTime * 100;
		gameTimer.GetComponent<TextMesh>().text = string.Format("{0}:{1}", ((int) minutes),  ((int)seconds));
		increasePoints();
		
	}
	private void boolGameOver()
	{
		gameOver.SetActive(true);
		GameOver();
		timerDialog.SetActive(false);
		scoreDialog.SetActive(false);
		FPSInputController.levelComplete = false; 
		killedPlayer = false;
		if(gunCam != null)
			Destroy(gunCam);
		// A zero time scale freezes timeSinceLevelLoad and the countdown until Start resets it.
		Time.timeScale = 0;
		if(playOnce)
		{
			audio.PlayOneShot(deadSound);
			playOnce = false;
		}
		if(GameObject.Find("UnityAds"))
		{
			GameObject.Find("UnityAds").SendMessage("ShowUnityVideo");
		}
	}
	
	private void boolCompleteLevel()
	{
		// Sets the PlayerPrefs flag of the level after levelNo; levels 4 and 5 both set LevelFive.
		if(levelNo == 1)
			PlayerPrefs.SetInt("LevelTwo", 1);
		else if(levelNo == 2)
			PlayerPrefs.SetInt("LevelThree", 1);
		else if(levelNo == 3)
			PlayerPrefs.SetInt("LevelFour", 1);
		else if(levelNo == 4)
			PlayerPrefs.SetInt("LevelFive", 1);
		else if(levelNo == 5)
			PlayerPrefs.SetInt("LevelFive", 1);
		
		levelComp.SetActive(true);
		LevelComplete();
		timerDialog.SetActive(false);
		scoreDialog.SetActive(false);
		FPSInputController.levelComplete = false; 
		killedPlayer = false;
		if(gunCam != null)
			Destroy(gunCam);
		Time.timeScale = 0;
		if(playOnce)
		{
			audio.PlayOneShot(levelCompSound);
			playOnce = false;
		}
		//code to show screens and make buttons
	}
	
	private void LevelComplete()
	{
		nLnextLevelBtn.GetComponent<DialogButton>().TouchDown_Click_Event += NextLevel;
		nLRetryBtn.GetComponent<DialogButton>().TouchDown_Click_Event += RetryGame;
	}
	
	private void GameOver()
	{
		// Missing keys read as 0, so the first positive score becomes best_score and starts
		// total_score.
		int bestScore = PlayerPrefs.GetInt("best_score");
		int totalScore = PlayerPrefs.GetInt("total_score");
		if(AS_Bullet.oldPoints > bestScore)
		{	
			PlayerPrefs.SetInt("best_score", AS_Bullet.oldPoints);
		}
		gameOverYourScoreText.GetComponent<TextMesh>().text = string.Format(string.Empty+ AS_Bullet.oldPoints);
		
		gameOverBestScoreText.GetComponent<TextMesh>().text = string.Format(string.Empty+ PlayerPrefs.GetInt("best_score"));
		PlayerPrefs.SetInt("total_score", totalScore+AS_Bullet.oldPoints);
		// Each call adds another handler; the sender argument is ignored by these handlers.
		gORetryBtn.GetComponent<DialogButton>().TouchDown_Click_Event += RetryGame;
		gOHomeBtn.GetComponent<DialogButton>().TouchDown_Click_Event += HomeScreen;
		
	}
	private void NextLevel(GameObject sender)
	{
		loadingDialog.SetActive(true);
		hideEveryElelment();
		
		Application.LoadLevel("splash");	
	}
	public void RetryGame(GameObject sender)
	{
		loadingDialog.SetActive(true);
		hideEveryElelment();
		Application.LoadLevel("level_6");
		
	}
	
	public void HomeScreen(GameObject sender)
	{
		loadingDialog.SetActive(true);
		hideEveryElelment();
		Application.LoadLevel("Splash");
	}
	
	private void increasePoints()
	{
		textofPoints.GetComponent<TextMesh>().text = string.Format(string.Empty + AS_Bullet.oldPoints);
	}
	
	private void hideEveryElelment()
	{
		scoreDialog.SetActive(false);
		timerDialog.SetActive(false);
		scoreDialog.SetActive(false);
		gameOverBestScoreText.SetActive(false);
		gameOverYourScoreText.SetActive(false);
		gameOver.SetActive(false);
		gameTimer.SetActive(false);
		DestroyAllGameObjects();
	}
	public void DestroyAllGameObjects()
	{
		// FindObjectsOfType returns only active objects; every one not tagged loading is destroyed
		// at the end of the frame.
		GameObject[] gameObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
		for(int i =0; i< gameObjects.Length; i++)
		{
			if(gameObjects[i].tag != "loading")
				Destroy(gameObjects[i]);
		}
	}
	
}
