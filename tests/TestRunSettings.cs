using Xunit;

// The test classes share the Mono registry (datapath, flavour keys) and LocalAppData, so they run one
// after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
