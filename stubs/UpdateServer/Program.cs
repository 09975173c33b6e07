// Runs the stand-in update server: UpdateServer.exe <data folder> [port]. Stops at the end of standard input.
using System;

namespace UpdateServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: UpdateServer.exe <data folder> [port]");
                return 2;
            }
            using (StandInServer server = new StandInServer(args[0]))
            {
                int port = server.Start(args.Length > 1 ? int.Parse(args[1]) : 0);
                Console.WriteLine("listening 127.0.0.1:" + port);
                while (Console.ReadLine() != null)
                {
                }
            }
            return 0;
        }
    }
}
