// Mono's WinForms is not thread-safe: run the test classes one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
