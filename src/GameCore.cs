using UnityEngine;

/// <summary>
/// Persistent singleton; the first instance wins and later copies remove themselves in Awake.
/// </summary>
public class GameCore : MonoBehaviour
{
    public static GameCore instance = null;

    public AssetsHolder assetsHolder;
    public SceneRunner sceneRunner;
    public CameraFlow cameraFlow;
    public GameObject headObj;
    public PlayerController playerController;
    public AnaliticsSender analitics;
    public FPSCounter fpsCounter;
    public GvrViewer gvrViewer;

    public float soundVolume = 0.5f;                // manual volume of sounds
    public float musicVolume = 0.5f;                // manual volume of music


    static string android_id = string.Empty;

    public int GetFreeVersionLockScore()
    {
        return PlayerController.GLOBAL_EXPIRIENCE[Configuration.level_to_lock];
    }

    public bool FreeVersionLocked()
    {
        return playerController.globalScore > GetFreeVersionLockScore();
    }

    public bool FreeVersionLocked(int score)
    {
        return score > GetFreeVersionLockScore();
    }

    public bool IsVRAvailable()
    {
        return !SystemInfo.deviceModel.Contains("iPad");
    }

    void Awake()
    {
        // A second GameCore, for example from reloading the scene, is destroyed with its object so
        // instance keeps pointing at the first one.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);

        analitics.SendEvent(AnaliticsEventConstructor.GetRunEvent());
        // VR starts on only where IsVRAvailable allows it, so an iPad never begins in split view.
        gvrViewer.VRModeEnabled = IsVRAvailable();
    }

    void Start()
    {	
        // Prefs are loaded before the app start event is sent and before AppsFlyer starts.
        Configuration.LoadPlayerPrefs();
        analitics.SendEvent(AnaliticsEventConstructor.GetAppstartEvent());
        AppsFlyerInit();
    }

	void Update()
	{
		for (int i = 0; i < Input.touchCount; ++i)
		{
			if (Input.touches[i].phase == TouchPhase.Ended)
			{
                // On devices without VR a tap does nothing, so the viewer stays in mono.
                if (!IsVRAvailable())
                    break;

                // Each ended touch flips the mode, so two fingers lifted in the same frame flip it
                // twice.
                gvrViewer.VRModeEnabled = !gvrViewer.VRModeEnabled;
                analitics.SendEvent(AnaliticsEventConstructor.GetVRModeEvent(gvrViewer.VRModeEnabled));
            }
        }
	} 

	void AppsFlyerInit()
	{
		AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID(Application.bundleIdentifier);
		AppsFlyer.setAndroidIdData(GetAndroidId());
	}

	public static string GetAndroidId()
	{
		// The id is cached after the first lookup, so the Java calls run only once unless they
		// return empty. Off Android there is no Java bridge and the id stays empty.
		if (string.IsNullOrEmpty(android_id) && Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
			android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");        
		}
		return android_id;
	}
}
