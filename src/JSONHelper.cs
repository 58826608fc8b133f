using Newtonsoft.Json;
using UnityEngine;
using static RankingSystemController;
using static RuleTheWorldControl;
using static RuleTheWorldHelper;
using Newtonsoft.Json.Linq;

/// <summary>
/// These are shared status strings that label server replies. The fields are mutable statics, so
/// assigning one changes it for every caller.
/// </summary>
public class JSONHelper : MonoBehaviour
{
    public static string OK = "OK";
    public static string EMPTY_LIST = "EMPTY LIST";
    public static string NOT_EXISTS = "NOT EXISTS";
}
