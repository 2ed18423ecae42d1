using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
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
    /// Renders the whole client, its router and layout, at the given address.
    /// </summary>
    protected IRenderedComponent<App> RenderAt(string uri)
    {
        Navigation.NavigateTo(uri);
        return Render<App>();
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
