/*
 * Handles a select-component instruction: it moves evaluation from the current configuration item
 * to another item in the configuration tree and runs the instruction body there. The candidates
 * are either the current item's branch in depth order or its chain of ancestors, nearest first.
 * Without a condition the first candidate is taken; with a condition, the ConditionSolver tests
 * each candidate in its own scope until one evaluates true. Solve hands the body to
 * InstructionProcessor, so that property must be assigned before Solve is called. Failures become
 * error results, except cancellation requested on the environment's token, which propagates.
 */
using System.Collections.Concurrent;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using LogNode = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.LogNode;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing
{
    public class SelectComponentSolver(ConditionSolver conditionSolver)
    {
        private ConditionSolver _conditionSolver = conditionSolver;

        public InstructionProcessor InstructionProcessor { get; set; }

        /// <summary>
        /// When there are no candidates or no candidate matches, Solve returns an empty text result
        /// instead of an error, so the instruction produces no output.
        /// </summary>
        public ProcessingResult Solve(
            LogNode log,
            Model.Environment env,
            Scope scope,
            SelectComponentInstruction ins)
        {
            try
            {
                env.CancellationToken.ThrowIfCancellationRequested();

                log.Info($"Switching from [{scope.ConfigurationItem.LogDisplay()}]");

                List<ConfigurationItem> candidates = SelectCandidates(log, env, scope, ins);
                ConfigurationItem target = null;

                if (candidates.Count == 0)
                {
                    log.Warn("No candidates found");
                    return new TextResult("");
                }

                if (ins.Condition == null)
                {
                    log.Info("No condition specified. Using first candidate");
                    target = candidates.First();
                    log.Info($"Switched to [{target.LogDisplay()}]");
                }

                // The ??= triggers the conditional search only when no condition-free choice was
                // made above.
                target ??= SearchForCandidate(log, env, scope, ins, candidates);

                if (target == null)
                {
                    log.Warn("No matching candidate found");
                    return new TextResult("");
                }

                // The child scope sets both ConfigurationItem and EntryPoint to the target, so the
                // body is evaluated as if it had started at that item.
                var newScope = scope.CreateChild() with
                {
                    ConfigurationItem = target,
                    EntryPoint = target
                };

                return InstructionProcessor.SolveInstruction(
                    log,
                    env,
                    newScope,
                    ins.Body);
            }
            catch (OperationCanceledException) when (env.CancellationToken.IsCancellationRequested)
            {
                // The rethrow applies only when the environment's token was actually cancelled.
                // Any other OperationCanceledException falls to the general catch and becomes an
                // error result.
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return new ErrorResult(new Error(ex, false));
            }
        }

        private List<ConfigurationItem> SelectCandidates(
            LogNode log,
            Model.Environment env,
            Scope scope,
            SelectComponentInstruction ins)
        {
            if (ins.SearchUpward == false)
            {
                // Skip(1) drops the first entry of the depth-ordered branch listing. A null
                // anywhere in the chain yields an empty list.
                var children = scope.ConfigurationItem.TreeItem?
                    .Branch()?
                    .InDepth?
                    .Skip(1)
                    .ToList() ?? [];

                log.Info($"Downward search: {children.Count} children");

                return children;
            }
            else
            {
                // Ancestors are collected nearest first: for an item under B, which is under A,
                // the list is [B, A]. The current item is not included.
                var parents = new List<ConfigurationItem>();
                var current = scope.ConfigurationItem.Parent;

                while (current != null)
                {
                    parents.Add(current);
                    current = current.Parent;
                }

                log.Info($"Upward search: {parents.Count} parents");

                return parents;
            }
        }

        private ConfigurationItem SearchForCandidate(
            LogNode log,
            Model.Environment env,
            Scope scope,
            SelectComponentInstruction ins,
            List<ConfigurationItem> candidates)
        {
            var logCategory = log.Info("Searching for matching component");
            var bareScope = scope.CreateClean();

            foreach (var candidate in candidates)
            {
                var logCandidate = logCategory.Info($"Checking component [{candidate.LogDisplay()}]");

                // Each candidate gets a fresh, empty variables dictionary, so variables set while
                // one condition is evaluated do not carry over to the next candidate.
                var candidateScope = bareScope with
                {
                    ConfigurationItem = candidate,
                    Variables = new ConcurrentDictionary<string, string>()
                };

                var result = _conditionSolver.Solve(logCandidate, env, candidateScope, ins.Condition);

                // A candidate whose condition fails is logged and skipped. A result that is false
                // or not an EvaluationResult is also skipped, so the first candidate in list order
                // that evaluates to true wins.
                if (result is ErrorResult err)
                {
                    logCandidate.Error($"Failed to filter item [{candidate}]: {err.Error.ShortMessage}");
                }
                else if ((result as EvaluationResult)?.Value == true)
                {
                    logCandidate.Info($"Match found: [{candidate.LogDisplay()}]");

                    return candidate;
                }
            }

            return null;
        }
    }
}
