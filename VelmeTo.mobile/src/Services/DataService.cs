/*
 * Wraps HttpClient calls to the API, attaching the bearer token from IAccountService. Each method
 * fetches the token, sends the request and maps status codes: 401 logs the user out, while 204 and
 * other failures give null, default or false. In the entity methods, success bodies are read as
 * JSON with case-insensitive names and DateOnlyJsonConverter. The GET methods put the
 * Authorization header on each request, whereas PostEntityAsync sets it on the shared client's
 * default headers. Post and vehicle-check failures are shown through a JavaScript alert and
 * swallowed, while the GET methods rethrow exceptions as a new Exception carrying only the
 * message.
 */
using VelmeTo.shared.Helpers;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;

namespace VelmeTo.mobile.Services
{
    public class DataService
    {
        private readonly HttpClient _httpClient;


        private IAccountService _accountService;
        private IJSRuntime _jsr;

        public DataService(HttpClient httpClient, IAccountService accountService, IJSRuntime jsr)
        {
            _httpClient = httpClient;
            _accountService = accountService;
            _jsr = jsr;
        }


        #region Public methods
        /// <summary>
        /// The two strings are joined as-is, so queryparams must carry its own separator, e.g.
        /// "/items" + "?id=5" gives "/items?id=5".
        /// </summary>
        public async Task<IEnumerable<T>?> GetEntities<T>(string requestUri, string queryparams = "")
        {
            queryparams = requestUri + queryparams;

            IEnumerable<T>? entities;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

            jso.Converters.Add(new DateOnlyJsonConverter());

            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, queryparams);

                // GetToken returns an empty string when no one is logged in, which sends the
                // header "Bearer " with no token.
                var token = await _accountService.GetToken();

                requestMsg.Headers.Add("Authorization", "Bearer " + token);

                var response = await _httpClient.SendAsync(requestMsg);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Logging out clears the stored token and notifies the authentication
                    // provider, so the UI switches to anonymous; the caller receives null.
                    await _accountService.LogoutAsync();

                    entities = null;
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    entities = null;
                }
                else
                {
                    if (response.IsSuccessStatusCode)
                    {
                        entities = await response.Content.ReadFromJsonAsync<IEnumerable<T>>(jso);
                    }
                    else
                    {
                        entities = null;
                    }
                }

                return entities;
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message; the original exception type and stack are not
                // carried along.
                throw new Exception(ex.Message ?? "");
            }
        }

        public async Task<T?> GetEntity<T>(string requestUri) 
        {
            T? entity = default;
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

            jso.Converters.Add(new DateOnlyJsonConverter());

            try
            {
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, requestUri);

                var token = await _accountService.GetToken();

                requestMsg.Headers.Add("Authorization", "Bearer " + token);

                var response = await _httpClient.SendAsync(requestMsg);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();

                    entity = default;
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    entity = default;
                }
                else
                {
                    // Any other non-success status falls through with entity left at default.
                    if (response.IsSuccessStatusCode)
                    {
                        entity = await response.Content.ReadFromJsonAsync<T>(jso);
                    }
                }

                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message ?? "");
            }
        }

        /// <summary>
        /// Both type parameters are classes, so every default returned here is null.
        /// </summary>
        public async Task<TResult?> PostEntityAsync<TInput, TResult>(string requestUri, TInput entity) where TInput : class
                                                                                                        where TResult : class
        {
            JsonSerializerOptions jso = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

            jso.Converters.Add(new DateOnlyJsonConverter());

            // Serialization runs before the try block, so a serialization error reaches the caller
            // instead of being alerted.
            var json = System.Text.Json.JsonSerializer.Serialize(entity, jso);

            try
            {
                var token = await _accountService.GetToken();

                // This sets the header on the shared client's defaults, so it also applies to
                // later requests sent through the same HttpClient instance.
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);

                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await _httpClient.PostAsync(requestUri, content);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // On 401 there is no alert; execution falls through to the final return of
                    // null.
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    return default;
                }
                else
                {
                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content.ReadFromJsonAsync<TResult>(jso);
                    }
                    // Other non-success statuses alert with the status code, then return null via
                    // the final statement.
                    await _jsr.InvokeVoidAsync("alert", "Warning! Save entity Update Failed " + response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user and swallowed, returning null.
                await _jsr.InvokeVoidAsync("alert", "Warning! Save entity Update Exception " + ex.Message);
                return default;
            }
            return default;
        }

        public async Task<Boolean> GetContactIsVehicleCheck(int contactid)
        {
            try
            {
                // The id becomes a path segment, e.g. 42 gives "/guard/contactvehiclecheck/42".
                var requestMsg = new HttpRequestMessage(HttpMethod.Get, "/guard/contactvehiclecheck/" + contactid.ToString());

                var token = await _accountService.GetToken();

                requestMsg.Headers.Add("Authorization", "Bearer " + token);

                    var response = await _httpClient.SendAsync(requestMsg);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();

                    return false;
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    return false;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    // 404 gets its own alert; other non-success statuses return false without any
                    // message.
                    await _jsr.InvokeVoidAsync("alert", "Warning! VelmeTo API Endpoint not found");
                    return false;
                }
                else
                {
                    if (response.IsSuccessStatusCode)
                    {
                        // The body must be a JSON boolean; the DateOnly options are not needed
                        // here.
                        return await response.Content.ReadFromJsonAsync<Boolean>();
                    }
                }
            }
            catch (Exception ex)
            {
                await _jsr.InvokeVoidAsync("alert", "Warning! VelmeTo API Exception " + ex.Message);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns a hard-coded version string.
        /// </summary>
        public string GetVersionNo()
        {
            return "0.01";
        }
        #endregion



    }
}
