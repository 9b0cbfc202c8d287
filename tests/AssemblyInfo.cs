using Xunit;

// The services are process-wide, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
