/*
 * Downloads the listed client libraries from the configured site collection and loads them. It can
 * load all of them up front, or one at a time on request through a handler whose signature fits
 * the runtime's assembly-resolve event.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Net;

namespace ppscd
{
    public class AssemblyLoader
    {
        /// <summary>
        /// Only these simple names are ever downloaded; the resolve handler returns null for any
        /// other name.
        /// </summary>
        public static string[] Assemblies =
            new string[] {
                "Microsoft.PerformancePoint.Scorecards.Client",
                "Microsoft.PerformancePoint.Scorecards.DesignerPlugins",
                "Microsoft.PerformancePoint.Scorecards.DesignerWorkspace",
                "Microsoft.PerformancePoint.Scorecards.Common",
                "Microsoft.PerformancePoint.Scorecards.Designer.Framework",
                "Microsoft.SharePoint.Client",
                "Microsoft.SharePoint.Client.Runtime"
            };
        public static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyName = args.Name.Split(',')[0];
            if (Assemblies.Contains(assemblyName))
            {
                return Load(assemblyName);

            }

            // Returning null tells the runtime that this handler cannot supply the assembly.
            return null;
        }

        public static Assembly Load(string assemblyName)
        {
            Console.WriteLine("Downloading assembly " + assemblyName);
            // Reading PerformancePointSettings.Current here deserializes ppcd.config on first use.
            // The file is saved in the working directory as the simple name plus .dll and replaces
            // any earlier copy.
            string url = Configuration.PerformancePointSettings.Current.SiteCollectionUrl + "/_layouts/ppsma/1033/DesignerInstall/" + assemblyName + ".dll.deploy";
            WebClient client = new WebClient();
            // Requests run with the current process user's network credentials.
            client.Credentials = CredentialCache.DefaultNetworkCredentials;
            client.DownloadFile(url, assemblyName + ".dll");
            return Assembly.LoadFrom(assemblyName + ".dll");
        }
        public static void LoadAssemblies()
        {
            // Loads in array order; a failed download throws and skips the rest.
            foreach (string assembly in Assemblies)
            {
                Load(assembly);
            }

        }

    }
}
