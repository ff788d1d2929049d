/*
 * Mutes or unmutes a group of audio sources and stores the choice in PlayerPrefs under audio_type.
 * A stored 1 means off and 3 means on, and a key that was never set reads as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioToggle : MonoBehaviour {
    public AudioSource[] AudioList;
    public bool isOn;
    public string audio_type;
    public Toggle togUI;
    // Use this for initialization
    void Start () {
        // A 0 (never set) turns audio on but leaves togUI as it is. A 1 turns audio off and ticks
        // togUI. Any other value turns audio on and unticks togUI.
        if(PlayerPrefs.GetInt(audio_type)==0){
            AudioON();
        }else if(PlayerPrefs.GetInt(audio_type)==1){
            AudioOFF();
            togUI.isOn=true;
        }else{
            AudioON();

            togUI.isOn = false;
        }
	}

    public void AudioON() {
        foreach (AudioSource audio in AudioList)
        {
            audio.volume = 1;
        }
        PlayerPrefs.SetInt(audio_type, 3);
    }
    public void AudioOFF() {
        foreach (AudioSource audio in AudioList)
        {
            audio.volume = 0;
        }
        PlayerPrefs.SetInt(audio_type, 1);
    }

    public void Toggle() {
        if (isOn)
        {
            AudioOFF();
            isOn = false;
        }
        else {
            AudioON();
            isOn = true;
        }
    }
}
