/*
 * Stores the entered name in SetUserName.input, cut to its first five characters when longer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserNameProxy : MonoBehaviour
{
    public void InputUserName(string name)
    {
        if(name.Length>5)
        {
            SetUserName.input = name.Substring(0, 5);
        }
        else
        {
            SetUserName.input = name;
        }
    }
}
