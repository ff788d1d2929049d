/*
 * While this object runs the coroutine, it sends an "Attack" animator message with no argument
 * every 10 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestZipPNGRead : MonoBehaviour
{
	void Start ()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        while(true)
        {
            SpriteAnimator.SendAnimatorMessage("Attack", null);
            Debug.Log("Play");
            yield return new WaitForSeconds(10);
        }
    }
}
