/*
 * Property attribute that records a name and an integer position for an S-expression argument,
 * both fixed at construction.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

using System;

[AttributeUsage(AttributeTargets.Property)]
internal sealed class SExpressionArgumentAttribute : Attribute
{
    public SExpressionArgumentAttribute(string name, int position)
    {
        Name = name;
        Position = position;
    }

    public string Name { get; }

    public int Position { get; }
}
