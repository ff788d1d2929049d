/*
 * Runs a UI reveal on a mask. PlayAnim shows a number and fades in the mask and then the text. It
 * slides the panels L and R to L_xy and R_xy, then fades everything out and deactivates the
 * object. The panels' starting positions are captured on the first PlayAnim and restored at the
 * start of each later one. BackX, Back, HideText and HideImage each run the last part of the same
 * sequence or hide things at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MaskAnim : MonoBehaviour {
    public Text text;
    public Image mask;
    public GameObject L;public Vector2 L_xy;
    public GameObject R;public Vector2 R_xy;

    /// <summary>
    /// These are the panels' positions from before any tween has moved them.
    /// </summary>
    private Vector2 log_pos_l, log_pos_r;
    private bool once = true;
    private void PlayAnim(int cp)
    {
        if (once)
        {
            log_pos_l = L.GetComponent<RectTransform>().anchoredPosition;
            log_pos_r = R.GetComponent<RectTransform>().anchoredPosition;
            once = false;
        }
        // The reset is needed because an earlier run leaves the panels at L_xy and R_xy.
        L.GetComponent<RectTransform>().anchoredPosition = log_pos_l;
        R.GetComponent<RectTransform>().anchoredPosition = log_pos_r;

        text.text = cp.ToString();
        // Order: the mask fades to white in 0.8 s, the text fades to black in 0.8 s, both panels
        // slide for 1 s, then text and mask fade out together in 0.5 s, about 3.1 s in all.
        mask.DOColor(Color.white, 0.8f).SetEase(Ease.InOutSine)
        .OnComplete(delegate () {
            text.DOColor(Color.black, 0.8f)
                .SetEase(Ease.InOutSine)
                .OnComplete(delegate () {
                    // Only R's tween has a completion callback; both slides last 1 s, so they end
                    // together.
                    L.GetComponent<RectTransform>().DOAnchorPos(L_xy, 1f);
                    R.GetComponent<RectTransform>().DOAnchorPos(R_xy, 1f)
                                                   .OnComplete(delegate () {
                                                       text.DOColor(Color.clear, 0.5f)
                                                           .OnComplete(delegate () {
                                                               text.color = Color.clear;
                                                           });

                                                       mask.DOColor(Color.clear, 0.5f)
                                                           .OnComplete(delegate () {
                                                               mask.color = Color.clear;
                                                               // Deactivation follows the mask fade, not the text
                                                               // fade; both take 0.5 s.
                                                               this.gameObject.SetActive(false);
                                                           });
                                                   });
                });
        });
    }

    /// <summary>
    /// back_x
    /// </summary>
    void BackX()
    {
        // Skips the fade-in and runs the slide and fade-out stages of PlayAnim.
        L.GetComponent<RectTransform>().DOAnchorPos(L_xy, 1f);
        R.GetComponent<RectTransform>().DOAnchorPos(R_xy, 1f)
                                       .OnComplete(delegate () {
                                           text.DOColor(Color.clear, 0.5f)
                                               .OnComplete(delegate () {
                                                   text.color = Color.clear;
                                               });

                                           mask.DOColor(Color.clear, 0.5f)
                                               .OnComplete(delegate () {
                                                   mask.color = Color.clear;
                                                   this.gameObject.SetActive(false);
                                               });
                                       });
    }

    /// <summary>
    /// back
    /// </summary>
    void Back()
    {
            // Skips straight to the 0.5 s fade-out of text and mask.
            text.DOColor(Color.clear, 0.5f)
                .OnComplete(delegate () {
                    text.color = Color.clear;
                });

        mask.DOColor(Color.clear, 0.5f)
            .OnComplete(delegate () {
                mask.color = Color.clear;
                this.gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// hide text
    /// </summary>
    void HideText()
    {
        // Hides the text at once with no tween.
        text.color = Color.clear;
    }


    /// <summary>
    /// hide image
    /// </summary>
    void HideImage()
    {
        // Hides the mask at once and deactivates the object, leaving the text color as it is.
        mask.color = Color.clear;
        this.gameObject.SetActive(false);
    }
}
