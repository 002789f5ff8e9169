/*
 * Handles login, logout and token lookup against the API and browser local storage. LoginAsync
 * posts credentials and, on a successful reply, stores the JWT, refresh token, user detail id and
 * email under fixed keys. It also caches the ids in fields, then tells
 * CustomAuthenticationProvider to re-read the state. LogoutAsync removes the same keys, zeroes the
 * fields and notifies again. GetToken and GetUserDetailID read back what login stored, so they
 * yield an empty string or 0 when nobody is logged in.
 */
using Blazored.LocalStorage;
using VelmeTo.shared;
using VelmeTo.shared.Models;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace VelmeTo.mobile.Services
{
    public class AccountService:IAccountService, ITokenManagerService
    {
        private readonly AuthenticationStateProvider _customAuthenticationProvider;
        private readonly ILocalStorageService _localStorageService;
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Set on login and reset on logout; 0 means no cached value.
        /// </summary>
        private int m_contactid;
        private int userdetailid;

        public AccountService(ILocalStorageService localStorageService,
                                AuthenticationStateProvider customAuthenticationProvider,
                                HttpClient  httpClient)
        {
            _localStorageService = localStorageService;
            _customAuthenticationProvider = customAuthenticationProvider;
            _httpClient = httpClient;
        }

        public async Task<TokenModel> LoginAsync(LoginModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("/auth/login", model);

            if (!response.IsSuccessStatusCode)
            {
                // A non-success HTTP status becomes a TokenModel with success false, rather than
                // an exception.
                return new TokenModel { success = false, message = "Failed to contact API" };
            }

            // store our token in local storage
            var authData = await response.Content.ReadFromJsonAsync<TokenModel>();

            // The API can answer 200 with success false; that body is returned unchanged, and
            // nothing is stored or notified.
            if (!authData!.success)
            {
                return authData;
            }

            await _localStorageService.SetItemAsync("token", authData.jwtBearer);
            await _localStorageService.SetItemAsync("refreshtoken", authData.refreshToken);
            await _localStorageService.SetItemAsync("userdetailid", authData.userdetailid);
            await _localStorageService.SetItemAsync("email", authData.email);

            m_contactid = authData.contactid;
            userdetailid = authData.userdetailid;

            // notify the AuthenticationStateProvider
            var authProvider = _customAuthenticationProvider as CustomAuthenticationProvider;
            authProvider!.Notify();

            return authData;
        }
        public async Task<bool> UserHasAccessAsync(string email)
        {
            var success = true;
            HttpResponseMessage response;

            try
            {
                // The email is sent as a bare JSON string body.
                response = await _httpClient.PostAsJsonAsync("/auth/access", email);

                if (!response.IsSuccessStatusCode)
                {

                    success = false;
                }
                else
                {
                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
                // Any exception from the post is replaced by this generic one, so callers see only
                // this message.
                throw new Exception("Failed to get access");
            }

            if (!success)
            {
                return false;
            }

            // Reached only on a success status; the body must be a JSON boolean.
            return await response.Content.ReadFromJsonAsync<bool>();
        }
        public async Task<bool> LogoutAsync()
        {
            // remove our token from local storage
            await _localStorageService.RemoveItemAsync("token");
            await _localStorageService.RemoveItemAsync("refreshtoken");
            await _localStorageService.RemoveItemAsync("userdetailid");
            await _localStorageService.RemoveItemAsync("email");

            m_contactid = 0;
            userdetailid = 0;
            // notify the AuthenticationStateProvider 
            var authProvider = _customAuthenticationProvider as CustomAuthenticationProvider;
            authProvider!.Notify();
            return true;
        }
        public async Task<string> GetToken()
        {
            var token = await _localStorageService.GetItemAsync<string>("token");

            // Null or empty is normalized to an empty string, so callers never receive null.
            if (string.IsNullOrEmpty(token))
            {
                token = string.Empty;
            }

            return token!;
        }

        public Task<string> GetTokenAsync() => GetToken();

        public async Task<int> GetUserDetailID()
        {
            // The cached field is used after LoginAsync. After a restart it is 0, so the value is
            // read from local storage instead; a missing key gives 0.
            if (userdetailid != 0)
            {
                return userdetailid;
            }
            var result = await _localStorageService.GetItemAsync<string>("userdetailid");

            if (string.IsNullOrEmpty(result))
            {
                return 0;
            }

            // int.Parse throws if the stored text is not an integer.
            return int.Parse(result);
        }
    }
}
