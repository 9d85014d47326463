/*
 * Turns CompileParameters into CompileReturnParameters with Roslyn: it parses the source, gathers
 * references from ScriptingImportsHelper's defaults and the job's imports, emits a debug DLL and
 * portable PDB into memory, converts the diagnostics into compiler messages, and writes the
 * binaries to the output folder only when the emit succeeds. CompileJobFolder runs Compile for
 * each job that JobSerializeHelper reads from a work folder and hands each result back to it for
 * saving.
 */
using System.Runtime.InteropServices;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;

namespace ScriptingToolsAndUtilities.SourceCodeCompilerUtilities
{
    /// <summary>
    /// Compiles script source to a DLL with portable PDB through Roslyn, and runs the jobs of a
    /// work folder as the compiler process does.
    /// </summary>
    public static class RoslynCompiler
    {
        /// <summary>
        /// Compiles every job under the work folder and writes each result beside its job file.
        /// Returns false when a job could not be processed at all.
        /// </summary>
        public static bool CompileJobFolder(string workFolder)
        {
            // A job that throws one of the caught exception types only clears this flag, and the
            // loop goes on with the next job; any other exception ends the whole run.
            var allProcessed = true;
            foreach (var (fileName, job) in JobSerializeHelper.ReadJobs(workFolder))
            {
                try
                {
                    // Each job's output goes beside its job file; the work folder is used only
                    // when the job file's path has no directory part.
                    var jobFolder = Path.GetDirectoryName(fileName) ?? workFolder;
                    JobSerializeHelper.SaveResults(fileName, Compile(job.Parameters, jobFolder));
                }
                catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or InvalidOperationException)
                {
                    allProcessed = false;
                }
            }
            return allProcessed;
        }

        /// <summary>
        /// Compiles the parameters' source; the DLL and PDB go to the output folder, named after
        /// AssemblyName. With CompileInMemory the binaries are also returned.
        /// </summary>
        public static CompileReturnParameters Compile(CompileParameters parameters, string outputFolder)
        {
            // AssemblyName may be a full path: "C:\out\Script_1.dll" gives "Script_1", which names
            // the compilation, the syntax tree and both output files.
            var assemblyName = Path.GetFileNameWithoutExtension(parameters.AssemblyName);
            // The tree path makes diagnostics and the PDB refer to "Script_1.cs"; a null source
            // compiles as an empty file.
            var syntaxTree = CSharpSyntaxTree.ParseText(parameters.SourceCode ?? string.Empty,
                new CSharpParseOptions(LanguageVersion.Latest), path: assemblyName + ".cs", encoding: System.Text.Encoding.UTF8);

            var compilation = CSharpCompilation.Create(assemblyName, new[] { syntaxTree }, GetReferences(parameters),
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                    optimizationLevel: OptimizationLevel.Debug,
                    usings: AllUsings(parameters),
                    nullableContextOptions: NullableContextOptions.Disable));

            using var dllStream = new MemoryStream();
            using var pdbStream = new MemoryStream();
            // Both binaries go to memory first, so a failed compile writes no partial files to
            // disk.
            EmitResult emitResult = compilation.Emit(dllStream, pdbStream,
                options: new EmitOptions(debugInformationFormat: DebugInformationFormat.PortablePdb));

            // Messages are built whether or not the emit succeeded; their AssemblyLocation is the
            // raw AssemblyName, which CompileReturnParameters later reads from when it has no
            // in-memory binaries.
            var result = new CompileReturnParameters
            {
                ScriptVersionId = parameters.ScriptVersionId,
                Successful = emitResult.Success,
                CompiledScript = parameters.SourceCode,
                CompilerMessages = ToMessages(emitResult.Diagnostics, parameters.AssemblyName)
            };

            if (emitResult.Success)
            {
                Directory.CreateDirectory(outputFolder);
                // On failure, DllName and PdbName stay null; on success they are file names
                // relative to the output folder.
                result.DllName = assemblyName + ".dll";
                result.PdbName = assemblyName + ".pdb";
                File.WriteAllBytes(Path.Combine(outputFolder, result.DllName), dllStream.ToArray());
                File.WriteAllBytes(Path.Combine(outputFolder, result.PdbName), pdbStream.ToArray());
                // With the kept byte arrays, CompilationResult loads the assembly from memory
                // instead of reading the file.
                if (parameters.CompileInMemory)
                {
                    result.CompiledAssembly = dllStream.ToArray();
                    result.GeneratedPdb = pdbStream.ToArray();
                }
            }
            return result;
        }

        private static IEnumerable<string> AllUsings(CompileParameters parameters)
        {
            // AdditionalUsings come before ExternalUsings; null lists are skipped, and Distinct
            // compares case-sensitively.
            return new[] { parameters.AdditionalUsings, parameters.ExternalUsings }
                .Where(x => x != null).SelectMany(x => x).Distinct();
        }

        private static List<MetadataReference> GetReferences(CompileParameters parameters)
        {
            var imports = new List<string>();
            // The defaults go first, then the job's three import lists, then the dynamic entities
            // file; entries may repeat or fail to resolve.
            ScriptingImportsHelper.AddImports(imports);
            foreach (var list in new[] { parameters.AdditionalImports, parameters.ExternalImports, parameters.SnippedImports })
            {
                imports.AddRange(list ?? new List<string>());
            }
            if (!string.IsNullOrEmpty(parameters.DynamicEntitiesFileName))
            {
                imports.Add(parameters.DynamicEntitiesFileName);
            }

            // Resolve turns each entry into a full path, and entries it cannot find are dropped,
            // so a missing assembly shows up later as compile errors. "System.Linq" and
            // "System.Linq.dll" resolve to the same path, so they give one reference.
            return imports.Select(Resolve).Where(x => x != null)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(path => (MetadataReference)MetadataReference.CreateFromFile(path))
                .ToList();
        }

        /// <summary>
        /// A rooted path as it is; a file name from the server's folder or the runtime's folder;
        /// null when not found.
        /// </summary>
        private static string Resolve(string import)
        {
            if (string.IsNullOrWhiteSpace(import))
            {
                return null;
            }
            // "Foo" becomes "Foo.dll", while "Foo.exe" and "Foo.dll" stay as they are.
            var fileName = import.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || import.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)
                ? import : import + ".dll";
            if (Path.IsPathRooted(fileName))
            {
                return File.Exists(fileName) ? fileName : null;
            }
            // When a file exists in both folders, the server's folder wins over the runtime's.
            return new[] { AppContext.BaseDirectory, RuntimeEnvironment.GetRuntimeDirectory() }
                .Select(folder => Path.Combine(folder, fileName))
                .FirstOrDefault(File.Exists);
        }

        private static CompilerMessagesBase ToMessages(IEnumerable<Diagnostic> diagnostics, string assemblyLocation)
        {
            var messages = new CompilerMessagesBase { AssemblyLocation = assemblyLocation };
            // Info and hidden diagnostics are dropped; only errors and warnings become messages.
            foreach (var diagnostic in diagnostics.Where(x => x.Severity is DiagnosticSeverity.Error or DiagnosticSeverity.Warning))
            {
                var position = diagnostic.Location.GetLineSpan().StartLinePosition;
                messages.Messages.Add(new CompilerMessageBase
                {
                    Type = diagnostic.Severity == DiagnosticSeverity.Error ? CompilerMessageType.Error : CompilerMessageType.Warning,
                    Code = diagnostic.Id,
                    MessageText = diagnostic.GetMessage(),
                    Row = position.Line + 1,
                    Column = position.Character + 1,
                    OriginalColumn = position.Character + 1
                });
            }
            return messages;
        }
    }
}
