// WinForms state is process-wide (MainWindow.SelfReference, Settings.Instance, CommandCache.Instance).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
