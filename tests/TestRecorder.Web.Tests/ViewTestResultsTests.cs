/*
 * Checks the results list page for paging and column sorting, a failed load, and deletion through
 * its confirmation dialog. Records are seeded by posting straight to the in-process backend, and
 * then the whole client is rendered at the list's address.
 */
using Bunit;
using TestRecorder.Shared.Messages;

namespace TestRecorder.Web.Tests;

public class ViewTestResultsTests : StandInContext
{
    /// <summary>
    /// Every result in these tests hangs off this one test.
    /// </summary>
    private async Task<TestMessage> SaveTest() =>
        await Save("Test/SaveTest", new TestMessage { TestName = "Boot", Description = "d", SupportedTargets = ["Juego"] });

    [Fact]
    public async Task ListsSavedResultsByPageAndSortsByColumn()
    {
        var test = await SaveTest();
        // Run-by names run against the start times, so a sort by Run By differs from the default.
        for (var i = 0; i < 11; i++)
        {
            // At i = 0 the start is midnight and the runner is R10; at i = 10 the start is 10:00
            // and the runner is R00.
            await SaveResult(test, new DateTime(2026, 1, 1).AddHours(i), $"R{10 - i:00}");
        }

        var app = RenderAt("/viewtestresults");
        app.WaitForAssertion(() =>
        {
            // Eleven results fill one ten-row page, while the summary still reports the full count
            // of 11.
            Assert.Equal(10, DeleteButtons(app).Count);
            Assert.Contains("11", app.Find(".summary").TextContent);
        });

        // Sorting by Run By ascending puts R00 through R09 on the first page. The eighth cell of
        // each row is read as that value.
        app.FindAll("th button.col-title").First(b => b.TextContent.Trim() == "Run By").Click();
        app.WaitForAssertion(() => Assert.Equal(
            Enumerable.Range(0, 10).Select(i => $"R{i:00}"),
            app.FindAll("tbody tr td:nth-child(8)").Select(c => c.TextContent.Trim())));
    }

    [Fact]
    public void NotifiesAFailedLoadAndListsNothing() => AssertAFailedLoadIsNotified("/viewtestresults", "Failed to get test results.");

    [Fact]
    public async Task DeletesOnlyOnYesAndNotifiesARefusal()
    {
        const string question = "Are you sure you want to delete test result?";
        var test = await SaveTest();
        await SaveResult(test, DateTime.UtcNow, "Ann");
        await SaveResult(test, DateTime.UtcNow, "Bob");
        var app = RenderAt("/viewtestresults");
        app.WaitForAssertion(() => Assert.Equal(2, DeleteButtons(app).Count));

        // Answering No leaves both records stored.
        DeleteFirstRowAnswering(app, question, "No");
        Assert.Equal(2, (await Stored<TestResultResponseMessage>("TestResult/GetAllTestResults")).TotalCount);

        DeleteFirstRowAnswering(app, question, "Yes");
        app.WaitForAssertion(() => Assert.Single(DeleteButtons(app)));
        var left = Assert.Single((await Stored<TestResultResponseMessage>("TestResult/GetAllTestResults")).Results);
        Assert.Contains(left.TestRunBy!, app.Find("tbody").TextContent);

        // Removed behind the page's back, so the stand-in refuses the page's delete.
        await Save("TestResult/DeleteTestResult", left);
        DeleteFirstRowAnswering(app, question, "Yes");
        // The backend's not-found message is shown on the page.
        app.WaitForAssertion(() => Assert.Contains("Test result not found.", app.Markup));
    }
}
