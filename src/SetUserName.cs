/*
 * Lets the player enter a name and filters it before storing it in StartCommand.UserName. Start
 * builds a character trie from the Keypass config, and CheckName walks it so that each listed word
 * becomes an asterisk. input is set from outside; FixedUpdate copies it into the Name label, or
 * restores the placeholder text when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using MainScene;
using UnityEngine.UI;
using GProtocol;
using PartnerConfig;

public class SetUserName : MonoBehaviour
{

    static SetUserName self;
    static WindowManager wm;

    /// <summary>
    /// Trie node for one character. is_end marks the last character of a listed word, and
    /// next_layer is null when the config has no deeper keys.
    /// </summary>
    class Key
    {
        public Key(string k, bool e, Dictionary<string, Key> nl)
        {
            key = k;
            is_end = e;
            next_layer = nl;
        }
        public string key { get; private set; }
        public bool is_end { get; private set; }
        public Dictionary<string, Key> next_layer { get; private set; }
    }
    private Dictionary<string, Key> zero_layer;
    public Text Name;
    public Text flotText;
    /// <summary>
    /// Written by other code; only this class reads it.
    /// </summary>
    public static string input { private get; set; }
    private string saveflotText;

    void Awake()
    {
        self = this;

        wm = self.GetComponent<WindowManager>();

        input = string.Empty;
        // The placeholder text is kept so it can be restored when input is emptied.
        saveflotText = flotText.text;
    }

    void Start()
    {
        Keypass.Keypass kp = ReadProtoBuffConfig.ReadDataConfig<Keypass.Keypass>("Keypass");
        zero_layer = MakeTable(kp);
    }

    void FixedUpdate()
    {
        if (input == string.Empty)
        {
            this.Name.text = string.Empty;
            flotText.text = saveflotText;
        }
        else
        {
            this.Name.text = input;
            flotText.text = string.Empty;
        }
    }

    Dictionary<string, Key> MakeTable(Keypass.Keypass layer)
    {
        Dictionary<string, Key> table = new Dictionary<string, Key>();
        foreach (Keypass.Key item in layer.keys)
        {
            // Recurses into each non-empty next layer, so the trie is as deep as the config's
            // nesting.
            if (item.next_layer != null && item.next_layer.keys.Count > 0)
            {
                table[item.key] = new Key(item.key, item.is_end, MakeTable(item.next_layer));
            }
            else table[item.key] = new Key(item.key, item.is_end, null);
        }
        return table;
    }

    /// <summary>
    /// Walks the trie per character; a completed word becomes one asterisk, while characters of an
    /// unfinished match are kept.
    /// </summary>
    string CheckName(string name)
    {
        string sc = string.Empty;
        string part = string.Empty;
        Dictionary<string, Key> table = zero_layer;
        // Example with the single listed word "ab": "xaby" becomes "x*y", while "xac" stays "xac"
        // because the "a" is kept when "c" does not continue the match.
        foreach (char c in name)
        {
            string s = c.ToString();
            if (table != zero_layer && !table.ContainsKey(s))
            {
                // On a miss the matched characters are kept and the current character is checked
                // again as a word start.
                sc += part;
                part = string.Empty;
                table = zero_layer;
            }
            if (table.ContainsKey(s))
            {
                if (table[s].is_end)
                {
                    sc += "*";
                    part = string.Empty;
                    table = zero_layer;
                }
                else
                {
                    table = table[s].next_layer;
                    part += s;
                }
            }
            else
            {
                table = zero_layer;
                sc += s;
            }
        }
        return sc + part;
    }

    public static void Show()
    {
        wm.SwitchToShow();
    }

    public void UpdateUsetName()
    {
        // Stores the filtered text, not the raw input.
        StartCommand.UserName = CheckName(input);
    }
}
