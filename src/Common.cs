/*
 * Holds scene-wide settings and helpers. It picks the UI font and language from the system
 * language, posts a notification when the app is paused and clears it on resume, and asks before
 * quitting when Escape is pressed on Android. It starts or ends a round by toggling and animating
 * the start object. Awake publishes the instance; Start then caches the main camera and
 * GameManager, hides the start object and starts background music. It also exposes fixed store,
 * share and leaderboard strings, the camera's edge coordinates, and two static numeric helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Common : MonoBehaviour {

	public const int SPECIAL_BLOCK_UNLOCK_NUM = 49;
	/// <summary>
	/// Object ids carry their type above the thousands; GetObjectType divides by this factor, so id
	/// 101005 gives type 101, OBJECT_TYPE_SPECIAL_BLOCK.
	/// </summary>
	public const int OBJECT_TYPE_COMPUTE_FACTOR = 1000;
	public const int OBJECT_TYPE_UNLOCK_BLOCK = 100;
	public const int OBJECT_TYPE_SPECIAL_BLOCK = 101;

	private static Common instance;
	public static Common GetInstance()
	{
		return instance;
	}

	[SerializeField]
	Font CN_Font;
	[SerializeField]
	Font EN_Font;
	private Font currentFont;
	/// <summary>
	/// When false, Awake uses EN_Font and does not call SetLanguage, whatever the system language
	/// is.
	/// </summary>
	[SerializeField] private bool changeFont = true;

	void Awake()
	{
		instance=this;

		HEPlatform.CleanNotification();
		if(!changeFont)
		{
			currentFont=EN_Font;
			return;
		}

		// All three Chinese variants select zh-CN and CN_Font; any other system language keeps
		// EN_Font.
		if(Application.systemLanguage == SystemLanguage.ChineseSimplified
			|| Application.systemLanguage == SystemLanguage.ChineseTraditional
			|| Application.systemLanguage == SystemLanguage.Chinese)
		{
			HESingleton<Localizatron>.Instance.SetLanguage("zh-CN");
			currentFont=CN_Font;
		}
		else
		{
			currentFont=EN_Font;
		}
	}
	
	/// <summary>
	/// Unity passes true when the app goes to the background and false when it returns, so the
	/// notification is posted on leaving and cleared on coming back.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		// Push Notification.
		if(paused)
		{
			int id = 19;

			bool alert = true;

			HEPlatform.NotificationMessage(HESingleton<Localizatron>.Instance.Translate("pullMessage", null, null), id, alert);
		}
		else //on resume
		{
			HEPlatform.CleanNotification();
		}
	}

	private bool isInAppOpen;
	public bool IsInAppOpen
	{
		get
		{
			return isInAppOpen;
		}
	}

	public float startTextTime=2.5f;

	public NoStopModel noStopModel;

	public bool deleteAll;
	public bool skipNewGuide;

	Camera mainCamera;
	GameManager gameManager;

	string otherGameUrl="https://play.google.com/store/apps/developer?id=Example+Studio";
	public string OtherGameUrl
	{
		get
		{
			return otherGameUrl;
		}
	}
	
	string appId="com.examplestudio.SolarTrek";
	public string AppId
	{
		get
		{
			return appId;
		}
	}
	
	string urlToShare="http://share.examplestudio.example/?appid=YOUR_APP_ID";
	public string UrlToShare
	{
		get
		{
			return urlToShare;
		}
	}
	
	
	string rankId="YOUR_LEADERBOARD_ID";
	public string RankId
	{
		get
		{
			return rankId;
		}
	}
	
	string endShareKey="endShare";
	public string EndShareKey
	{
		get
		{
			return endShareKey;
		}
	}

	string facebookHomeUrl="https://www.facebook.com/examplestudio";
	string sinaHomeUrl="http://weibo.com/u/0000000000";

	public Font CurrentFont
	{
		get
		{
			return currentFont;
		}
	}

	public string playerTag;

	public GameObject initObj;

	// Use this for initialization
	void Start () {

		mainCamera=Camera.main;
		gameManager=GameManager.GetInstance();

		// Runs before InitStartObj and the music, so the guide is skipped before anything else
		// starts.
		if(skipNewGuide)
		{
			gameManager.SkipGuide();
		}

		InitStartObj();

		AudioManager.instance.PlayBackGroundMusic();
	}
	
	// Update is called once per frame
	void Update () {

		// The dialog opens on each Escape press; QuitCallBack receives the index of the chosen
		// button.
		if(Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			string title = HESingleton<Localizatron>.Instance.Translate("quitTitle", null, null);
			string msg = HESingleton<Localizatron>.Instance.Translate("quitMsg", null, null);
			string ok = HESingleton<Localizatron>.Instance.Translate("quitOK", null, null);
			string cancel = HESingleton<Localizatron>.Instance.Translate("quitCancel", null, null);
			
			HEPlatform.ShowDialog(QuitCallBack, title, msg, string.Empty, ok, cancel);
		}
	}
	
	/// <summary>
	/// Index 1 is OK and quits the application; index 2 and any other value leave the game running.
	/// </summary>
	void QuitCallBack(int selectedIndex) 
	{
		switch (selectedIndex) 
		{
		case 1:
			//ok
			Application.Quit();
			break;
		case 2:
			break;
		}
	}

	public void InitStartObj()
	{
		initObj.SetActive(false);
	}

	public void EndGame()
	{
		noStopModel.InitAll();
		initObj.GetComponent<InitObj>().ActiveAnim();
	}

	/// <summary>
	/// The start text appears startTextTime seconds later through Invoke, but it is not scheduled
	/// on a retry.
	/// </summary>
	public void StartObj()
	{
		initObj.SetActive(true);
		initObj.GetComponent<InitObj>().StartGame();

		if(GameManager.GetInstance().gameStatus!=GameManager.gameStatusEnum.Retry)
		{
			Invoke("StartText", startTextTime);
		}
	}

	void StartText()
	{
		UIManager.instance.ActiveStartText();
	}

	//get the left right and bottom
	public Dictionary<string, float> getCameraBoundary()
	{
		// Assumes an orthographic camera, where orthographicSize is half the view height. With
		// size 5, aspect 0.5625 and the camera at the origin this gives bottomY -5, halfWidth
		// 2.8125, rightX 2.8125 and leftX -2.8125. No top edge is returned.
		float bottomY=mainCamera.transform.position.y-mainCamera.orthographicSize;
		float halfWidth=mainCamera.orthographicSize*mainCamera.aspect;
		float rightX=mainCamera.transform.position.x+halfWidth;
		float leftX=mainCamera.transform.position.x-halfWidth;

		Dictionary<string, float> boundary=new Dictionary<string,float>();
		boundary.Add("bottomY", bottomY);
		boundary.Add("rightX", rightX);
		boundary.Add("leftX", leftX);
		return boundary;
	}

	public static int GetObjectType(int serverId)
	{
		// Integer division truncates, so every id below 1000 gives type 0.
		return serverId/OBJECT_TYPE_COMPUTE_FACTOR;
	}

	public string GetHomeUrl()
	{
		// Simplified Chinese selects the Sina page; every other language gets the Facebook page.
		if(HESingleton<Localizatron>.Instance.GetCurrentLanguage().Equals("zh-CN"))
		{
			return sinaHomeUrl;
		}
		else
		{
			return facebookHomeUrl;
		}
	}

	public static double GetTodayStartSecond()
	{
		DateTime epoch = new DateTime(1970, 1, 1);
		TimeSpan intervalTime = DateTime.Now.Subtract(epoch);
		// Seconds elapsed since local midnight: at 10:30:15 this is 36000+1800+15 = 37815.
		// Subtracting it from the floored seconds since the 1970 epoch gives the start of today on
		// the local clock.
		double passedSecond=DateTime.Now.Hour*3600+DateTime.Now.Minute*60+DateTime.Now.Second;
		return Math.Floor(intervalTime.TotalSeconds)-passedSecond;
	}
}
