/*
 * Checks the tests list page the same way as the results list. It covers ten-row paging with a
 * total count, sorting by a column title, a failed load, and deletion confirmed through a dialog.
 * Tests are seeded by posting straight to the backend before the client renders.
 */
using Bunit;
using TestRecorder.Shared.Messages;

namespace TestRecorder.Web.Tests;

public class ViewTestsTests : StandInContext
{
    [Fact]
    public async Task ListsSavedTestsByPageAndSortsByColumn()
    {
        // Descriptions run against the names, so a sort by Description differs from the default.
        for (var i = 0; i < 12; i++)
        {
            // For i = 0 the name is T00 and the description D11; for i = 11 they are T11 and D00.
            await Save("Test/SaveTest", new TestMessage { TestName = $"T{i:00}", Description = $"D{11 - i:00}", SupportedTargets = ["Juego"] });
        }

        var app = RenderAt("/viewtests");
        app.WaitForAssertion(() =>
        {
            Assert.Equal(10, DeleteButtons(app).Count);
            Assert.Contains("12", app.Find(".summary").TextContent);
        });

        // The second column title is clicked, and the expected names T11 down to T02 belong to
        // descriptions D00 through D09. So this column sorts by description, ascending.
        app.FindAll("th button.col-title")[1].Click();
        app.WaitForAssertion(() => Assert.Equal(
            Enumerable.Range(2, 10).Reverse().Select(i => $"T{i:00}"),
            app.FindAll("tbody tr td:nth-child(2)").Select(c => c.TextContent.Trim())));
    }

    [Fact]
    public void NotifiesAFailedLoadAndListsNothing() => AssertAFailedLoadIsNotified("/viewtests", "Failed to get tests.");

    [Fact]
    public async Task DeletesOnlyOnYesAndNotifiesARefusal()
    {
        const string question = "Are you sure you want to delete test?";
        foreach (var name in new[] { "Boot", "Blink" })
        {
            await Save("Test/SaveTest", new TestMessage { TestName = name, Description = "d", SupportedTargets = ["Juego"] });
        }
        var app = RenderAt("/viewtests");
        app.WaitForAssertion(() => Assert.Equal(2, DeleteButtons(app).Count));

        DeleteFirstRowAnswering(app, question, "No");
        // Answering No keeps both tests stored.
        Assert.Equal(2, (await Stored<List<TestMessage>>("Test/GetAllTests")).Count);

        DeleteFirstRowAnswering(app, question, "Yes");
        app.WaitForAssertion(() => Assert.Single(DeleteButtons(app)));
        var left = Assert.Single(await Stored<List<TestMessage>>("Test/GetAllTests"));
        Assert.Contains(left.TestName!, app.Find("tbody").TextContent);

        // Removed behind the page's back, so the stand-in refuses the page's delete.
        await Save("Test/DeleteTest", left);
        DeleteFirstRowAnswering(app, question, "Yes");
        // The refusal's message reaches the page.
        app.WaitForAssertion(() => Assert.Contains("Test not found.", app.Markup));
    }
}
