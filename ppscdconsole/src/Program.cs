/*
 * Registers an assembly resolver, checks that ppcd.config exists in the working directory, then
 * deploys the configured workspace file to the destination server. Success or failure is printed,
 * and the program waits for Enter before finishing.
 */
using System;
using System.IO;
using ppscd.Configuration;

namespace ppscdconsole
{
    internal class Program
    {
        static Program()
        {
            // The static constructor runs before Main, so the handler is registered before any
            // ppscd type is loaded.
            AppDomain.CurrentDomain.AssemblyResolve += ppscd.AssemblyLoader.AssemblyResolve;
        }

        private static void Main(string[] args)
        {
            // HandleError ends the process, so execution stops here before any settings are read.
            if (!File.Exists("ppcd.config"))
                HandleError(new FileNotFoundException("Can't find ppcd.config"));

            Console.WriteLine("Destination server is " + PerformancePointSettings.Current.DestinationServer);
            try
            {
                var contentDeployer = new ppscd.ContentDeployer();
                contentDeployer.Deploy(PerformancePointSettings.Current.WorkspaceFile);
                Console.WriteLine("Deploy successfully finished");
                Console.ReadLine();
            }
            catch (Exception e)
            {
                HandleError(e);
            }
        }

        private static void HandleError(Exception e)
        {
            Console.WriteLine();
            Console.WriteLine("ERROR: " + e.Message);
            Console.WriteLine();
            if (e.InnerException != null)
                Console.WriteLine(e.InnerException);
            Console.WriteLine(e.StackTrace);
            Console.ReadLine();
            // Exit code 1 lets calling scripts detect a failed deploy.
            Environment.Exit(1);
        }
    }
}
