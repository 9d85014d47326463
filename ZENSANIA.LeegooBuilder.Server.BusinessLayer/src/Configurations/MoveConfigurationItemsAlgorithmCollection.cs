using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

/// <summary>
/// One pass of a move request: NextStep says whether the request is still to be moved, Execute moves it.
/// </summary>
public class MoveConfigurationItemsAlgorithmCollection
{
    private readonly MoveConfigurationItemsAlgorithmCollectionFactory _factory;
    private readonly MoveConfigurationItemsParameters _args;

    internal MoveConfigurationItemsAlgorithmCollection(MoveConfigurationItemsAlgorithmCollectionFactory factory, MoveConfigurationItemsParameters args)
    {
        _factory = factory;
        _args = args;
    }

    public MoveConfigurationItemsAlgorithmRepeatStatus NextStep()
    {
        return _factory.IsMoved(_args) ? MoveConfigurationItemsAlgorithmRepeatStatus.Break : MoveConfigurationItemsAlgorithmRepeatStatus.Repeat;
    }

    public void Execute()
    {
        _factory.Move(_args);
    }
}
