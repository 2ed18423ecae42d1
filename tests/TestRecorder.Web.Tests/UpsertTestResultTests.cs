/*
 * Drives the add and edit forms for test results through the whole rendered client, then reads the
 * backend's store directly to check what was saved. The add test walks the form's checks in order:
 * first no test picked, then a start that comes after completion. It confirms that nothing is
 * stored until both checks pass. The edit test confirms that saving keeps the loaded ResultID, so
 * the record is overwritten rather than added.
 */
using Bunit;
using TestRecorder.Shared.Messages;

namespace TestRecorder.Web.Tests;

public class UpsertTestResultTests : StandInContext
{
    /// <summary>
    /// Calls the paging endpoint with no limit, so Results holds every stored record.
    /// </summary>
    private async Task<List<TestResultMessage>> StoredResults() =>
        (await Stored<TestResultResponseMessage>("TestResult/GetAllTestResults")).Results;

    [Fact]
    public async Task AddsResultUnderThePickedTestAfterItsChecksPass()
    {
        await Save("Test/SaveTest", new TestMessage { TestName = "Blink", Description = "d", SupportedTargets = ["AISU"] });
        var boot = await Save("Test/SaveTest", new TestMessage { TestName = "Boot", Description = "d", SupportedTargets = ["Juego", "Clima"] });

        var app = RenderAt("/viewtestresults");
        app.Find("button.btn-primary").Click();
        app.WaitForAssertion(() => Assert.Equal("Add Test Result", app.Find("h3").TextContent));
        // Waits until the test picker lists the saved tests before the form is submitted.
        app.WaitForAssertion(() => Assert.Contains("Boot", app.Find("select").TextContent));

        // Submitting with no test picked must fail the first check.
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Please select a test.", app.Markup));

        app.Find("select").Change(boot.TestID.ToString());
        // Picking a test narrows the platform options to a blank entry followed by that test's
        // supported targets.
        Assert.Equal(["", "Juego", "Clima"], app.FindAll("#TargetPlatform option").Select(o => o.GetAttribute("value")));
        var dates = app.FindAll(".rz-datepicker > input");
        // Started is set an hour after completed, so the date-order check will reject the form.
        dates[0].Change("12/13/2026 10:00");
        dates[1].Change("12/13/2026 09:00");
        app.Find("#TargetPlatform").Change("Clima");
        app.Find("#MeadowOSVersion").Change("1.2");
        app.Find("#TestRunBy").Change("Ann");
        app.Find("#State").Change("Success");
        // Each line is typed into the output box and then appended with Add Output.
        foreach (var line in new[] { "one", "two", "three" })
        {
            app.Find("#OutputInfo").Change(line);
            app.FindAll("button").First(b => b.TextContent == "Add Output").Click();
        }
        // Clicking an output line's alert removes it, which leaves the first and third lines.
        app.FindAll(".alert").First(a => a.TextContent == "two").Click();
        Assert.Equal(["one", "three"], app.FindAll(".alert").Select(a => a.TextContent));

        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Please select a started date that starts before completed date.", app.Markup));
        // The rejected submit reached no backend store.
        Assert.Empty(await StoredResults());

        // Moving completed to 11:00 puts it after the 10:00 start, so the form now passes.
        app.FindAll(".rz-datepicker > input")[1].Change("12/13/2026 11:00");
        app.Find("form").Submit();

        // On success the page returns to the results list, and the new row appears there.
        app.WaitForAssertion(() => Assert.Contains("Ann", app.Find("tbody").TextContent));
        Assert.EndsWith("/viewtestresults", Navigation.Uri);
        var saved = Assert.Single(await StoredResults());
        // The saved record takes its test id and name from the picked test, not from the test
        // saved first.
        Assert.Equal((boot.TestID, "Boot", "Clima"), (saved.TestID, saved.TestName, saved.TargetPlatform));
        Assert.Equal(["one", "three"], saved.Output!);
    }

    [Fact]
    public async Task EditReplacesTheResultItLoaded()
    {
        var test = await Save("Test/SaveTest", new TestMessage { TestName = "Boot", Description = "d", SupportedTargets = ["Juego", "Clima"] });
        var stored = await SaveResult(test, DateTime.UtcNow, "Ann");
        // A record saved with no output lines loads with a null Output.
        stored.Output = null;
        // Saving again under the same ResultID overwrites the stored record in place.
        await Save("TestResult/SaveTestResult", stored);

        var app = RenderAt("/viewtestresults");
        // The first button in the row opens the edit page.
        app.WaitForElement("tbody button").Click();
        app.WaitForAssertion(() => Assert.Equal("Edit Test Result", app.Find("h3").TextContent));
        // The edit address carries both ids, since the backend finds a result only by the pair.
        Assert.EndsWith($"/edittestresult?testId={test.TestID}&resultId={stored.ResultID}", Navigation.Uri);
        Assert.Equal("Ann", app.Find("#TestRunBy").GetAttribute("value"));
        Assert.Equal(["", "Juego", "Clima"], app.FindAll("#TargetPlatform option").Select(o => o.GetAttribute("value")));

        app.Find("#TestRunBy").Change("Bob");
        app.Find("#OutputInfo").Change("flash ok");
        app.FindAll("button").First(b => b.TextContent == "Add Output").Click();
        app.Find("form").Submit();

        app.WaitForAssertion(() => Assert.EndsWith("/viewtestresults", Navigation.Uri));
        var saved = Assert.Single(await StoredResults());
        // One stored record under the same ResultID shows that the edit replaced the result
        // instead of adding one.
        Assert.Equal((stored.ResultID, "Bob"), (saved.ResultID, saved.TestRunBy));
        // Adding a line to a record whose Output was null yields a one-line list.
        Assert.Equal(["flash ok"], saved.Output!);
    }
}
