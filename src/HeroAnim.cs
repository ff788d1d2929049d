using UnityEngine;

public class HeroAnim : MonoBehaviour {
    private Animator anim;
    void Start()
    {
        // Subscribes to the static click event; OnDestroy unsubscribes.
        ClickEvent.ClickList += onClick;
        anim = this.GetComponent<Animator>();
    }

    void OnDestroy()
    {
        ClickEvent.ClickList -= onClick;
    }

    void onClick(Vector2 obj)
    {
        anim.SetTrigger("Attack");
    }
}
