using System.Net.Http.Json;
using Bunit;
using TestRecorder.Shared.Messages;
using TestRecorder.Web.Pages;

namespace TestRecorder.Web.Tests;

public class ViewTestsTests : StandInContext
{
    [Fact]
    public async Task ListsSavedTestsByPageAndSortsByColumn()
    {
        // Descriptions run against the names, so a sort by Description differs from the default.
        for (var i = 0; i < 12; i++)
        {
            await Http.PostAsJsonAsync("/api/Test/SaveTest",
                new TestMessage { TestName = $"T{i:00}", Description = $"D{11 - i:00}", SupportedTargets = ["Juego"] });
        }

        var page = Render<ViewTests>();
        page.WaitForAssertion(() =>
        {
            Assert.Equal(10, page.FindAll("tbody button").Count(b => b.TextContent == "Delete"));
            Assert.Contains("12", page.Find(".summary").TextContent);
        });

        page.FindAll("th button.col-title")[1].Click();
        page.WaitForAssertion(() => Assert.Equal(
            Enumerable.Range(2, 10).Reverse().Select(i => $"T{i:00}"),
            page.FindAll("tbody tr td:nth-child(2)").Select(c => c.TextContent.Trim())));
    }

    [Fact]
    public async Task DeletesOnlyOnYesAndNotifiesARefusal()
    {
        foreach (var name in new[] { "Boot", "Blink" })
        {
            await Http.PostAsJsonAsync("/api/Test/SaveTest", new TestMessage { TestName = name, Description = "d", SupportedTargets = ["Juego"] });
        }
        var app = RenderAt("/viewtests");
        // The grid pads a page with empty rows, so rows are counted by their Delete buttons.
        List<AngleSharp.Dom.IElement> DeleteButtons() => app.FindAll("tbody button").Where(b => b.TextContent == "Delete").ToList();
        app.WaitForAssertion(() => Assert.Equal(2, DeleteButtons().Count));

        void DeleteFirstRowAnswering(string answer)
        {
            DeleteButtons()[0].Click();
            app.WaitForAssertion(() => Assert.Contains("Are you sure you want to delete test?", app.Markup));
            app.FindAll(".rz-dialog button").First(b => b.TextContent.Trim() == answer).Click();
        }

        DeleteFirstRowAnswering("No");
        app.WaitForAssertion(() => Assert.DoesNotContain("Are you sure", app.Markup));
        Assert.Equal(2, (await StoredTests()).Count);

        DeleteFirstRowAnswering("Yes");
        app.WaitForAssertion(() => Assert.Single(DeleteButtons()));
        var left = Assert.Single(await StoredTests());
        Assert.Contains(left.TestName!, app.Find("tbody").TextContent);

        // Removed behind the page's back, so the stand-in refuses the page's delete.
        await Http.PostAsJsonAsync("/api/Test/DeleteTest", left);
        DeleteFirstRowAnswering("Yes");
        app.WaitForAssertion(() => Assert.Contains("Test not found.", app.Markup));
    }

    private async Task<List<TestMessage>> StoredTests() =>
        (await Http.GetFromJsonAsync<ResponseMessage<List<TestMessage>>>("/api/Test/GetAllTests"))!.Data!;
}
