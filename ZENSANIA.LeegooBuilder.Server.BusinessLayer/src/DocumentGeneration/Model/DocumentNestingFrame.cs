/*
 * Identifies one level of document nesting by kind and key, printed as "Kind:Key".
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;

public readonly record struct DocumentNestingFrame(DocumentNestingKind Kind, string Key)
{
    public override string ToString() => $"{Kind}:{Key}";
}
