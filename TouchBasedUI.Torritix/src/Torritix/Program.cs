/*
 * Starts the WPF application after installing an assembly resolver that loads TouchBasedUI.Common
 * from a path built from the executing assembly's location.
 */
using System;
using System.Reflection;

namespace TouchBasedUI.Torritix
{
    static class Program
    {
        [STAThread]
        public static int Main()
        {

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Main itself references no App type, so the resolver is attached before App's types
            // are loaded.
            return RunApp();
        }

        private static int RunApp()
        {
            var app = new App();
            app.InitializeComponent();
            return app.Run();
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName assemblyName = new AssemblyName(args.Name);
            if (assemblyName.Name == "TouchBasedUI.Common")
            {
                string curDir = Assembly.GetExecutingAssembly().Location;

                // Removes the last six characters and appends tc.dll, so a location ending in
                // Run.exe becomes one ending in Rtc.dll.
                curDir = curDir.Substring(0, curDir.Length - 6);
                string fullDllPathName = curDir + "tc.dll";

                return Assembly.LoadFile(fullDllPathName);
            }
            return null;
        }
    }
}
