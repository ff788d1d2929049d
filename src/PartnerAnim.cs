/*
 * Shows a partner as an instanced show sprite or, when Death is set, as an optional death sprite,
 * both parented to this object. Init creates the sprites once. FixedUpdate then matches their
 * visibility to the Show and Death flags on every physics step, so other code only changes the
 * flags, and Remove clears both. OnAttack plays the show sprite's Attack animation and hands the
 * completion callback to its SpriteAnimator.
 */
using MainScene;
using System;
using UnityEngine;

public class PartnerAnim : MonoBehaviour {
    public string id;
    public bool Show;
    public bool Death;

    public GameObject ShowSprite;
    public GameObject DeathSprite;

    /// <summary>
    /// Set after Init's first run with Show on. Later Init calls do nothing, even if Show or Death
    /// change.
    /// </summary>
    private bool isPlayer;
    private SpriteAnimator subSpriteAnim;
    private GameObject subSprite;
    private GameObject subdeathSprite;

    public static event Action<string> CallAction;

    public void Init()
    {
        // Init does nothing while Show is false, so the sprites are only built once the partner is
        // shown.
        if (Show && !isPlayer)
        {
            if (subSprite == null)
            {
                subSprite = Instantiate(ShowSprite);
                subSprite.transform.SetParent(transform);
                // Only the show sprite has its scale reset to 1; the death sprite keeps the scale
                // SetParent gives it.
                subSprite.transform.localScale = new Vector3(1, 1, 1);
                subSprite.transform.localPosition = Vector3.zero;

                subSpriteAnim = subSprite.GetComponent<SpriteAnimator>();

                if (DeathSprite != null)
                {
                    subdeathSprite = Instantiate(DeathSprite);
                    subdeathSprite.transform.SetParent(transform);
                    subdeathSprite.transform.localPosition = Vector3.zero;
                    subdeathSprite.SetActive(false);
                }
            }
            if (Death)
            {
                subSprite.SetActive(false);
                if (subdeathSprite != null)
                {
                    subdeathSprite.SetActive(true);
                }
            }
            isPlayer = true;
        }
    }
    void FixedUpdate()
    {
        // Death takes priority: the death sprite is shown and the show sprite hidden, whatever
        // Show says.
        if (Death) {
            if (subSprite != null) {
                subSprite.SetActive(false);
            }
            if (subdeathSprite != null) {
                subdeathSprite.SetActive(true);
            }
        } else {
            // When the partner is alive, Show decides the show sprite's final state in the same
            // step.
            if (subSprite != null) {
                subSprite.SetActive(true);
            }
            if (subdeathSprite != null) {
                subdeathSprite.SetActive(false);
            }
            if (Show)
            {
                if (subSprite != null) {
                    subSprite.SetActive(true);
                }
            }
            else if (subSprite != null) {
                subSprite.SetActive(false);
            }
        }
    }

    public void Remove()
    {
        Show = false;
        Death = false;
    }

    /// <summary>
    /// Nothing happens before Init has created the sprite. The callback replaces any earlier
    /// onComplete on the animator.
    /// </summary>
    public void OnAttack(Action oncomplete)
    {
        if (subSpriteAnim != null)
        {
            subSpriteAnim.onComplete = oncomplete;
            SpriteAnimator.SendAnimatorMessage("Attack",subSpriteAnim);
        }
    }

    public void ShowDeathEffect(){

    }
}
