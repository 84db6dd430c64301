using Xunit;

// The window tests share one WinForms thread and one phrase table.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
