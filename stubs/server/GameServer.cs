// Stand-in for the game server (its main.php) that ServerRequestManager posts to. It listens on
// 127.0.0.1 only, at the port it is given, and reads a request the way the client builds it: the
// form "request=<json>", or with "?binary=N" the N bytes of binary parts followed by the JSON,
// whose "objs" lists each part's name and length ("slen"). It answers {"result":1,"data":<the
// request's data>} in one layout for every request, as the client's mode must match its server:
// by default the binary layout (the client's default), a 4-byte big-endian JSON length, then the
// JSON, with "objs" listing the parts and the parts as they came when the request had any; when
// started for text-mode clients, the plain JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DRAVATRO.MiniJSON;

public class GameServer : IDisposable
{
    readonly HttpListener m_Listener = new HttpListener();
    readonly bool m_TextMode;
    int m_RequestCount;

    public int Port { get; private set; }
    /// <summary>The requests answered so far.</summary>
    public int RequestCount { get { return Volatile.Read(ref m_RequestCount); } }

    /// <param name="textMode">Answers plain JSON, for clients that send with binary mode off.</param>
    public GameServer(int port, bool textMode = false)
    {
        Port = port;
        m_TextMode = textMode;
        m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_Listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await m_Listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception) { context.Response.Abort(); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        MemoryStream body = new MemoryStream();
        context.Request.InputStream.CopyTo(body);
        byte[] bytes = body.ToArray();
        int binary;
        int.TryParse(context.Request.QueryString["binary"], out binary);
        string text = Encoding.UTF8.GetString(bytes, binary, bytes.Length - binary);
        if (binary == 0 && text.StartsWith("request=")) text = text.Substring("request=".Length);
        Dictionary<string, object> request = Json.Deserialize(text) as Dictionary<string, object>;
        if (request == null)
        {
            context.Response.StatusCode = 400;
            context.Response.Close();
            return;
        }
        object data;
        request.TryGetValue("data", out data);
        Dictionary<string, object> reply = new Dictionary<string, object> { { "result", 1 }, { "data", data } };
        MemoryStream answer = new MemoryStream();
        if (binary > 0)
        {
            // The client matches a part by the text after "binaryref_" in the placeholder that
            // stands for it in the data, so the parts are listed under that text.
            List<object> objs = new List<object>();
            foreach (Dictionary<string, object> part in (List<object>)request["objs"])
                objs.Add(new Dictionary<string, object> { { "name", ((string)part["name"]).Replace("binaryref_", "") }, { "slen", part["slen"] } });
            reply["objs"] = objs;
        }
        byte[] json = Encoding.UTF8.GetBytes(Json.Serialize(reply));
        if (!m_TextMode)
            answer.Write(new byte[] { (byte)(json.Length >> 24), (byte)(json.Length >> 16), (byte)(json.Length >> 8), (byte)json.Length }, 0, 4);
        answer.Write(json, 0, json.Length);
        answer.Write(bytes, 0, binary);
        Interlocked.Increment(ref m_RequestCount);
        context.Response.ContentLength64 = answer.Length;
        context.Response.Close(answer.ToArray(), false);
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
