using System;
using UnityEngine;

//二次确认
public class TwoStepsIdentified : MonoBehaviour
{
    public static Action yes;
    static WindowManager wm;

    void Awake()
    {
        wm = GetComponent<WindowManager>();
    }

    public static void Show()
    {
        wm.SwitchToShow();
    }

    public void Yes()
    {
        yes();
        wm.SwitchToHide();
    }

    public void No()
    {
        wm.SwitchToHide();
    }
}
