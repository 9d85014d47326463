using System.Runtime.InteropServices;
using ZENSANIA.DataTransfer.Model.Scripts;

namespace ScriptingToolsAndUtilities
{
    /// <summary>
    /// The assemblies every script is compiled against, as file names (found beside the server or in
    /// the shared .NET folder) or full paths.
    /// </summary>
    public static class ScriptingImportsHelper
    {
        private static readonly object Sync = new object();
        private static List<string> _defaultImports;

        /// <summary>
        /// The folder holding the runtime of this process, e.g. .../dotnet/shared/Microsoft.NETCore.App/10.0.1/.
        /// </summary>
        private static string RuntimeDirectory => RuntimeEnvironment.GetRuntimeDirectory();

        /// <summary>
        /// The "shared" folder of the .NET installation running this process (parent of the framework folders).
        /// </summary>
        public static string DotnetSharedRoot =>
            Directory.GetParent(Path.TrimEndingDirectorySeparator(RuntimeDirectory))?.Parent?.FullName;

        /// <summary>
        /// The version folder name of the running .NET runtime, e.g. "10.0.1".
        /// </summary>
        public static string GetLocalInstalledDotnetVersion()
        {
            return Path.GetFileName(Path.TrimEndingDirectorySeparator(RuntimeDirectory));
        }

        /// <summary>
        /// Collects the default imports once (the server's own assemblies and the framework's); later
        /// calls reuse them.
        /// </summary>
        public static void AddImports()
        {
            lock (Sync)
            {
                if (_defaultImports != null)
                {
                    return;
                }

                var imports = new List<string>();
                AddMsCoreLibs(imports, true);
                // The server's own assemblies, so scripts can use its types.
                foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    if (IsManagedAssembly(file) && !imports.Any(x => Path.GetFileName(x).Equals(Path.GetFileName(file), StringComparison.OrdinalIgnoreCase)))
                    {
                        imports.Add(file);
                    }
                }
                _defaultImports = imports;
            }
        }

        /// <summary>
        /// Adds the default imports that the list does not hold yet.
        /// </summary>
        public static void AddImports(List<string> imports)
        {
            AddImports();
            AddMissing(imports, _defaultImports);
        }

        /// <summary>
        /// Adds the configured external assemblies (file names as configured).
        /// </summary>
        public static void AddCustomImports(List<string> imports, ScriptConfiguration scriptConfiguration)
        {
            var names = scriptConfiguration?.ExternalAssemblies?
                .Where(x => !string.IsNullOrWhiteSpace(x?.AssemblyName))
                .Select(x => x.AssemblyName.Trim()) ?? Enumerable.Empty<string>();
            AddMissing(imports, names);
        }

        /// <summary>
        /// Adds the core library (System.Private.CoreLib) with its full path.
        /// </summary>
        public static void AddMsCoreLib(List<string> imports)
        {
            AddMissing(imports, new[] { typeof(object).Assembly.Location });
        }

        /// <summary>
        /// Adds the framework's reference facades (mscorlib, netstandard, System.Runtime, ...): with
        /// fullPath their paths in the runtime folder, else their file names.
        /// </summary>
        public static void AddMsCoreLibs(List<string> imports, bool fullPath)
        {
            AddMissing(imports, Directory.GetFiles(RuntimeDirectory, "*.dll")
                .Where(path => Path.GetFileName(path) is "mscorlib.dll" or "netstandard.dll" || Path.GetFileName(path).StartsWith("System.")).Where(IsManagedAssembly)
                .Select(path => fullPath ? path : Path.GetFileName(path)));
        }

        private static bool IsManagedAssembly(string file)
        {
            try
            {
                System.Reflection.AssemblyName.GetAssemblyName(file);
                return true;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }

        private static void AddMissing(List<string> imports, IEnumerable<string> names)
        {
            foreach (var name in names)
            {
                if (!imports.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    imports.Add(name);
                }
            }
        }
    }
}
