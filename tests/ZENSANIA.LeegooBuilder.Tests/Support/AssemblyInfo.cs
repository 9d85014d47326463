using Xunit;

// The data access keeps its database in static state (StaticData, DataRepository), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
