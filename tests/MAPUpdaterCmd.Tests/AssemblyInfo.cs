using Xunit;

// The link-map data model is a process-wide singleton: the tests that read maps must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
