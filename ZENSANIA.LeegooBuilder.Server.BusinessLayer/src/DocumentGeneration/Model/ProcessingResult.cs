/*
 * Empty base record for solver outcomes such as text, sub-document, merge field and error results.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;

public abstract record ProcessingResult
{
}
