/*
 * Holds two strings: a field class name and a property name.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    internal class SubstitutionFieldListItem
    {
        public string FieldClassName { get; set; }
        public string FieldClassProperty { get; set; }
    }
}
