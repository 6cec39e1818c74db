using Xunit;

// WinForms はシングルスレッドなので、テストクラスを並列に走らせない。
[assembly: CollectionBehavior(DisableTestParallelization = true)]
