// Stand-in for the controller device (see ControllerServer.cs): the console program that serves it.
// Usage: mono Controller.exe PORT
using System;

namespace ControllerStandIn
{
    public class Program
    {
        public static int Main(string[] args)
        {
            int nPort;
            if (args.Length < 1 || !int.TryParse(args[0], out nPort))
            {
                Console.WriteLine("usage: Controller PORT");
                return 1;
            }
            ControllerServer server = new ControllerServer();
            server.Start(nPort);
            Console.WriteLine("controller stand-in " + server.sModelName + " listening on 127.0.0.1:" + server.Port + "; Ctrl+C stops it");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
