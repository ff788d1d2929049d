/*
 * Moves this object three units up over one second on each click that ClickEvent reports,
 * restarting any move already running.
 */
using DG.Tweening;
using UnityEngine;

public class ClickEventTest : MonoBehaviour
{
    Tween jump;
    void Start()
    {
        ClickEvent.ClickList += click;
    }

    void OnDestroy()
    {
        ClickEvent.ClickList -= click;
    }

    private void click(Vector2 obj)
    {
		if (jump != null)
		{
			jump.Kill ();
		}
        jump = transform.DOMove(transform.position + Vector3.up * 3, 1).SetAutoKill();
    }
}
