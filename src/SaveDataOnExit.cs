using System;
using UnityEngine;

public class SaveDataOnExit : MonoBehaviour
{
    public static Action ExitCallBack;

    public static void UseSaveData()
    {
        // Set by StartCommand once the models are loaded.
        if (ExitCallBack != null)
            ExitCallBack();
    }

    void OnApplicationQuit()
    {
        UseSaveData();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
            UseSaveData();
    }
}
