using System.Text.Json;
using ScriptingToolsAndUtilities.Models;
using ScriptingToolsAndUtilities.Models.ParameterClasses;

namespace ScriptingToolsAndUtilities
{
    /// <summary>
    /// Job and result files between the server and the compiler process: each job lives in its own
    /// folder under the work folder, as JSON, and its result is written beside it.
    /// </summary>
    public static class JobSerializeHelper
    {
        public const string JobFileName = "CompileJob.json";
        public const string ResultFileName = "CompileJobResult.json";

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true };

        /// <summary>
        /// Writes the job to &lt;workFolder&gt;/&lt;JobId&gt;/CompileJob.json and returns that path.
        /// </summary>
        public static string SaveJob(string workFolder, CompileJob job)
        {
            var jobFolder = Path.Combine(workFolder, job.JobId.ToString());
            Directory.CreateDirectory(jobFolder);
            var fileName = Path.Combine(jobFolder, JobFileName);
            File.WriteAllText(fileName, JsonSerializer.Serialize(job, Options));
            return fileName;
        }

        /// <summary>
        /// All jobs found under the work folder.
        /// </summary>
        public static List<(string FileName, CompileJob Job)> ReadJobs(string workFolder)
        {
            return Directory.GetFiles(workFolder, JobFileName, SearchOption.AllDirectories)
                .Select(fileName => (fileName, JsonSerializer.Deserialize<CompileJob>(File.ReadAllText(fileName), Options)))
                .ToList();
        }

        /// <summary>
        /// Writes the result beside the job file and returns its path.
        /// </summary>
        public static string SaveResults(string jobFileName, CompileReturnParameters results)
        {
            var fileName = Path.Combine(Path.GetDirectoryName(jobFileName) ?? string.Empty, ResultFileName);
            File.WriteAllText(fileName, JsonSerializer.Serialize(results, Options));
            return fileName;
        }

        /// <summary>
        /// The result written by the compiler process, or null when there is none.
        /// </summary>
        public static CompileReturnParameters ReadResults(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }
            return JsonSerializer.Deserialize<CompileReturnParameters>(File.ReadAllText(fileName), Options);
        }
    }
}
