/*
 * Ok and Success are aliases of OK, so all three are 0 and compare equal.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public enum ResultType
    {
        OK = 0,
        Error = 1,
        Ok = OK,
        Success = OK
    }
}
