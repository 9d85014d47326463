/*
 * Declares an internal class with no members or behaviour.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

internal class DocumentMiscellaneousQueryConditions
{
}
