/*
 * Starts the WebAssembly client, mounting App at #app and registering the services its pages
 * resolve.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Radzen;
using TestRecorder.Web;
using TestRecorder.Web.Services;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

// Rooting the client at the host's base address lets relative request paths reach the serving
// host.
builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddScoped<IApiService, ApiService>();
builder.Services.AddRadzenComponents();

await builder.Build().RunAsync();
