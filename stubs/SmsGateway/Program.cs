// Stand-in for the SMS operator's HTTP API: keeps the messages it is sent and reports each one's status.
// Usage: SmsGatewayStandIn [--port 8081] [--data <folder>] [--delay <seconds>]
// POST (form) or GET /sms.do: to + message (+ from, username, password, api_id) sends -> "OK:<id>:QUEUED";
// status=<id> asks -> "OK:<id>:QUEUED", or "OK:<id>:DELIVERED" once <delay> seconds passed or it was asked before.
// Errors: "ERROR:<text>". Each message is appended to <folder>/sms.txt and read back from it at start.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

int port = 8081; string data = "sms-data"; double delay = 3;
for (int i = 0; i + 1 < args.Length; i += 2)
    switch (args[i])
    {
        case "--port": port = int.Parse(args[i + 1]); break;
        case "--data": data = args[i + 1]; break;
        case "--delay": delay = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
    }
Directory.CreateDirectory(data);
string plik = Path.Combine(data, "sms.txt");
var sms = new ConcurrentDictionary<string, Sms>();
if (File.Exists(plik))
    foreach (var l in File.ReadAllLines(plik))
    {
        var p = l.Split('\t');
        if (p.Length >= 5) sms[p[0]] = new Sms(p[0], new DateTime(long.Parse(p[1]), DateTimeKind.Utc), p[2], p[3], Uri.UnescapeDataString(p[4]));
    }
int nastepny = sms.Count;
object zapis = new object();

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"SMS gateway stand-in on http://127.0.0.1:{port}/sms.do, messages in {Path.GetFullPath(plik)}");
while (true)
{
    var ctx = listener.GetContext();
    string odp;
    try { odp = Obsluz(ctx.Request); }
    catch (Exception ex) { odp = "ERROR:" + ex.Message; }
    byte[] b = Encoding.UTF8.GetBytes(odp);
    ctx.Response.ContentType = "text/plain; charset=utf-8";
    ctx.Response.OutputStream.Write(b);
    ctx.Response.Close();
}

string Obsluz(HttpListenerRequest req)
{
    if (req.Url!.AbsolutePath != "/sms.do") return "ERROR:NOT_FOUND";
    var f = HttpUtility.ParseQueryString(req.Url.Query);
    if (req.HasEntityBody) f.Add(HttpUtility.ParseQueryString(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd()));
    if (f["status"] is string id)
    {
        if (!sms.TryGetValue(id, out var s)) return "ERROR:NOT_FOUND";
        lock (s)
        {
            if (s.Zapytany || (DateTime.UtcNow - s.Czas).TotalSeconds >= delay) s.Status = "DELIVERED";
            s.Zapytany = true;
            Console.WriteLine($"status {id}: {s.Status}");
            return $"OK:{id}:{s.Status}";
        }
    }
    string to = f["to"] ?? "", tresc = f["message"] ?? "";
    if (to.Length == 0 || !to.All(char.IsDigit)) return "ERROR:BAD_NUMBER";
    if (tresc.Length == 0) return "ERROR:EMPTY_MESSAGE";
    lock (zapis)
    {
        var s = new Sms((++nastepny).ToString(), DateTime.UtcNow, to, f["from"] ?? "", tresc);
        sms[s.Id] = s;
        File.AppendAllText(plik, $"{s.Id}\t{s.Czas.Ticks}\t{s.Do}\t{s.Od}\t{Uri.EscapeDataString(s.Tresc)}\n");
        Console.WriteLine($"sms {s.Id} to {to} from '{s.Od}' user '{f["username"]}': {tresc}");
        return $"OK:{s.Id}:{s.Status}";
    }
}

class Sms(string id, DateTime czas, string to, string od, string tresc)
{
    public string Id = id, Do = to, Od = od, Tresc = tresc, Status = "QUEUED";
    public DateTime Czas = czas;
    public bool Zapytany;
}
