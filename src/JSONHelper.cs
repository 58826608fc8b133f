/*
 * Holds shared status strings as public static fields, such as OK, FAIL and DUPLICATED; the class
 * has no methods.
 */
using Newtonsoft.Json;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class JSONHelper : MonoBehaviour
{
    /// <summary>
    /// These fields are static but not const or readonly, so any code can reassign them at run
    /// time.
    /// </summary>
    public static string OK = "OK";
    public static string EMPTY_LIST = "EMPTY LIST";
    public static string NOT_EXISTS = "NOT EXISTS";
    public static string TERM_CHECK = "TERM CHECK";
    public static string SIGN_UP = "SIGN UP";
    public static string SIGN_OUT = "SIGN OUT";
    public static string DUPLICATED = "DUPLICATED";
    public static string FAIL = "FAIL";
    public static string OVERTIME_TOKEN = "OVERTIME TOKEN";
}
