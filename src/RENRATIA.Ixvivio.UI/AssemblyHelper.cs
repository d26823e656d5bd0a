using System;
using System.IO;
using System.Reflection;

namespace RENRATIA.Ixvivio.UI
{
   /// <summary>
   /// Loads the assemblies that the host cannot find from the folder of the plug-in's own assembly.
   /// </summary>
   internal class AssemblyHelper
   {
      private static readonly string PluginFolder = Path.GetDirectoryName(typeof(AssemblyHelper).Assembly.Location);

      public void ResolveAssemblies()
      {
         AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
      }

      public void UnRegister()
      {
         AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
      }

      private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
      {
         var path = Path.Combine(PluginFolder, new AssemblyName(args.Name).Name + ".dll");
         return File.Exists(path) ? Assembly.LoadFrom(path) : null;
      }
   }
}
