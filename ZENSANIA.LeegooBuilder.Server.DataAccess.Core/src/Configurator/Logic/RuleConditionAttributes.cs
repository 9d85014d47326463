/*
 * Typed collection of RuleConditionAttribute entities; each constructor hands its items straight
 * to the LeegooBuilderContainer base without filtering or copying them here.
 */
using System.Collections.Generic;
using System.Collections;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    public partial class RuleConditionAttributes : LeegooBuilderContainer<RuleConditionAttribute>
    { 
        public RuleConditionAttributes()
        {
        }

        public RuleConditionAttributes(List<RuleConditionAttribute> list) : base(list)
        {
        }

        public RuleConditionAttributes(IEnumerable<RuleConditionAttribute> collection) : base(collection)
        {
        }
    }
}
