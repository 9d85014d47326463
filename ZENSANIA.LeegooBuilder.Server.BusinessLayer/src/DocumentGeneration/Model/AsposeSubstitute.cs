/*
 * Pairs an instruction with an Aspose hyperlink target, and the Target override exposes that same
 * object through ITarget. Setting AsposeTarget therefore also changes Target.
 */
using Aspose.Words;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;

public class AsposeSubstitute : Substitute
{
    public AsposeTarget AsposeTarget { get; set; }

    public override ITarget Target => AsposeTarget;

    public AsposeSubstitute()
    {
    }

    public AsposeSubstitute(Instruction instruction, AsposeTarget target)
    {
        Instruction = instruction;
        AsposeTarget = target;
    }

    public AsposeSubstitute(Instruction instruction, ITarget target)
    {
        Instruction = instruction;
        // The 'as' cast leaves AsposeTarget null for any other kind of ITarget, and Target then
        // returns null.
        AsposeTarget = target as AsposeTarget;
    }
}
