/*
 * Exposes the language read-only; with no setter here, it stays at zh_cn.
 */
using UnityEngine;

public static class LanguageSwitching {
    static Language _language;
    public static Language language
    {
        get
        {
            return _language;
        }
    }
    public enum Language
    {
        zh_cn,
        en_us
    }
}
