/*
 * Builds the app's authentication state from the JWT kept under the "token" key in local storage.
 * With no token the user is anonymous; otherwise the claims parsed by JwtParser form an
 * authenticated identity. AccountService calls Notify after login and logout so components
 * re-evaluate the state.
 */
using Blazored.LocalStorage;
using VelmeTo.shared.Helpers;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;

namespace VelmeTo.mobile.Services
{
    public class CustomAuthenticationProvider : AuthenticationStateProvider
    {
        private readonly ILocalStorageService _localStorageService;

        public CustomAuthenticationProvider(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            // read our token (if we've got one) from storage

            var token = await _localStorageService.GetItemAsync<string>("token");

            if (string.IsNullOrEmpty(token))
            {
                // An identity with no authentication type reports IsAuthenticated as false.
                return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
            }

            // get the list of claims to setup our authentication state

            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(JwtParser.ParseClaimsFromJwt(token),
                                                             "Fake Authentication")));
        }

        public void Notify() => NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}
