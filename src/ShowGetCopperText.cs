/*
 * On destruction, shows a floating text with a quarter of getCopper, at least 1.
 */
using UnityEngine;
using MainScene;

public class ShowGetCopperText : MonoBehaviour {
    public static double getCopper;

    void OnDestroy()
    {
        string s;
        double m = getCopper / 4;

        if (m < 1) {
            m = 1;
        }

        // The check uses getCopper, not the quarter. Above the threshold, scientific notation is
        // used; otherwise the quarter is floored, so 10 shows 2.
        if (getCopper > ConstantValues.SWITCHING_NUMBER_DISPLAY) {
            s = m.ToString(ConstantValues.SCIENTIFIC_NOTATION);
        } else {
            s = (System.Math.Floor(m)).ToString();
        }

        DamageFloatText.TextInfoHit(1, this.gameObject,s );
    }
}
