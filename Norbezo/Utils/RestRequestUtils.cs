/*
 * Runs a RestSharp request and returns the deserialized body, in a blocking form and a Task-based
 * form; both turn any error RestSharp reports into an ApplicationException.
 */
using RestSharp;
using System;
using System.Threading.Tasks;

namespace Norbezo.Utils
{
    public class RestRequestUtils
    {
        public static T Execute<T>(RestClient client, RestRequest request) where T : new()
        {
            IRestResponse<T> response = client.Execute<T>(request);

            // Only ErrorException is checked, not the HTTP status, so a response without it
            // returns Data as deserialized, which may be a default value.
            if (response.ErrorException != null)
            {
                const string message = "Error retrieving response.  Check inner details for more info.";
                var restSharpException = new ApplicationException(message,
                    response.ErrorException);
                throw restSharpException;
            }
            return response.Data;
        }

        public static Task<T> ExecuteAsync<T>(RestClient client, RestRequest request) where T : new()
        {
            // The callback completes this source once, with either the wrapped exception or the
            // data, and that ends the returned task.
            var taskCompletionSource = new TaskCompletionSource<T>();

            client.ExecuteAsync<T>(request, response =>
            {
                if (response.ErrorException != null)
                {
                    const string message = "Error retrieving response.  Check inner details for more info.";
                    var restSharpException = new ApplicationException(message, response.ErrorException);
                    taskCompletionSource.SetException(restSharpException);
                    return;
                }

                taskCompletionSource.SetResult(response.Data);
            });

            return taskCompletionSource.Task;
        }
    }
}
