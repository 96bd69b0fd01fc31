using Xunit;

// The model keeps its definitions and rules in static instances; the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
