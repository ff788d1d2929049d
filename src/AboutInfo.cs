/*
 * Passes a URL from the UI to SDKInterfaceCall.OpenUrl.
 */
using UnityEngine;

public class AboutInfo : MonoBehaviour {

    public void openUrl(string url)
    {
        SDKInterfaceCall.OpenUrl(url);
    }
}
