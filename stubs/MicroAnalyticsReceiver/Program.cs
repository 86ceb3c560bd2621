// Stand-in for the micro-analytics endpoint (the maker's server): prints each pack of events POSTed to it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Listens on http://127.0.0.1:PORT/ (the first argument, or a free port) and answers every request 200.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 0;
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Console.WriteLine(new StreamReader(context.Request.InputStream).ReadToEnd());
            context.Response.Close();
        }
    }
}
