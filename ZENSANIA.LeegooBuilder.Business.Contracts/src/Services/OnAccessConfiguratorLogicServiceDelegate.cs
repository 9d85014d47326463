/*
 * Delegate type that resolves an IConfiguratorLogicService from a string identifier.
 */
namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public delegate IConfiguratorLogicService OnAccessConfiguratorLogicServiceDelegate(string identifier);
}
