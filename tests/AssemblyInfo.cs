using Xunit;

// The stand-in engine is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
