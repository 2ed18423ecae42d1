/*
 * One recorded run of a test as the client and backend exchange it. The backend's get and delete
 * calls match a result only when both its TestID and ResultID agree.
 */
namespace TestRecorder.Shared.Messages;

public class TestResultMessage
{
    public Guid? TestID { get; set; }
    public Guid? ResultID { get; set; }
    public string? TestName { get; set; }
    public DateTime? StartedTimestamp { get; set; }
    public DateTime? CompletedTimestamp { get; set; }
    public string? TargetPlatform { get; set; }
    public string? MeadowOSVersion { get; set; }
    public string? TargetInfo { get; set; }
    public string? TestRunBy { get; set; }
    public string? State { get; set; }
    public IEnumerable<string>? Output { get; set; }
}
