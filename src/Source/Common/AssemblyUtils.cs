/*
 * Hooks AppDomain assembly resolution so that a reference normal probing can't find is looked up
 * by file name in another folder. A static flag keeps the handler from being added twice.
 */
using System;
using System.IO;
using System.Reflection;

namespace Telrivio.Common
{
    public static class AssemblyUtils
    {
        private static bool resolveAttached;

        // Lets the assemblies of the service's folder, the one above the executable's, be loaded
        public static void EnsureCurrentDomainAssemblyResolveAttached()
        {
            if (resolveAttached)
                return;
            resolveAttached = true;
            AppDomain.CurrentDomain.AssemblyResolve += ResolveFromServiceFolder;
        }

        private static Assembly ResolveFromServiceFolder(object sender, ResolveEventArgs args)
        {
            // Only the simple name is used, so a request for "Mono.Options, Version=..." becomes
            // ../Mono.Options.dll; if that file is missing the handler returns null and the load
            // fails as usual.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
