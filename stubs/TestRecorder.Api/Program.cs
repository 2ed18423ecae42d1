// Stand-in for the TestRecorder backend server, which is not part of this repository.
// It keeps tests and results in memory for the life of the process, answers the client's
// /api calls with ResponseMessage envelopes, and serves the client itself, so one process
// starts the whole program.
using System.Collections.Concurrent;
using TestRecorder.Shared.Messages;

var builder = WebApplication.CreateBuilder(args);
// Serves the referenced client's files in every environment, not only in Development.
builder.WebHost.UseStaticWebAssets();
var app = builder.Build();

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

var tests = new ConcurrentDictionary<Guid, TestMessage>();
var results = new ConcurrentDictionary<Guid, TestResultMessage>();

// Sort keys by the sortBy values the pages send: their default, or a grid column's title.
var testSorts = new Dictionary<string, Func<TestMessage, object?>>
{
    ["Name"] = t => t.TestName,
    ["Test Name"] = t => t.TestName,
    ["Description"] = t => t.Description,
    ["SupportedTargets"] = t => string.Join(',', t.SupportedTargets ?? []),
};
var resultSorts = new Dictionary<string, Func<TestResultMessage, object?>>
{
    ["StartedTimestamp"] = r => r.StartedTimestamp,
    ["Test Name"] = r => r.TestName,
    ["Started"] = r => r.StartedTimestamp,
    ["Completed"] = r => r.CompletedTimestamp,
    ["Platform"] = r => r.TargetPlatform,
    ["OS Version"] = r => r.MeadowOSVersion,
    ["Target Info"] = r => r.TargetInfo,
    ["Run By"] = r => r.TestRunBy,
    ["State"] = r => r.State,
    ["Output"] = r => string.Join(", ", r.Output ?? []),
};

var api = app.MapGroup("/api");

api.MapGet("/Test/GetAllTestsSorted", (int skip = 0, int? limit = null, string sortBy = "Name", bool sortByAsc = true) =>
    Ok(new TestResponseMessage
    {
        Results = Page(tests.Values, testSorts.GetValueOrDefault(sortBy, testSorts["Name"]), sortByAsc, skip, limit),
        TotalCount = tests.Count
    }));

api.MapGet("/Test/GetAllTests", () => Ok(tests.Values.OrderBy(t => t.TestName).ToList()));

api.MapGet("/Test/GetTest", (Guid testId) =>
    tests.TryGetValue(testId, out var test) ? Ok(test) : Fail<TestMessage>("Test not found."));

api.MapPost("/Test/SaveTest", (TestMessage test) =>
{
    test.TestID ??= Guid.NewGuid();
    tests[test.TestID.Value] = test;
    return Ok(test);
});

api.MapPost("/Test/DeleteTest", (TestMessage test) =>
    test.TestID is Guid id && tests.TryRemove(id, out var removed) ? Ok(removed) : Fail<TestMessage>("Test not found."));

api.MapGet("/TestResult/GetAllTestResults", (int skip = 0, int? limit = null, string sortBy = "StartedTimestamp", bool sortByAsc = true) =>
    Ok(new TestResultResponseMessage
    {
        Results = Page(results.Values, resultSorts.GetValueOrDefault(sortBy, resultSorts["StartedTimestamp"]), sortByAsc, skip, limit),
        TotalCount = results.Count
    }));

api.MapGet("/TestResult/GetTestResult", (Guid testId, Guid resultId) =>
    FindResult(testId, resultId) is { } result ? Ok(result) : Fail<TestResultMessage>("Test result not found."));

api.MapPost("/TestResult/SaveTestResult", (TestResultMessage result) =>
{
    result.ResultID ??= Guid.NewGuid();
    results[result.ResultID.Value] = result;
    return Ok(result);
});

api.MapPost("/TestResult/DeleteTestResult", (TestResultMessage key) =>
    FindResult(key.TestID, key.ResultID) is { } result && results.TryRemove(result.ResultID!.Value, out _)
        ? Ok(result) : Fail<TestResultMessage>("Test result not found."));

app.MapFallbackToFile("index.html");

app.Run();

// A result is found only by both of its ids.
TestResultMessage? FindResult(Guid? testId, Guid? resultId) =>
    resultId is Guid id && results.TryGetValue(id, out var result) && result.TestID == testId ? result : null;

static List<T> Page<T>(IEnumerable<T> items, Func<T, object?> key, bool ascending, int skip, int? limit)
{
    var page = (ascending ? items.OrderBy(key) : items.OrderByDescending(key)).Skip(skip);
    return (limit is int count ? page.Take(count) : page).ToList();
}

static ResponseMessage<T> Ok<T>(T data) => new() { IsSuccessful = true, Data = data };

static ResponseMessage<T> Fail<T>(string error) => new() { IsSuccessful = false, ErrorMessage = error };

public partial class Program { }
