using Xunit;

// The logic keeps one static flag while it scores a game (ActionController.CheckScore), as the server ran one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
