/*
 * Compiles a batch of script compile requests out of process. Each request is saved as a job file
 * in a fresh temp folder, one dotnet child process compiles every job in that folder, and then
 * each job's result file is read back. A successful result either has its DLL and PDB loaded as
 * bytes or has them copied to the requested assembly path, with short retry loops around each file
 * access. The child must exit with code zero before any result is read; otherwise an exception is
 * thrown. The temp folder is removed in a finally block whether or not compiling succeeds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Autofac;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using NLog;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    /// <summary>
    /// The only instance state is the logger. Each Compile call creates and deletes its own
    /// GUID-named work folder, so concurrent calls don't share job files.
    /// </summary>
    public class ScriptCompilerWrapper
    {
        /// <summary>
        /// BatchCompileInOwnProcess appends ".dll" to this name and passes it to dotnet. It is
        /// resolved against this assembly's folder, which is set as the child's working directory.
        /// </summary>
        private const string ScriptCompilerProcessName = "ZENSANIA.LeegooBuilder.Server.ScriptCompiler";
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public ScriptCompilerWrapper()
        {

        }

        /// <summary>
        /// Runs the request as a one-item batch. Returns null when the batch yields no entry, for
        /// example when the job's saved file has no directory part.
        /// </summary>
        public CompileReturnParameters Compile(CompileParameters parameters)
        {
            return Compile(new List<CompileParameters>() { parameters }).FirstOrDefault();
        }

        /// <summary>
        /// Results are appended in job order, but a job is skipped when its saved file path has no
        /// directory. The list can then be shorter than the input, so its indices need not line up
        /// with it. A null read from a result file is still added.
        /// </summary>
        public List<CompileReturnParameters> Compile(List<CompileParameters> parametersList)
        {
         
            var compileJobs = new CompileJobs();
            // Keyed by the job instance, so each job's result can be looked up next to the file
            // SaveJob wrote for it.
            var jobFileNames = new Dictionary<CompileJob, string>();

            var workFolder = Path.Combine(SpecialFolderHelper.LocalAssemblyCacheTempFolder,
                $"CompileJobs_{Guid.NewGuid()}");
            Directory.CreateDirectory(workFolder);

            var resultParameters = new List<CompileReturnParameters>();
            try
            {
                parametersList.ForEach(parameter =>
                {
                    var id = Guid.NewGuid();
                    // Removes every invalid file-name character from the assembly name without its
                    // extension. On Windows, "my?lib.dll" gives "mylib".
                    var name = Path.GetInvalidFileNameChars().Aggregate(Path.GetFileNameWithoutExtension(parameter.AssemblyName),
                        (current, c) => current.Replace(c.ToString(), string.Empty));
                    var job = new CompileJob()
                    {
                        JobId = id,
                        Name = name,
                        Parameters = parameter
                    };

                    // The directory of the returned path is used later as the job's folder when
                    // reading its results.
                    var fileName = JobSerializeHelper.SaveJob(workFolder, job);
                    jobFileNames.Add(job, fileName);

                    compileJobs.Jobs.Add(job);
                });

                var path = workFolder.Replace(' ', ' ');
                // BatchCompileInOwnProcess either returns true or throws, so results are read only
                // after the child process exits with code zero.
                if (BatchCompileInOwnProcess(path))
                {
                    compileJobs.Jobs.ForEach(job =>
                    {
                        if (job == null)
                        {
                            return;
                        }
                        if (jobFileNames.TryGetValue(job, out string fileName))
                        {
                            var jobPath = Path.GetDirectoryName(fileName);

                            if (!string.IsNullOrEmpty(jobPath))
                            {
                                // Each job's result is expected in a fixed file,
                                // CompileJobResult.json, in the same folder as its saved job file.
                                var fileNameResult = Path.GetFileName("CompileJobResult.json");
                                var filePathResult = Path.Combine(jobPath, fileNameResult);

                                var returnParams = JobSerializeHelper.ReadResults(filePathResult);
                                // Failed or unreadable results skip all file handling, but they
                                // still receive the source warnings and are still added to the
                                // list.
                                if (returnParams?.Successful == true)
                                {
                                    var dllName = returnParams.DllName ?? throw new InvalidOperationException("DllName is null");
                                    var pdbName = returnParams.PdbName ?? throw new InvalidOperationException("PdbName is null");
                                    // Relative names from the compiler are resolved against the
                                    // job folder; rooted names are used as they are.
                                    var dllPath = Path.IsPathRooted(dllName) ? dllName : Path.Combine(jobPath, dllName);
                                    var pdbPath = Path.IsPathRooted(pdbName) ? pdbName : Path.Combine(jobPath, pdbName);

                                    // In-memory jobs get the DLL and PDB bytes attached to the
                                    // result. Other jobs have both files copied to the requested
                                    // AssemblyName.
                                    if (job.Parameters?.CompileInMemory == true)
                                    {
                                        const int InMemoryRetryCount = 3;
                                        const int InMemoryRetryDelayMilliseconds = 250;

                                        // Makes up to three reads, 250 ms apart, and retries only
                                        // IO and access errors. The third failure throws, which
                                        // ends the whole batch and skips any remaining jobs, while
                                        // the finally block still removes the work folder.
                                        for (var attempt = 1; attempt <= InMemoryRetryCount; attempt++)
                                        {
                                            try
                                            {
                                                returnParams.CompiledAssembly = FileHelper.ReadAllBytes(dllPath);
                                            }
                                            catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
                                            {
                                                if (attempt == InMemoryRetryCount)
                                                {
                                                    throw new InvalidOperationException(
                                                        $"Could not read compiled assembly '{dllPath}' (possibly locked by antivirus or another process)",
                                                        exception);
                                                }
                                                System.Threading.Thread.Sleep(InMemoryRetryDelayMilliseconds);
                                                continue;
                                            }
                                            break;
                                        }

                                        // Same retry scheme for the PDB. The DLL bytes are already
                                        // set on the result at this point.
                                        for (var attempt = 1; attempt <= InMemoryRetryCount; attempt++)
                                        {
                                            try
                                            {
                                                returnParams.GeneratedPdb = FileHelper.ReadAllBytes(pdbPath);
                                            }
                                            catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
                                            {
                                                if (attempt == InMemoryRetryCount)
                                                {
                                                    throw new InvalidOperationException(
                                                        $"Could not read generated PDB '{pdbPath}' (possibly locked by antivirus or another process)",
                                                        exception);
                                                }
                                                System.Threading.Thread.Sleep(InMemoryRetryDelayMilliseconds);
                                                continue;
                                            }
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // If either output file is missing, the result is returned
                                        // without copying anything and without AssemblyLocation
                                        // being set.
                                        if (File.Exists(dllPath) && File.Exists(pdbPath))
                                        {

                                            var variant = job.Parameters;
                                            if (!string.IsNullOrEmpty(variant?.AssemblyName))
                                            {
                                                returnParams.CompilerMessages.AssemblyLocation = job.Parameters.AssemblyName;
                                                
                                                var assemblyPath = job?.Parameters?.AssemblyName;
                                                if (assemblyPath is null)
                                                {
                                                    throw new InvalidOperationException("AssemblyName is null");
                                                }
                                                
                                                // The PDB goes beside the target DLL with the same
                                                // base name: C:\cache\x.dll gets C:\cache\x.pdb.
                                                var pdbDestinationPath = Path.ChangeExtension(assemblyPath, ".pdb");

                                                var directoryPath = Path.GetDirectoryName(job.Parameters.AssemblyName);
                                                if (!string.IsNullOrEmpty(directoryPath))
                                                {
                                                    // A bare file name has no directory part, so nothing
                                                    // is created and the copy goes relative to the
                                                    // current directory.
                                                    Directory.CreateDirectory(directoryPath);
                                                }

                                                // Holds the target DLL file path, which is the
                                                // destination of the second copy below.
                                                var cacheDestinationFolder = job.Parameters.AssemblyName;
                                                var pdbTempCopy = pdbDestinationPath;
                                                var warningContext = $"Could not copy compiled assembly '{cacheDestinationFolder}' or its symbols '{pdbTempCopy}' (possibly locked by antivirus or another process)";
                                                const int DiskRetryCount = 3;
                                                const int DiskRetryDelayMilliseconds = 250;

                                                // The PDB is copied before the DLL, and each attempt
                                                // redoes both, so a DLL failure repeats the PDB copy
                                                // too. After three attempts 250 ms apart it throws
                                                // with warningContext.
                                                for (var attempt = 1; attempt <= DiskRetryCount; attempt++)
                                                {
                                                    try
                                                    {
                                                        FileHelper.CopyFileAtomic(pdbPath, pdbTempCopy);
                                                        FileHelper.CopyFileAtomic(dllPath, cacheDestinationFolder);
                                                    }
                                                    catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
                                                    {
                                                        if (attempt == DiskRetryCount)
                                                        {
                                                            throw new InvalidOperationException(warningContext, exception);
                                                        }
                                                        System.Threading.Thread.Sleep(DiskRetryDelayMilliseconds);
                                                        continue;
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }


                                // Each warning is inserted at index 0, so the warnings end up
                                // reversed ahead of the compiler's own messages: [a, b] becomes b,
                                // a, followed by the compiler output.
                                job.Parameters?.GenerateSourceWarnings?.ForEach(generateSourceWarning =>
                                {
                                    returnParams?.CompilerMessages?.Messages.Insert(0, generateSourceWarning);
                                });

                                resultParameters.Add(returnParams);
                            }
                        }
                    });
                }
            }
            finally
            {
                // Cleanup failures that are not critical are only logged, so they don't replace an
                // exception already thrown from the try block.
                CleanupTempDirWithRetry(workFolder);
            }

            return resultParameters;
        }

        /// <summary>
        /// Runs the compiler DLL under dotnet and blocks until it exits. This method never returns
        /// false, because a nonzero exit code throws.
        /// </summary>
        private bool BatchCompileInOwnProcess(string workFolder)
        {
            var startupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (string.IsNullOrEmpty(startupPath))
            {
                throw new FileLoadException("Could not determine assembly location");
            }

            var process = new Process();
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Uses the 64-bit Program Files folder from %ProgramW6432%, so dotnet.exe is
                // expected under its dotnet subfolder. The path is quoted so spaces in it survive
                // as one argument.
                var varProgramData = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
                var dotnetPath = Path.Combine(varProgramData, "dotnet");
                process.StartInfo.FileName = @$"""{Path.Combine(dotnetPath, "dotnet.exe")}""";
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // On Linux, dotnet is resolved through PATH.
                process.StartInfo.FileName = @"dotnet";
            }
            else
            {
                throw new NotSupportedException("OS not supported");
            }

            // Log level is 1 only when the debug setting is true; missing settings give 0.
            var logLevel = StaticData.AppSettings?.DebugSettings.EnableScriptCompilerLog == true ? 1 : 0;
            // For example: "ZENSANIA.LeegooBuilder.Server.ScriptCompiler.dll" /LogLevel:0
            // "/InputFolder:/tmp/CompileJobs_<guid>". Quoting the whole switch keeps a folder with
            // spaces in one argument.
            process.StartInfo.Arguments = $"\"{ScriptCompilerProcessName}.dll\" /LogLevel:{logLevel} \"/InputFolder:{workFolder}\"";
            process.StartInfo.WorkingDirectory = startupPath;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            // Both streams are redirected and read asynchronously, so the child cannot stall on a
            // full pipe; each non-empty line is echoed to the console.
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.OutputDataReceived += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    Console.WriteLine("Output from ScriptCompiler: " + e.Data);
                }
            };
            process.ErrorDataReceived += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    Console.WriteLine("Error from ScriptCompiler: " + e.Data);
                }
            };

            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // Waits with no timeout, so a hung compiler blocks the caller. The parameterless
            // overload also waits for the async output readers to finish.
            process.WaitForExit();

            if (process.ExitCode != 0)
            {
                throw new Exception("ScriptCompiler has ExitCode != 0. Check nuget versions of Microsoft.CodeAnalysis.* packets.");
            }

            return true;
        }

        /// <summary>
        /// Makes up to six attempts (0 to 5), sleeping 50, 100, 200, 400 and then 500 ms between
        /// retryable failures. A final retryable failure, or any non-retryable exception that is
        /// not critical, is logged as a warning and swallowed; critical exceptions are rethrown.
        /// </summary>
        private void RetryAction(Action action, string warningContext, Func<Exception, bool> isRetryable)
        {
            const int cleanupRetryCount = 5;
            var delay = 50;

            for (int attempt = 0; attempt <= cleanupRetryCount; attempt++)
            {
                try
                {
                    action();
                    break;
                }
                catch (Exception exception) when (attempt < cleanupRetryCount && isRetryable(exception))
                {
                    System.Threading.Thread.Sleep(delay);
                    // Doubles the delay but caps it at 500 ms.
                    delay = Math.Min(delay * 2, 500);
                    continue;
                }
                catch (Exception exception) when (!IsCriticalException(exception))
                {
                    _logger.Warn(exception, warningContext);
                    break;
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true for exceptions that indicate a fatal runtime condition —
        /// these must never be swallowed by a cleanup catch block.
        /// </summary>
        private static bool IsCriticalException(Exception ex)
        {
            return ex is OutOfMemoryException
                or StackOverflowException
                or ThreadAbortException
                or AccessViolationException
                or AppDomainUnloadedException;
        }

        private void CleanupTempDirWithRetry(string workFolder)
        {
            // Returns early when the folder is already gone, so there is nothing to delete and no
            // warning is logged.
            if (!Directory.Exists(workFolder))
            {
                return;
            }

            RetryAction(
                action: () => Directory.Delete(workFolder, recursive: true),
                warningContext: $"Could not clean up temporary folder '{workFolder}'",
                isRetryable: ex => ex is IOException or UnauthorizedAccessException);
        }
    }
}
