/*
 * Keeps the first-recharge window's instance and WindowManager in statics so that other code can
 * hide it or show Success without a reference; Awake must run before either call.
 */
using UnityEngine;

public class FirstRecharge : MonoBehaviour
{
    public GameObject Success;

    static FirstRecharge self;
    static WindowManager wm;

    void Awake()
    {
        self = this;
        wm = GetComponent<WindowManager>();
    }

    //首充礼包不再显示
    public static void Hide()
    {
        wm.SwitchToHide();
    }

    public static void BuySuccess()
    {
        self.Success.SetActive(true);
    }
}
