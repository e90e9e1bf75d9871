// The MAUI stand-in keeps one app, one main thread and one device at a time: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
