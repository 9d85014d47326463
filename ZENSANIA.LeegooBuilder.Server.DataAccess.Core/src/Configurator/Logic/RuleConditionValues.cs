/*
 * Typed collection of RuleConditionValue entities; every constructor just forwards its list or
 * sequence to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;
using System.Collections;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    public partial class RuleConditionValues : LeegooBuilderContainer<RuleConditionValue>
    { 
        public RuleConditionValues()
        {
        }

        public RuleConditionValues(List<RuleConditionValue> list) : base(list)
        {
        }

        public RuleConditionValues(IEnumerable<RuleConditionValue> collection) : base(collection)
        {
        }
    }
}
