/*
 * Declares an internal, member-less attribute type named serializableAttribute.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    internal class serializableAttribute : System.Attribute
    {
    }
}
