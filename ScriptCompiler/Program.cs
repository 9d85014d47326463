// The compiler process the script compile wrapper starts: compiles the jobs of /InputFolder:<folder>.
using ScriptingToolsAndUtilities.SourceCodeCompilerUtilities;

var folder = args.FirstOrDefault(a => a.StartsWith("/InputFolder:", StringComparison.OrdinalIgnoreCase))?.Substring("/InputFolder:".Length);
return folder != null && RoslynCompiler.CompileJobFolder(folder) ? 0 : 1;
