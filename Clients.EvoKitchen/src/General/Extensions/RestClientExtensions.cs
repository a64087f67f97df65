using System.Threading;
using RestSharp;
using Serilog;

namespace Clients.General.Extensions
{
    /// <summary>
    /// Synchronous calls that log each request and its answer; an HTTP error comes back as a
    /// response, not as an exception.
    /// </summary>
    public static class RestClientExtensions
    {
        /// <summary>
        /// One attempt.
        /// </summary>
        public static RestResponse<T> Execute<T>(this RestClient client, RestRequest request, ILogger logger)
        {
            logger.Information("Request {Method} {Resource}", request.Method, request.Resource);

            var response = client.Execute<T>(request);

            if (response.IsSuccessful)
                logger.Information("Response {Method} {Resource}: {StatusCode}", request.Method, request.Resource, response.StatusCode);
            else
                logger.Warning(response.ErrorException, "Response {Method} {Resource}: {StatusCode} {ErrorMessage}",
                    request.Method, request.Resource, response.StatusCode, response.ErrorMessage);

            return response;
        }

        /// <summary>
        /// Repeats a failed call up to <paramref name="attempts"/> times in all, waiting
        /// <paramref name="delaySeconds"/> between them; returns the last response.
        /// </summary>
        public static RestResponse<T> SafeExecute<T>(this RestClient client, RestRequest request, ILogger logger, int attempts, int delaySeconds)
        {
            var response = client.Execute<T>(request, logger);

            for (var attempt = 1; attempt < attempts && !response.IsSuccessful; attempt++)
            {
                Thread.Sleep(delaySeconds * 1000);
                response = client.Execute<T>(request, logger);
            }

            return response;
        }
    }
}
