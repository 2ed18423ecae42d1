namespace TestRecorder.Shared.Messages;

/// <summary>
/// One page of test results and the count of all of them.
/// </summary>
public class TestResultResponseMessage
{
    public List<TestResultMessage> Results { get; set; } = new();
    public int TotalCount { get; set; }
}
