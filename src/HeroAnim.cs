using UnityEngine;

public class HeroAnim : MonoBehaviour {
    private Animator anim;
    void Start()
    {
        // Subscribes to the static click event and never unsubscribes.
        ClickEvent.ClickList += onClick;
        anim = this.GetComponent<Animator>();
    }

    void onClick(Vector2 obj)
    {
        anim.SetTrigger("Attack");
    }
}
