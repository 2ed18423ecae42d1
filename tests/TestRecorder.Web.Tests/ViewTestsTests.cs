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
            Assert.Equal(10, page.FindAll("tbody tr").Count);
            Assert.Contains("12", page.Find(".summary").TextContent);
        });

        page.FindAll("th button.col-title")[1].Click();
        page.WaitForAssertion(() => Assert.Equal(
            Enumerable.Range(2, 10).Reverse().Select(i => $"T{i:00}"),
            page.FindAll("tbody tr td:nth-child(2)").Select(c => c.TextContent.Trim())));
    }
}
