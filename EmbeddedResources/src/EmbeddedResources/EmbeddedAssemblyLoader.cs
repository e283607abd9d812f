using System;
using System.IO;
using System.Reflection;

namespace EmbeddedResources
{
    internal sealed class EmbeddedAssemblyLoader
    {
        private static readonly System.Reflection.Assembly resourceAssembly;

        static EmbeddedAssemblyLoader()
        {
            // Both handlers are attached before Assembly.Load below, so that load request is
            // answered by OnAssemblyResolve.
            System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(EmbeddedResources.EmbeddedAssemblyLoader.OnResourceResolve);
            System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(EmbeddedResources.EmbeddedAssemblyLoader.OnAssemblyResolve);
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(executingAssembly);
            EmbeddedResources.EmbeddedAssemblyLoader.resourceAssembly = System.Reflection.Assembly.Load(resourceName);
        }

        /// <summary>
        /// Empty on purpose; calling it only forces the static constructor to run once.
        /// </summary>
        internal static void Bootstrap()
        {
        }

        private static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			string resourceName = EmbeddedResources.EmbeddedAssemblyLoader.GetResourceName(executingAssembly);
			// Only the name-plus-ampersand assembly is served from the embedded resource;
			// returning null leaves every other name to normal probing.
			if (args.Name.StartsWith(resourceName))
            {
                System.IO.Stream stream = executingAssembly.GetManifestResourceStream(resourceName);
                byte[] assemblyBytes = StreamDecoder.Decode(97L, stream);
                return System.Reflection.Assembly.Load(assemblyBytes);
            }
            return null;
        }

        private static string GetResourceName(System.Reflection.Assembly assembly)
        {
            string name = assembly.FullName;
            int commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }
            return name + '&';
        }

        private static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs args)
        {
            if (EmbeddedResources.EmbeddedAssemblyLoader.resourceAssembly != null)
            {
                string[] resourceNames = EmbeddedResources.EmbeddedAssemblyLoader.resourceAssembly.GetManifestResourceNames();
                for (int i = 0; i < resourceNames.Length; i++)
                {
                    if (resourceNames[i] == args.Name)
                    {
                        return EmbeddedResources.EmbeddedAssemblyLoader.resourceAssembly;
                    }
                }
                return null;
            }
            // Reached only when resourceAssembly is null, so this also returns null.
            return EmbeddedResources.EmbeddedAssemblyLoader.resourceAssembly;
        }
    }
}
