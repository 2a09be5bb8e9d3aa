global using Xunit;

// The pages run against the stub in-process; one test at a time keeps their waits apart on a two-core machine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
