/*
 * Prepares the runtime once for rich-edit conversion. It registers the code-pages encoding
 * provider where the runtime has an assembly load context. It also switches the drawing assembly
 * to its GdiPlus engine when the Skia backend DLL is not deployed beside it. EnsureConfigured runs
 * both steps under a lock with a double-checked flag, so later calls return at once. Each step
 * swallows any exception and leaves its setting unchanged.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Itenso.Rtf.Converter.Text
{
    public static class RichEditRuntimeCompatibility
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Set only after both steps have run, and read outside the lock on the fast path.
        /// </summary>
        private static bool configured;

        public static void EnsureConfigured()
        {
            if (configured)
            {
                return;
            }

            lock (SyncRoot)
            {
                // Rechecked inside the lock so a thread that waited behind the first caller does
                // not repeat the setup.
                if (configured)
                {
                    return;
                }

                RegisterCodePagesEncodingProvider();
                UseGdiPlusWhenSkiaIsNotDeployed();
                configured = true;
            }
        }

        private static void RegisterCodePagesEncodingProvider()
        {
            // This type serves as a probe for the newer runtime; where it does not resolve, the
            // step does nothing.
            if (Type.GetType("System.Runtime.Loader.AssemblyLoadContext, System.Runtime.Loader") == null)
            {
                return;
            }

            try
            {
                Assembly assembly = Assembly.Load("System.Text.Encoding.CodePages");
                Type provider = assembly.GetType("System.Text.CodePagesEncodingProvider", false);
                if (provider == null)
                {
                    return;
                }

                PropertyInfo instance = provider.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
                // Reads the static Instance property through reflection; a missing property or a
                // value of another type ends the step without registering anything.
                EncodingProvider encodingProvider = instance == null ? null : instance.GetValue(null, null) as EncodingProvider;
                if (encodingProvider != null)
                {
                    Encoding.RegisterProvider(encodingProvider);
                }
            }
            catch
            {
            }
        }

        private static void UseGdiPlusWhenSkiaIsNotDeployed()
        {
            try
            {
                Assembly drawingAssembly = Assembly.Load("DevExpress.Drawing.v25.1");
                string assemblyLocation = drawingAssembly.Location;
                string drawingDirectory = string.IsNullOrEmpty(assemblyLocation) ? null : Path.GetDirectoryName(assemblyLocation);
                // When the Skia DLL sits next to the drawing assembly, the engine setting is left
                // as it is.
                if (!string.IsNullOrEmpty(drawingDirectory) && File.Exists(Path.Combine(drawingDirectory, "DevExpress.Drawing.v25.1.Skia.dll")))
                {
                    return;
                }

                Type settings = drawingAssembly.GetType("DevExpress.Drawing.Settings", false);
                Type drawingEngine = drawingAssembly.GetType("DevExpress.Drawing.DrawingEngine", false);
                if (settings == null || drawingEngine == null)
                {
                    return;
                }

                // Enum.Parse throws if no GdiPlus member exists, and the empty catch then leaves
                // the engine unchanged.
                object gdiPlus = Enum.Parse(drawingEngine, "GdiPlus");
                PropertyInfo engine = settings.GetProperty("DrawingEngine", BindingFlags.Public | BindingFlags.Static);
                if (engine != null)
                {
                    engine.SetValue(null, gdiPlus, null);
                }
            }
            catch
            {
            }
        }
    }
}
