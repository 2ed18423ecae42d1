/*
 * Checks that IApiService reports a failed envelope when a response body cannot be read as a
 * ResponseMessage. Each call still completes normally.
 */
using Microsoft.Extensions.DependencyInjection;
using TestRecorder.Shared.Messages;
using TestRecorder.Web.Services;

namespace TestRecorder.Web.Tests;

public class ApiServiceTests : StandInContext
{
    [Fact]
    public async Task TurnsABodyThatIsNotTheEnvelopeIntoAFailure()
    {
        // Resolves the same ApiService the pages use, wired to the in-process backend's
        // HttpClient.
        var api = Services.GetRequiredService<IApiService>();

        // The stand-in answers an unknown call with the client's index.html.
        var plain = await api.PostAsJsonAsync("Test/NoSuchCall", new TestMessage());
        var typed = await api.PostAsJsonAsync<TestMessage, TestMessage>("Test/NoSuchCall", new TestMessage());

        // The untyped and typed post overloads both fail with the same message prefix.
        Assert.False(plain.IsSuccessful);
        Assert.StartsWith("An error occurred: ", plain.ErrorMessage);
        Assert.False(typed.IsSuccessful);
        Assert.StartsWith("An error occurred: ", typed.ErrorMessage);
        // The GET path turns the same non-envelope body into the same kind of failure.
        var got = await api.GetFromJsonAsync<TestMessage>("Test/NoSuchCall");
        Assert.False(got.IsSuccessful);
        Assert.StartsWith("An error occurred: ", got.ErrorMessage);
    }
}
