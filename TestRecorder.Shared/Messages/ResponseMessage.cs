namespace TestRecorder.Shared.Messages;

/// <summary>
/// The envelope of every backend answer.
/// </summary>
public class ResponseMessage
{
    public bool IsSuccessful { get; set; }
    public string? ErrorMessage { get; set; }
}

public class ResponseMessage<T> : ResponseMessage
{
    public T? Data { get; set; }
}
