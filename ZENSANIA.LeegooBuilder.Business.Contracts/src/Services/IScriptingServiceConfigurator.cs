/*
 * Extends IScriptingService with two overloads that hand over a logic service. The compiler picks
 * the overload from the static type of the argument.
 */
namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IScriptingServiceConfigurator : IScriptingService
    {
        void SetConfiguratorLogicService(IConfiguratorLogicService logicService);

        void SetConfiguratorLogicService(IConfiguratorLogicServiceForSubConfigurations logicService);
    }
}
