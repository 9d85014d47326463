/*
 * Resolves one document-generation instruction against a proposal and returns the resulting text.
 * SolveAsync loads the proposal under a fresh generation log. It then builds an environment in
 * rule-based selection mode, with a recursion limit read from system settings, and a scope aimed
 * at the given configuration item or the configuration root. It passes both to the instruction
 * processor and turns the processing result into a string result. Solve and GetLongtext are
 * synchronous entry points onto that same path.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public class InstructionSolver : IInstructionSolver
    {
        private readonly ProposalLoader _proposalLoader;
        private readonly InstructionProcessor _instructionProcessor;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly NLog.ILogger _logger;

        public InstructionSolver(ProposalLoader proposalLoader,
            InstructionProcessor instructionProcessor, ISysSettingsService sysSettingsService)
        {
            _proposalLoader = proposalLoader;
            _instructionProcessor = instructionProcessor;
            _sysSettingsService = sysSettingsService;
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Blocks on SolveAsync through SynchronousAsyncRunner; SolveAsync itself does its work
        /// synchronously and only wraps the outcome in completed tasks.
        /// </summary>
        public Result<string> Solve(SolveInstructionArgs args)
        {
            return SynchronousAsyncRunner.Run(() => SolveAsync(args));
        }

        public Task<Result<string>> SolveAsync(SolveInstructionArgs args)
        {
            try
            {
                // Each call gets its own log, so nothing recorded here is shared between calls.
                var log = new GenerationLog("SingleInstruction");
                var node = log.RootLogger;
                node.Stage = "Loading";
                Proposal proposal = _proposalLoader.LoadForGeneration(node, args.ProposalID, args.LanguageOptions);

                var env = new Model.Environment
                {
                    GenerationOptions = args.GenerationOptions,
                    Proposal = proposal,
                    Log = log,
                    GenerationMode = GenerationMode.SelectionByRules,
                    MaxDocumentRecursionDepth = GetMaxDocumentRecursionDepth()
                };

                // The cast to object lets the null-coalescing operator mix the interface and
                // ConfigurationItem types; a non-null argument that is not a ConfigurationItem
                // becomes null through the as-cast instead of falling back to ROOT.
                var scope = new Scope
                {
                    LanguageOptions = args.LanguageOptions,
                    ConfigurationItem = ((object)args.ConfigurationItem ?? proposal.Configuration.ROOT) as ConfigurationItem
                };

                var processingResult = _instructionProcessor.SolveInstruction(node, env, scope, args.Instruction);
                // Only ErrorResult and TextResult are mapped to their payloads; any other result
                // type is converted to a result carrying a message that names that type.
                switch (processingResult)
                {
                    case ErrorResult error:
                        return Task.FromResult<Result<string>>(error.Error);
                    case TextResult tr:
                        return Task.FromResult<Result<string>>(tr.Text);
                    default:
                        return Task.FromResult<Result<string>>("Unsupported result type: " + processingResult.GetType().Name);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, including one from loading the proposal, is logged and returned
                // as a Result instead of being rethrown.
                _logger.Error(ex, "Error in SolveAsync");
                return Task.FromResult((Result<string>)ex);
            }
        }

        public Result<string> GetLongtext(System.Guid proposalID, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IConfigurationItem configurationItem,
            string language,
            string textElementType)
        {
            // Requests unformatted longtext and uses the single language for all three language
            // options, since LanguageOptions takes three values.
            return Solve(new SolveInstructionArgs{
                 Instruction = new LongtextInstruction{
                      TextType = textElementType,
                      Language = language,
                      Unformatted = true
                 },
                  ProposalID = proposalID,
                   ConfigurationItem = configurationItem,
                   LanguageOptions = new LanguageOptions(language, language, language)
            });
        }

        /// <summary>
        /// A missing, non-numeric or negative setting yields 0: for example, "5" gives 5, while
        /// "-3" and "abc" both give 0.
        /// </summary>
        private int GetMaxDocumentRecursionDepth()
        {
            if (!int.TryParse(_sysSettingsService.GetParameterValue(SysSettingsParameter
                .MaxDocumentRecursionDepth), out var v) || v < 0) return 0;
            return v;
        }
    }
}
