/*
 * Property attribute that records the name under which a property is written as an S-expression
 * keyword.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

using System;

[AttributeUsage(AttributeTargets.Property)]
internal sealed class SExpressionKeywordAttribute : Attribute
{
    public SExpressionKeywordAttribute(string name)
    {
        Name = name;
    }

    public string Name { get; }
}
