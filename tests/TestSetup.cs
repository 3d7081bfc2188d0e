// Forms need the one WinForms thread Mono gives them; tests that make windows must not overlap.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
