/*
 * Switches off an instruction together with every instruction InDepth yields beneath it.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public static class InstructionExtensions
    {
        public static void DeactivateAll(this Instruction instruction)
        {
            if (instruction == null) return;
            instruction.Active = false;
            // A null instruction is ignored as a whole, and null entries met during the walk are
            // skipped rather than failing.
            foreach (var instr in instruction.InDepth)
            {
                if (instr == null) continue;
                instr.Active = false;
            }
        }
    }
}
