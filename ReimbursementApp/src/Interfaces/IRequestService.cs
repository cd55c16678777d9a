/*
 * Declares asynchronous GET, POST and PUT calls by URI, each with an optional token that defaults
 * to an empty string; the two-type overloads let the sent data's type differ from the result type.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace ReimbursementApp.Interfaces
{
    public interface IRequestService
    {
        Task<TResult> GetAsync<TResult>(string uri, string token = "");
        Task<TResult> PostAsync<TResult>(string uri, TResult data, string token = "");
        Task<TResult> PostAsync<TRequest, TResult>(string uri, TRequest data, string token = "");
        Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "");
        Task<TResult> PutAsync<TRequest, TResult>(string uri, TRequest data, string token = "");
    }
}
