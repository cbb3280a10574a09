/*
 * At startup, hooks AppDomain events to trace unhandled exceptions and assembly loads, and
 * installs an AssemblyResolve handler that serves assemblies embedded as manifest resources. It
 * then passes the bytes of four embedded DLLs to EmbeddedResourceManager, loads each by file name,
 * and hands off to Initializer.Init. The resolve handler and LoadDLLResource share the resource
 * naming scheme "LaunchNotebook.<simple name>.dll". The handlers are registered first so they are
 * in place for any resolution that the later loads or Init trigger.
 */
namespace LaunchNotebook
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;

    /// <inheritdoc />
    public partial class App
    {
        /// <summary>
        /// Keyed by resource name rather than full assembly name, so every version of "Foo" maps to
        /// the single entry "LaunchNotebook.Foo.dll". A repeat resolve returns the same Assembly
        /// instance instead of loading the bytes again.
        /// </summary>
        private Dictionary<string, Assembly> _loadedAssemblies = new Dictionary<string, Assembly>();

        protected override void OnStartup(StartupEventArgs e)
        {
            // wire up diags
            Trace.WriteLine("OnStartup");

            AppDomain.CurrentDomain.UnhandledException +=
                (sender, args) => { Trace.WriteLine(args.ExceptionObject != null ? args.ExceptionObject.ToString() : "Unknown"); };

            AppDomain.CurrentDomain.AssemblyLoad += delegate(object sender, AssemblyLoadEventArgs args)
                {
                    Trace.WriteLine("Loaded assembly" + args.LoadedAssembly.FullName);
                };

            AppDomain.CurrentDomain.AssemblyResolve +=
                (sender, args) =>
                {
                    Trace.WriteLine("Assembly Resolve: " + args.Name);

                    AssemblyName assemblyName = new AssemblyName(args.Name);
                    string resourceName = "LaunchNotebook." + assemblyName.Name + ".dll";

                    if (_loadedAssemblies.ContainsKey(resourceName))
                    {
                        Trace.WriteLine("Assembly Resolve: Found Assembly in Cache");
                        return _loadedAssemblies[resourceName];
                    }

                    using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    {
                        if (stream != null)
                        {
                            var assemblyData = new Byte[stream.Length];
                            stream.Read(assemblyData, 0, assemblyData.Length);

                            Trace.WriteLine("Assembly Resolve: Loading from Resources");
                            var assembly = Assembly.Load(assemblyData);
                            if (assembly != null)
                            {
                                _loadedAssemblies[resourceName] = assembly;
                                return assembly;
                            }
                        }
                    }

                    // Returning null tells the runtime this handler could not resolve the name.
                    return null;
                };

            // extract the embedded runtime dlls and load them
            LoadDLLResource(@"SMARTInkBase_net48");
            EmbeddedResourceManager.LoadDll(@"SMARTInkBase_net48.dll");

            LoadDLLResource(@"SMARTInkSBSDKConnector_net48");
            EmbeddedResourceManager.LoadDll(@"SMARTInkSBSDKConnector_net48.dll");

            LoadDLLResource(@"Interop.SBSDKComWrapperLib");
            EmbeddedResourceManager.LoadDll(@"Interop.SBSDKComWrapperLib.dll");

            LoadDLLResource(@"SPUWrapper-vc141-mt");
            EmbeddedResourceManager.LoadDll(@"SPUWrapper-vc141-mt.dll");
           
            // now do the standard init stuff
            Initializer.Init(e);
        }

        private void LoadDLLResource(string resourceKey)
        {
            // For these keys the simple name equals the key, so "SPUWrapper-vc141-mt" gives
            // "LaunchNotebook.SPUWrapper-vc141-mt.dll", the same scheme the resolve handler uses.
            var resourceName = "LaunchNotebook." + new AssemblyName(resourceKey).Name + ".dll";

            try
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    // A missing resource is skipped silently, and the catch below swallows any
                    // read or extract exception, so OnStartup goes on to LoadDll either way.
                    if (stream != null)
                    {
                        var assemblyData = new byte[stream.Length];
                        stream.Read(assemblyData, 0, assemblyData.Length);
                        EmbeddedResourceManager.ExtractEmbeddedDlls(resourceKey + ".dll", assemblyData);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnActivated(EventArgs e)
        {
        }
    }

}
