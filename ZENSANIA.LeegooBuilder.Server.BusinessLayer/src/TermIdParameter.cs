/*
 * Declares an internal class whose only member is an empty parameterless constructor, so its
 * instances hold no state.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    internal class TermIdParameter
    {
        public TermIdParameter()
        {

        }
    }
}
