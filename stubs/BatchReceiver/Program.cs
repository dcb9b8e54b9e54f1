/*
 * Stand-in for the BatchReceiver web service, which can't be had here: a SOAP 1.1 server on
 * 127.0.0.1 that answers SendBatch(UserUID, Source, Filename, BatchData) as the generated proxy in
 * PELTENEXWeb/BatchReceiver.cs calls it. Each accepted batch is kept in the store folder under the
 * SHA-256 of its bytes; a batch whose bytes are already there is answered as a duplicate, and a
 * UserUID missing from the provider list is refused.
 *
 * Usage: BatchReceiver [--port 8731] [--providers 1,2] [--store folder]
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

static class Program
{
    const string ServiceNs = "https://api.exampleco.example/";
    const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

    static int Main(string[] args)
    {
        int port = 8731;
        HashSet<int> providers = new HashSet<int> { 1 };
        string store = Path.Combine(AppContext.BaseDirectory, "store");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--providers": providers = new HashSet<int>(args[i + 1].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse)); break;
                case "--store": store = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Directory.CreateDirectory(store);

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"BatchReceiver listening on http://127.0.0.1:{port}/BatchReceiver.asmx, providers {string.Join(",", providers)}, store {store}");

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Handle(context, providers, store);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Request failed: " + ex.Message);
                Reply(context, 500, Fault(ex.Message));
            }
        }
    }

    static void Handle(HttpListenerContext context, HashSet<int> providers, string store)
    {
        if (context.Request.HttpMethod != "POST")
        {
            Reply(context, 405, Fault("Only SOAP POST requests are served"));
            return;
        }
        XDocument request;
        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            request = XDocument.Parse(reader.ReadToEnd());

        XNamespace ns = ServiceNs;
        XElement call = request.Descendants(ns + "SendBatch").FirstOrDefault();
        if (call == null)
        {
            Reply(context, 500, Fault("Unknown operation"));
            return;
        }
        int userUID = int.Parse((string)call.Element(ns + "UserUID"));
        string source = (string)call.Element(ns + "Source");
        string filename = (string)call.Element(ns + "Filename");
        byte[] data = Convert.FromBase64String((string)call.Element(ns + "BatchData") ?? "");

        string answer = SendBatch(userUID, data, providers, store);
        Console.WriteLine($"SendBatch user {userUID} from {source}: {filename} ({data.Length} bytes) -> {answer}");
        Reply(context, 200, Envelope(new XElement(ns + "SendBatchResponse", new XElement(ns + "SendBatchResult", answer))));
    }

    static string SendBatch(int userUID, byte[] data, HashSet<int> providers, string store)
    {
        if (!providers.Contains(userUID))
            return $"Error: Provider not found for user {userUID}, batch rejected.";

        string hash = Convert.ToHexString(SHA256.HashData(data));
        string path = Path.Combine(store, hash + ".batch");
        if (File.Exists(path))
            return "Error: this batch is a duplicate of one already uploaded.";

        File.WriteAllBytes(path, data);
        return "Uploaded";
    }

    static XDocument Envelope(XElement body)
    {
        XNamespace soap = SoapNs;
        return new XDocument(new XDeclaration("1.0", "utf-8", null),
            new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SoapNs),
                new XElement(soap + "Body", body)));
    }

    static XDocument Fault(string message)
    {
        return Envelope(new XElement("{" + SoapNs + "}Fault",
            new XElement("faultcode", "soap:Server"), new XElement("faultstring", message)));
    }

    static void Reply(HttpListenerContext context, int status, XDocument doc)
    {
        byte[] body = Encoding.UTF8.GetBytes(doc.Declaration + doc.ToString(SaveOptions.DisableFormatting));
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
