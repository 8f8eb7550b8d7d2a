// Entry point of the host: builds the scene (or the SDK example scene with "zysdk"), then runs the
// typed commands from standard input until quit, end of input or the game asks to quit.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.InputEncoding = new UTF8Encoding(false);

            Session session = Session.Start(args.Length > 0 && args[0] == "zysdk", Console.Out);
            string line;
            while (!session.Stopped && !Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                session.Run(line);
            }
            Engine.Quit();
        }
    }
}
