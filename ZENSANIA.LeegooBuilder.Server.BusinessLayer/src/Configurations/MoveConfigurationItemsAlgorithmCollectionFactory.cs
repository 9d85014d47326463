/*
 * Creates the move passes and records which request objects have been moved, so each pass can ask
 * whether its request still needs moving before running it.
 */
using System.Runtime.CompilerServices;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

/// <summary>
/// Creates the move passes of ConfigurationService and remembers which requests have been moved,
/// so a request is moved once (ConfigurationService.MoveConfigurationItemsInTree).
/// </summary>
public class MoveConfigurationItemsAlgorithmCollectionFactory
{
    private readonly ConfigurationService _configurationService;
    /// <summary>
    /// ConditionalWeakTable keys by reference and holds keys weakly, so a record disappears with
    /// its request, and an equal but distinct parameters object counts as not moved.
    /// </summary>
    private readonly ConditionalWeakTable<MoveConfigurationItemsParameters, object> _movedRequests = new();

    internal MoveConfigurationItemsAlgorithmCollectionFactory(ConfigurationService configurationService)
    {
        _configurationService = configurationService;
    }

    public MoveConfigurationItemsAlgorithmCollection GetInstance(MoveConfigurationItemsParameters args)
    {
        return new MoveConfigurationItemsAlgorithmCollection(this, args);
    }

    internal bool IsMoved(MoveConfigurationItemsParameters args)
    {
        return _movedRequests.TryGetValue(args, out _);
    }

    internal void Move(MoveConfigurationItemsParameters args)
    {
        // The request is marked before the move runs, so it stays marked even when the move
        // reports an error and this method throws.
        _movedRequests.AddOrUpdate(args, args);
        // Blocks on the asynchronous move, and an error result becomes a BusinessLayerException
        // with its short message.
        var (error, _) = _configurationService.MoveConfigurationItemsInTree(args).GetAwaiter().GetResult();
        if (error != null)
        {
            throw new BusinessLayerException(error.ShortMessage);
        }
    }
}
