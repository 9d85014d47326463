using ScriptingToolsAndUtilities.Models.ParameterClasses;

namespace ScriptingToolsAndUtilities.Models
{
    /// <summary>
    /// One job of a batch for the compiler process.
    /// </summary>
    public class CompileJob
    {
        public Guid JobId { get; set; }

        /// <summary>
        /// File-name-safe name of the job, used for its folder.
        /// </summary>
        public string Name { get; set; }

        public CompileParameters Parameters { get; set; }
    }

    public class CompileJobs
    {
        public List<CompileJob> Jobs { get; set; } = new List<CompileJob>();
    }
}
