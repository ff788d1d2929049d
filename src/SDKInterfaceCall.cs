/*
 * Bridges Unity to a native Android class through static calls. The first instance to start
 * becomes static_self and survives scene loads, and on Android only it creates the Java class
 * handle. The static methods call through that handle and catch and log any exception, including
 * the one raised when no handle exists. Update saves data and asks the native side for an exit
 * prompt on the back key.
 */
using UnityEngine;

public class SDKInterfaceCall : MonoBehaviour
{
    public string[] audio_type = new string[0];
    AndroidJavaClass jc;
    /// <summary>
    /// Set by the first Start; until then, every static call throws and the exception is logged.
    /// </summary>
    static SDKInterfaceCall static_self;
	void Start ()
	{
	    // Later instances skip this block and their jc stays null, so their Update never shows the
	    // exit prompt.
	    if (static_self == null)
	    {
	        static_self = this;
            DontDestroyOnLoad(this);
	        try
	        {
	            if (Application.platform == RuntimePlatform.Android)
	            {
	                jc = new AndroidJavaClass("com.pelrazo.yzndy.cu.MainActivity");
	            }
	        }
	        catch (System.Exception e)
	        {
                Debug.Log(e);
	        }
	    }
	}

    public static void Buy(string buyID, string name, string price)
    {
        try
        {
            static_self.jc.CallStatic("CallPay", buyID, name, price);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    public static void MoreGame()
    {
        try
        {
            static_self.jc.CallStatic("MoreGame");
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    public static void OpenUrl(string url)
    {
        try
        {
            static_self.jc.CallStatic("OpenUrl", url);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

	void Update () {
        if (Application.platform == RuntimePlatform.Android)
		{
		    // Escape键是安卓返回键
		    if (Input.GetKeyDown(KeyCode.Escape))
		    {
                if(jc!=null)
                {
                    // Data is saved before the native call, so a failing call still leaves it
                    // saved.
                    SaveDataOnExit.UseSaveData();
                    try
                    {
                        jc.CallStatic("ShowExit");
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e);
                    }
                }
            }
		}
	}

    public void MusicEnabled(string flag)
    {
        // Flag "0" stores 1 for every audio key, and any other flag stores 0; an empty audio_type
        // writes nothing.
        if (flag == "0")
            foreach (var item in audio_type)
            {
                PlayerPrefs.SetInt(item, 1);
            }
        else
            foreach (var item in audio_type)
            {
                PlayerPrefs.SetInt(item, 0);
            }
    }

    public static void ShowInputName()
    {
        try
        {
            static_self.jc.CallStatic("ShowInputName");
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    public void GameQuit()
    {
        Application.Quit();
    }
}
