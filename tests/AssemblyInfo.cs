// The host keeps one active project, one service registry and one message log: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
