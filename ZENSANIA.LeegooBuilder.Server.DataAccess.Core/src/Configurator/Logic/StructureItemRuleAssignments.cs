/*
 * Named collection type for StructureItemRuleAssignment entities; its three constructors only pass
 * through to LeegooBuilderContainer, starting empty or from a list or sequence.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    public class StructureItemRuleAssignments : LeegooBuilderContainer<StructureItemRuleAssignment>
    {
        public StructureItemRuleAssignments()
        {
        }

        public StructureItemRuleAssignments(global::System.Collections.Generic.List<StructureItemRuleAssignment> list) : base(list)
        {
        }

        public StructureItemRuleAssignments(global::System.Collections.Generic.IEnumerable<StructureItemRuleAssignment> collection) : base(collection)
        {
        }
    }
}
