/*
 * Batch upgrade button: a price text and a button whose click invokes up_call_back, set by an
 * owner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//x10/x100 批量升级按钮
public class MultUpdate : MonoBehaviour
{
    public Text Price;
    public Button Btn;
    public Action up_call_back;

    void Awake()
    {
        // The lambda reads up_call_back at click time, so an owner may assign it after Awake.
        Btn.onClick.AddListener(() => up_call_back());
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
