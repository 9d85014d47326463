/*
 * Lists import/export exception kinds; entity validation is the sole member.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
    public enum ExceptionType
    {
        EntityValidationException,
    }
}
