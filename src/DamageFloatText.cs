using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating numbers: type 0 is the hero's hit (at this object), type 1 is copper (at go).
/// </summary>
public class DamageFloatText : MonoBehaviour
{
    public GameObject HitText;
    public GameObject CopperText;

    static DamageFloatText self;

    void Awake()
    {
        self = this;
    }

    public static void TextInfoHit(int type, GameObject go, string text)
    {
        GameObject ft = Instantiate(type == 0 ? self.HitText : self.CopperText);
        ft.transform.SetParent(self.transform);
        ft.transform.position = type == 0 ? self.transform.position : go.transform.position;
        ft.GetComponent<Text>().text = text;
        ft.transform.DOMove(ft.transform.position + Vector3.up, 0.8f);
        Destroy(ft, 1);
    }
}
