/*
 * Builds request URLs for the mobile API services from a configured root and access key. It
 * fetches JSON and wraps it in a MobileAPIResponse with a Status, or downloads files to the
 * documents folder. Derived services call GetEndpointUrl and pass its result to a fetch helper.
 * The helpers return failures as Status.Exception with the exception message, except
 * GetFileResource, which lets them propagate.
 */
using PCLAppConfig;
using ReimbursementApp.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ReimbursementApp.Services.Implementation
{
    public abstract class MobileAPIServiceBase
    {
        /// <summary>
        /// Both fields are fixed at construction; the second holds only the access key value, which
        /// becomes a path segment.
        /// </summary>
        readonly string _rootUrl = null;
        readonly string _commonQueryString = null;

        /// <summary>
        /// Throws InvalidOperationException when either setting is null or empty, so the
        /// PCLAppConfig settings must be loaded before any derived service is created.
        /// </summary>
        protected MobileAPIServiceBase()
        {
            string apiUrl = ConfigurationManager.AppSettings["MobileApiUrl"];
            if (string.IsNullOrEmpty(apiUrl))
            {
                throw new System.InvalidOperationException("Mobile Services API url is not defined.");
            }
            string apiKey = ConfigurationManager.AppSettings["MobileAppsApiKey"];
            if (string.IsNullOrEmpty(apiKey))
            {
                throw new System.InvalidOperationException("Mobile Services API key is not defined.");
            }
            Dictionary<string, string> queryParameters = new Dictionary<string, string> { { "accessKey", apiKey } };
            _rootUrl = apiUrl;
            _commonQueryString = ToCommonQueryString(queryParameters);
        }

        /// <summary>
        /// Root R, resource "/api/X", key K and parameters {id: 3, type: a} give
        /// "R/api/X/K?id=3&amp;type=a". Pairs follow the dictionary's enumeration order, and values
        /// go in as given.
        /// </summary>
        protected string GetEndpointUrl(string resourceEndpoint, Dictionary<string, string> queryParameters = null)
        {
            StringBuilder endpointUrl = new StringBuilder();
            endpointUrl.Append(_rootUrl);
            endpointUrl.Append(resourceEndpoint);
            endpointUrl.AppendFormat("/{0}", _commonQueryString);
            if (queryParameters != null)
            {
                endpointUrl.AppendFormat("?{0}", ToQueryString(queryParameters));
            }
            return endpointUrl.ToString();
        }


        protected MobileAPIResponse<TResult> GetResource<TResult>(string url)
        {
            using (var wc = new System.Net.WebClient())
            {
                try
                {
                    var json = wc.DownloadData(url);
                    return new MobileAPIResponse<TResult>(JsonConvert.DeserializeObject<TResult>(Encoding.UTF8.GetString(json)), Status.Ok, "");
                }
                catch (Exception exp )
                {
                    return new MobileAPIResponse<TResult>(JsonConvert.DeserializeObject<TResult>(""), Status.Exception, exp.Message);
                }
            }
        }

        protected async Task<MobileAPIResponse<TResult>> GetResourceAsync<TResult>(string url)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    // GetStringAsync throws on a non-success status code, so error replies also
                    // end in the catch with Status.Exception.
                    return new MobileAPIResponse<TResult>(JsonConvert.DeserializeObject<TResult>(await httpClient.GetStringAsync(url)), Status.Ok, "");
                }
                catch (Exception ex)
                {
                    return new MobileAPIResponse<TResult>(JsonConvert.DeserializeObject<TResult>(""), Status.Exception, ex.Message);
                }
            }
        }


        protected async Task<MobileAPIFileResponse<TResult>> GetFileResourceAsync<TResult>(string url)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // ResponseHeadersRead returns once the headers arrive, so the body is streamed
                    // to disk rather than buffered in memory first.
                    using (var response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                    {
                        using (Stream streamToReadFrom = await response.Content.ReadAsStreamAsync())
                        {
                            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                            // Path.GetFileName drops any directory part, so "a/b.pdf" becomes
                            // "b.pdf". A reply without a Content-Disposition header throws here
                            // and ends as Status.Exception.
                            string fileName = Path.GetFileName(response.Content.Headers.ContentDisposition.FileName);
                            string fileToWriteTo = Path.Combine(folderPath, fileName);
                            // An empty name, or one whose full path resolves outside the documents
                            // folder, is rejected before anything is written.
                            if (string.IsNullOrEmpty(fileName) || !IsWithinFolder(folderPath, fileToWriteTo))
                            {
                                throw new InvalidOperationException("The file name received is not valid.");
                            }

                            using (Stream streamToWriteTo = File.Open(fileToWriteTo, FileMode.Create))
                            {
                                await streamToReadFrom.CopyToAsync(streamToWriteTo);

                            }
                            FileInfo file = new FileInfo(fileToWriteTo);
                            // Completeness is judged by the Size parameter of Content-Disposition.
                            // If the server omits it, Size is null and the result is UnknownIssue
                            // even when the file is complete.
                            if (response.Content.Headers.ContentDisposition.Size == file.Length)
                            {
                                return new MobileAPIFileResponse<TResult>(null, Status.Ok, "File saved successfully!");
                            }
                            else
                            {
                                return new MobileAPIFileResponse<TResult>(null, Status.UnknownIssue, "Connection/Data lost during the download, Please download/retry again!");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    return new MobileAPIFileResponse<TResult>(null, Status.Exception, ex.Message);
                }
            }



        }

        /// <summary>
        /// Unlike the other helpers this has no catch, so WebClient exceptions reach the caller.
        /// </summary>
        protected byte[] GetFileResource<TResult>(string url)
        {
            using (var wc = new System.Net.WebClient())
            {
                return wc.DownloadData(url);
            }

        }

        /// <summary>
        /// Both paths are made absolute and the base gets a trailing separator, so with base
        /// "/docs" the file "/docs2/x" fails the "/docs/" prefix test. The comparison is ordinal,
        /// so case must match.
        /// </summary>
        private static bool IsWithinFolder(string folderPath, string filePath)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folderPath) ? "." : folderPath);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string fileFull = Path.GetFullPath(filePath);
            return fileFull.StartsWith(baseFull, StringComparison.Ordinal);
        }

        string ToCommonQueryString(Dictionary<string, string> queryParameters)
        {
            // Only the values are kept, joined by "/"; the keys are dropped.
            return string.Join("/", from p in queryParameters select p.Value);
        }

        string ToQueryString(Dictionary<string, string> queryParameters)
        {
            return string.Join("&", from p in queryParameters select string.Format("{0}={1}", p.Key, p.Value));
        }
    }
}
