/*
 * Typed container of RuleHeader entities over LeegooBuilderContainer, built empty or from a list
 * or any sequence of headers.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    using global::System.Collections.Generic;

    public class RuleHeaders : LeegooBuilderContainer<RuleHeader>
    {
        public RuleHeaders()
        {
        }

        public RuleHeaders(List<RuleHeader> list) : base(list)
        {
        }

        public RuleHeaders(IEnumerable<RuleHeader> collection) : base(collection)
        {
        }
    }
}
