using UnityEngine;

//窗口开关, 自身保持激活
public class WindowManager : MonoBehaviour
{
    public GameObject Panel;

    public void SwitchToShow()
    {
        Panel.SetActive(true);
    }

    public void SwitchToHide()
    {
        Panel.SetActive(false);
    }
}
