/// <summary>
/// Holds string constants whose values are the five digits in their own names, grouped by their
/// first three digits, 171 to 177. Because they are const, each value is copied into the code that
/// uses it at compile time, so a changed value reaches another assembly only when that assembly is
/// rebuilt. A name and its value have to be changed together for the name to keep matching.
/// </summary>
public static class GeneralProperty
{

    public const string prop_17101 = "17101";
    public const string prop_17102 = "17102";
    public const string prop_17103 = "17103";
    public const string prop_17104 = "17104";
    public const string prop_17201 = "17201";
    public const string prop_17202 = "17202";
    public const string prop_17203 = "17203";
    public const string prop_17204 = "17204";
    public const string prop_17301 = "17301";
    public const string prop_17302 = "17302";
    public const string prop_17303 = "17303";
    public const string prop_17305 = "17305";
    public const string prop_17306 = "17306";
    public const string prop_17307 = "17307";
    public const string prop_17308 = "17308";
    public const string prop_17401 = "17401";
    public const string prop_17402 = "17402";
    public const string prop_17403 = "17403";
    public const string prop_17501 = "17501";
    public const string prop_17502 = "17502";
    public const string prop_17601 = "17601";
    public const string prop_17602 = "17602";
    public const string prop_17603 = "17603";
    public const string prop_17701 = "17701";
    public const string prop_17702 = "17702";
    public const string prop_17703 = "17703";
    public const string prop_17704 = "17704";
    public const string prop_17705 = "17705";
    public const string prop_17706 = "17706";
    public const string prop_17707 = "17707";
    public const string prop_17708 = "17708";
    
}
