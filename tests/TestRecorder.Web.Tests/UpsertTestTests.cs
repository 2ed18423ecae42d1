/*
 * Drives the add and edit forms for tests through the full client and checks the backend's store
 * after each submit. Adding must pass a name check and then a target check before anything is
 * saved. Editing must keep the loaded TestID so that the save overwrites the same record.
 */
using Bunit;
using TestRecorder.Shared.Messages;

namespace TestRecorder.Web.Tests;

public class UpsertTestTests : StandInContext
{
    [Fact]
    public async Task AddsTestWithTickedTargetsAfterItsChecksPass()
    {
        var app = RenderAt("/viewtests");
        app.Find("button.btn-primary").Click();
        app.WaitForAssertion(() => Assert.Equal("Add Test", app.Find("h3").TextContent));

        // An empty form fails on the name first.
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Please enter a test name.", app.Markup));
        app.Find("#testName").Change("Boot");
        app.Find("#description").Change("Boots the board");
        // With a name and description filled in, the form fails next on the missing targets.
        app.Find("form").Submit();
        app.WaitForAssertion(() => Assert.Contains("Please select target platform(s).", app.Markup));
        // Neither rejected submit reached the backend.
        Assert.Empty(await Stored<List<TestMessage>>("Test/GetAllTests"));

        // Checkbox ids are the target name prefixed with chk-.
        app.Find("#chk-Juego").Change(true);
        app.Find("#chk-Clima").Change(true);
        app.Find("form").Submit();

        app.WaitForAssertion(() => Assert.Contains("Boot", app.Find("tbody").TextContent));
        Assert.EndsWith("/viewtests", Navigation.Uri);
        var saved = Assert.Single(await Stored<List<TestMessage>>("Test/GetAllTests"));
        // Both ticked targets are saved, in the order asserted.
        Assert.Equal(["Juego", "Clima"], saved.SupportedTargets);
    }

    [Fact]
    public async Task EditReplacesTheTestItLoaded()
    {
        var id = (await Save("Test/SaveTest", new TestMessage { TestName = "Boot", Description = "old", SupportedTargets = ["Juego", "Clima"] })).TestID;

        var app = RenderAt("/viewtests");
        app.WaitForElement("tbody button").Click();
        app.WaitForAssertion(() => Assert.Equal("Edit Test", app.Find("h3").TextContent));
        Assert.EndsWith($"/edittest?testId={id}", Navigation.Uri);
        Assert.Equal("Boot", app.Find("#testName").GetAttribute("value"));
        // Only the loaded test's targets render as checked.
        Assert.Equal(["chk-Juego", "chk-Clima"], app.FindAll("input[type=checkbox][checked]").Select(c => c.Id));

        app.Find("#description").Change("new");
        app.Find("form").Submit();

        app.WaitForAssertion(() => Assert.EndsWith("/viewtests", Navigation.Uri));
        var saved = Assert.Single(await Stored<List<TestMessage>>("Test/GetAllTests"));
        // The same TestID with the new description shows that the save replaced the loaded test.
        Assert.Equal((id, "new"), (saved.TestID, saved.Description));
    }
}
