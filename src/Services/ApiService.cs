/*
 * Wraps HttpClient calls to the backend under an /api/ prefix and reports failures as unsuccessful
 * ResponseMessage envelopes instead of throwing. Both POST overloads and the GET method send the
 * caller's relative path through GetApiUrl. Callers check IsSuccessful and ErrorMessage rather
 * than catching exceptions, except when a GET is cancelled through its own token.
 */
using System.Text.Json;
using TestRecorder.Shared.Messages;
using Microsoft.AspNetCore.Components;

namespace TestRecorder.Web.Services;

public class ApiService : IApiService
{
    private readonly HttpClient _http;
    private readonly NavigationManager _navManager;
    private readonly JsonSerializerOptions _options;
    private readonly IConfiguration _configuration;
    public ApiService(HttpClient http, NavigationManager navManager, IConfiguration configuration)
    {
        _http = http;
        _navManager = navManager;
        _configuration = configuration;
        // Case-insensitive matching lets camelCase JSON fill the PascalCase envelope properties in
        // the POST reads.
        _options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
    }

    public async Task<ResponseMessage<Tout>> PostAsJsonAsync<Tin, Tout>(string url, Tin request)
    {
        try
        {
            var response = await _http.PostAsJsonAsync(GetApiUrl(url), request);
            // The body is parsed whatever the status code, so an error envelope sent by the server
            // reaches the caller intact; a body of JSON null falls through to the reason-phrase
            // fallback.
            var result = await response.Content.ReadFromJsonAsync<ResponseMessage<Tout>>(_options);
            return result ?? new ResponseMessage<Tout> { IsSuccessful = false, ErrorMessage = response?.ReasonPhrase };
        }
        catch (Exception ex)
        {
            // Network failures and bodies that aren't valid JSON for the envelope land here
            // instead of propagating.
            return new ResponseMessage<Tout> { IsSuccessful = false, ErrorMessage = $"An error occurred: {ex.Message}" };
        }
    }

    public async Task<ResponseMessage> PostAsJsonAsync<Tin>(string url, Tin request)
    {
        try
        {
            var response = await _http.PostAsJsonAsync(GetApiUrl(url), request);
            // Same flow as the generic overload, for endpoints whose envelope carries no payload.
            var result = await response.Content.ReadFromJsonAsync<ResponseMessage>(_options);
            return result ?? new ResponseMessage { IsSuccessful = false, ErrorMessage = response?.ReasonPhrase };
        }
        catch (Exception ex)
        {
            return new ResponseMessage { IsSuccessful = false, ErrorMessage = $"An error occurred: {ex.Message}" };
        }
    }

    public async Task<ResponseMessage<T>> GetFromJsonAsync<T>(string url, Dictionary<string, object> queryString = null, CancellationToken token = default)
    {
        // A null query becomes an empty map, which leaves the path unchanged; url "tests" with
        // {"page": 2} becomes "/api/tests?page=2".
        string filterUrl = _navManager.GetUriWithQueryParameters(GetApiUrl(url), queryString ?? new Dictionary<string, object>());
        try
        {
            return await _http.GetFromJsonAsync<ResponseMessage<T>>(filterUrl, token);
        }
        catch (Exception ex) when (!token.IsCancellationRequested)
        {
            // As with the POST methods, a non-success status or bad JSON becomes an unsuccessful
            // envelope; only the caller's own cancellation still throws.
            return new ResponseMessage<T> { IsSuccessful = false, ErrorMessage = $"An error occurred: {ex.Message}" };
        }
    }

    /// <summary>
    /// The result is root-relative, so HttpClient resolves it against its BaseAddress.
    /// </summary>
    private string GetApiUrl(string apiUrl)
    {
        return $"/api/{apiUrl}";
    }
}
