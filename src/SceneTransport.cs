/*
 * Two static dictionaries, one for ints and one for strings, carry keyed values between scenes.
 * They last as long as the program, so Initialize clears both.
 */
using System.Collections.Generic;

/// <summary>
/// What one scene hands to the next.
/// </summary>
public class SceneTransport
{
    private static Dictionary<string, int> it_ValueList = new Dictionary<string, int>();
    private static Dictionary<string, string> st_ValueList = new Dictionary<string, string>();

    public static void Initialize()
    {
        it_ValueList.Clear();
        st_ValueList.Clear();
    }

    public static void setInt(string st_Key, int it_Value)
    {
        it_ValueList[st_Key] = it_Value;
    }

    public static void setString(string st_Key, string st_Value)
    {
        st_ValueList[st_Key] = st_Value;
    }

    public static int getInt(string st_Key)
    {
        // A key that was never set throws KeyNotFoundException rather than returning 0.
        return it_ValueList[st_Key];
    }

    public static string getString(string st_Key)
    {
        return st_ValueList[st_Key];
    }
}
