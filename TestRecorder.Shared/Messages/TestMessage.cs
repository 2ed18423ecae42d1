/*
 * A test definition as the client and backend exchange it.
 */
namespace TestRecorder.Shared.Messages;

public class TestMessage
{
    public Guid? TestID { get; set; }
    public string? TestName { get; set; }
    public string? Description { get; set; }
    public List<string>? SupportedTargets { get; set; }
}
