// Stand-in for the game's web server: the command line start (`--data DIR [--url URL]`).
using System;
using Microsoft.Extensions.Hosting;

public static class Program
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data"), url = Array.IndexOf(args, "--url");
        if (data < 0 || data + 1 >= args.Length)
        {
            Console.Error.WriteLine("usage: Server --data DIR [--url URL]");
            Environment.Exit(1);
        }
        var app = GameServer.Create(args[data + 1], url >= 0 && url + 1 < args.Length ? args[url + 1] : null);
        app.Start();
        Console.WriteLine("Server: listening on " + string.Join(", ", app.Urls) + ", data in " + args[data + 1]);
        app.WaitForShutdown();
    }
}
