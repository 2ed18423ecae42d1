/*
 * Declares the envelope-returning HTTP calls: POST with or without a typed payload, and a GET with
 * query parameters.
 */
using TestRecorder.Shared.Messages;

namespace TestRecorder.Web.Services
{
    public interface IApiService
    {
        Task<ResponseMessage<Tout>> PostAsJsonAsync<Tin,Tout>(string url, Tin request);
        Task<ResponseMessage> PostAsJsonAsync<Tin>(string url, Tin request);
        Task<ResponseMessage<T>> GetFromJsonAsync<T>(string url, Dictionary<string, object> queryString = null, CancellationToken token = new());
    }
}
