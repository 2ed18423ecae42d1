using System.Net;
using System.Net.Http.Json;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using TestRecorder.Shared.Messages;
using TestRecorder.Web.Services;

namespace TestRecorder.Web.Tests;

/// <summary>
/// Renders pages as the program joins them: the real ApiService, whose HttpClient reaches a fresh
/// in-process stand-in backend.
/// </summary>
public abstract class StandInContext : BunitContext
{
    private readonly WebApplicationFactory<Program> backend = new();

    protected HttpClient Http { get; }

    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    protected StandInContext()
    {
        Http = backend.CreateClient();
        // The WebAssembly host registers IConfiguration; bUnit does not.
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
        Services.AddSingleton(Http);
        Services.AddScoped<IApiService, ApiService>();
        Services.AddRadzenComponents();
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The backends of tests that run side by side share two cores.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
    }

    /// <summary>
    /// Renders a list against a backend that answers every call with a server error.
    /// </summary>
    protected void AssertAFailedLoadIsNotified(string uri, string notice)
    {
        Services.AddSingleton(new HttpClient(new ServerError()) { BaseAddress = Http.BaseAddress });
        var app = RenderAt(uri);
        app.WaitForAssertion(() => Assert.Contains(notice, app.Markup));
        Assert.Contains("500", app.Markup);
        Assert.Empty(DeleteButtons(app));
    }

    private sealed class ServerError : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token) =>
            Task.FromResult(new HttpResponseMessage(HttpStatusCode.InternalServerError));
    }

    /// <summary>
    /// Renders the whole client, its router and layout, at the given address.
    /// </summary>
    protected IRenderedComponent<App> RenderAt(string uri)
    {
        Navigation.NavigateTo(uri);
        return Render<App>();
    }

    /// <summary>
    /// Posts a message straight to the stand-in and returns what it stored.
    /// </summary>
    protected async Task<T> Save<T>(string call, T message)
    {
        var response = await Http.PostAsJsonAsync($"/api/{call}", message);
        return (await response.Content.ReadFromJsonAsync<ResponseMessage<T>>())!.Data!;
    }

    protected Task<TestResultMessage> SaveResult(TestMessage test, DateTime started, string runBy) =>
        Save("TestResult/SaveTestResult", new TestResultMessage
        {
            TestID = test.TestID, TestName = test.TestName, StartedTimestamp = started, CompletedTimestamp = started,
            TargetPlatform = "Juego", MeadowOSVersion = "1.0", TestRunBy = runBy, State = "Success", Output = ["ok"]
        });

    protected async Task<T> Stored<T>(string call) =>
        (await Http.GetFromJsonAsync<ResponseMessage<T>>($"/api/{call}"))!.Data!;

    /// <summary>
    /// The grid pads a page with empty rows, so its rows are counted by their Delete buttons.
    /// </summary>
    protected static List<IElement> DeleteButtons(IRenderedComponent<App> app) =>
        app.FindAll("tbody button").Where(b => b.TextContent == "Delete").ToList();

    protected static void DeleteFirstRowAnswering(IRenderedComponent<App> app, string question, string answer)
    {
        DeleteButtons(app)[0].Click();
        app.WaitForAssertion(() => Assert.Contains(question, app.Markup));
        app.FindAll(".rz-dialog button").First(b => b.TextContent.Trim() == answer).Click();
        app.WaitForAssertion(() => Assert.DoesNotContain(question, app.Markup));
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            backend.Dispose();
        }
    }
}
