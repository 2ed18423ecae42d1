using Bunit;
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

    protected StandInContext()
    {
        Http = backend.CreateClient();
        // The WebAssembly host registers IConfiguration; bUnit does not.
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
        Services.AddSingleton(Http);
        Services.AddScoped<IApiService, ApiService>();
        Services.AddRadzenComponents();
        JSInterop.Mode = JSRuntimeMode.Loose;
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
