namespace TestRecorder.Shared.Messages;

/// <summary>
/// One page of tests and the count of all of them.
/// </summary>
public class TestResponseMessage
{
    public List<TestMessage> Results { get; set; } = new();
    public int TotalCount { get; set; }
}
