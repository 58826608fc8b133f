// Stand-in for the game's server: an HTTP server on loopback answering the Loading scene's posts,
// with its users kept in a JSON file (an array of user records) that can be edited by hand.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

public class GameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string usersFile;
    readonly TimeSpan tokenAge;

    /// <summary>Serves at url (say http://localhost:5080/); tokens older than tokenAge are renewed.</summary>
    public GameServer(string url, string usersFile, TimeSpan tokenAge)
    {
        this.usersFile = usersFile;
        this.tokenAge = tokenAge;
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose() => listener.Close();

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            var reply = Encoding.UTF8.GetBytes(Answer(context.Request.Url.AbsolutePath.Trim('/'), form).ToString());
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }

    JObject Answer(string url, NameValueCollection form)
    {
        string code = JSONHelper.OK, subCode = "", subMessage = "";
        var data = new JObject();
        try
        {
            var users = File.Exists(usersFile) ? JArray.Parse(File.ReadAllText(usersFile)) : new JArray();
            var user = (JObject)users.FirstOrDefault(u => url == "Signup" || url == "Login_v2"
                ? (string)u["st_UserPlayerId"] == form["st_UserPlayerId"] : (string)u["st_UserToken"] == form["st_UserToken"]);
            var name = form["st_UserDevilkingName"];
            var nameTaken = users.Any(u => (string)u["st_UserDevilkingName"] == name);
            switch (url)
            {
                case "Signup":
                case "Login_v2":
                    if (user == null)
                    {
                        user = new JObject { ["st_UserPlayerId"] = form["st_UserPlayerId"], ["st_UserDevilkingName"] = "", ["it_TermAgree"] = 1, ["it_UserTutorialWatch"] = 0, ["it_UserDevilkingRank"] = 0 };
                        users.Add(user);
                        code = JSONHelper.SIGN_UP;
                    }
                    else if (url == "Signup")
                        code = JSONHelper.DUPLICATED;
                    else if ((bool?)user["bl_SignOut"] == true)
                        code = JSONHelper.SIGN_OUT;
                    else if ((string)user["st_UserDevilkingName"] == "")
                        code = JSONHelper.SIGN_UP;
                    else
                    {
                        if (form["it_TermAgree"] == "1")
                            user["it_TermAgree"] = 1;
                        code = (int)user["it_TermAgree"] == 1 ? JSONHelper.OK : JSONHelper.TERM_CHECK;
                    }
                    if (code != JSONHelper.DUPLICATED && code != JSONHelper.SIGN_OUT)
                        data["st_UserToken"] = NewToken(user);
                    break;
                case "DuplicateCheck":
                    code = nameTaken ? JSONHelper.DUPLICATED : JSONHelper.OK;
                    break;
                case "DevilkingNameSet":
                    if (nameTaken)
                        code = JSONHelper.DUPLICATED;
                    else
                        user["st_UserDevilkingName"] = name;
                    break;
                case "Loading_v2":
                    if ((string)user["st_UserDevilkingName"] == "")
                    {
                        code = JSONHelper.NOT_EXISTS;
                        break;
                    }
                    if ((DateTime)user["dt_TokenTime"] + tokenAge < DateTime.UtcNow)
                    {
                        subCode = JSONHelper.OVERTIME_TOKEN;
                        subMessage = NewToken(user);
                    }
                    data = (JObject)user.DeepClone();
                    data.Remove("st_UserPlayerId");
                    data.Remove("st_UserToken");
                    break;
                case "SignOut":
                    if ((string)user["st_UserDevilkingName"] == name)
                    {
                        user["bl_SignOut"] = true;
                        user["st_SignOutReason"] = form["st_SignOutReason"];
                    }
                    else
                        code = JSONHelper.FAIL;
                    break;
            }
            File.WriteAllText(usersFile, users.ToString());
        }
        catch (Exception)
        {
            code = JSONHelper.FAIL;
        }
        return new JObject { ["Header"] = new JObject { ["Code"] = code, ["SubCode"] = subCode, ["SubMessage"] = subMessage }, ["Data"] = data };
    }

    static string NewToken(JObject user)
    {
        user["dt_TokenTime"] = DateTime.UtcNow;
        return (string)(user["st_UserToken"] = Guid.NewGuid().ToString("N"));
    }
}
