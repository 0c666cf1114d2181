// A small replacement for Wikipedia's extracts query, which can't be reached here:
// /w/api.php?action=query&prop=extracts&format=json&exchars=N&titles=T. It listens on 127.0.0.1 only and
// answers from the page files beside it (the title, with '_' for each space, .html), cut to N characters
// of text, in the JSON shape of that query; a title with no file is answered as missing.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

public class WikiServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();

    public WikiServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public string Url { get; private set; }

    public void Dispose()
    {
        listener.Close();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            var query = context.Request.QueryString;
            bool extracts = context.Request.Url.AbsolutePath == "/w/api.php" && query["action"] == "query" && query["prop"] == "extracts" && query["titles"] != null;
            byte[] body = Encoding.UTF8.GetBytes(extracts ? Answer(query["titles"], int.Parse(query["exchars"] ?? "1200")) : "{}");
            context.Response.StatusCode = extracts ? 200 : 404;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private static string Answer(string title, int chars)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Wikipedia", title.Replace(' ', '_') + ".html");
        JsonData page = new JsonData();
        page["ns"] = 0;
        page["title"] = title;
        if (File.Exists(file))
        {
            page["pageid"] = Math.Abs(title.GetHashCode() % 100000);
            page["extract"] = Cut(File.ReadAllText(file).Trim(), chars);
        }
        else
        {
            page["missing"] = "";
        }
        JsonData pages = new JsonData();
        pages[File.Exists(file) ? page["pageid"].ToString() : "-1"] = page;
        JsonData answer = new JsonData();
        answer["batchcomplete"] = "";
        answer["query"] = new JsonData();
        answer["query"]["pages"] = pages;
        return answer.ToJson();
    }

    // Keeps the first chars characters of text outside the tags, then an ellipsis.
    private static string Cut(string html, int chars)
    {
        int count = 0;
        for (int i = 0; i < html.Length; i++)
        {
            if (html[i] == '<') i = html.IndexOf('>', i);
            else if (++count > chars) return html.Substring(0, i).TrimEnd() + "...</p>";
        }
        return html;
    }
}
