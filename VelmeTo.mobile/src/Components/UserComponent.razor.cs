/*
 * Checks the signed-in user once after the first render and shows a greeting with a logout link.
 * It reads a token from the token manager and an email from local storage, then asks the account
 * service whether that email has access. Missing credentials or denied access redirect to logout
 * or login, and a successful check stores the email as username and re-renders.
 */
using System.Threading.Tasks;
using Blazored.LocalStorage;
using VelmeTo.mobile.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace VelmeTo.mobile.Components
{
    public class UserComponent : ComponentBase
    {
        private string username = string.Empty;
        private bool ShowDiag = false;
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "p");

            // Nothing here sets ShowDiag to true, so the paragraph stays empty unless that
            // changes.
            if (ShowDiag)
            {
                builder.AddMarkupContent(1, "<h3>UserComponent</h3>\r\n        ");
                builder.OpenElement(2, "span");
                builder.AddContent(3, "Hello, ");
                builder.AddContent(4, username);
                builder.AddContent(5, " ");
                builder.AddMarkupContent(6, "<a href=\"/logout\">(Logout)</a>");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Local storage goes through JS interop, which is usable only after rendering, so the
            // checks run once here.
            if (firstRender)
            {
                var token = await _tokenmanagerservice.GetTokenAsync();
                // NavigateTo does not end the method, so the email is still read and checked after
                // this redirect.
                if (string.IsNullOrEmpty(token))
                    NavManager.NavigateTo("/logout");

                string userdata = await _localStorageService.GetItemAsync<string>("email");

                // A missing or whitespace email goes to /login.
                if (!string.IsNullOrWhiteSpace(userdata))
                    try
                    {
                        // If this throws, the empty catch swallows it: username stays empty and no
                        // redirect happens.
                        if (await _accountservice.UserHasAccessAsync(userdata))
                        {
                            username = userdata;
                            // Re-rendering is not automatic after OnAfterRenderAsync, so without
                            // this call the new username would not appear.
                            StateHasChanged();
                        }
                        else
                            NavManager.NavigateTo("/logout");
                    }
                    catch { }
                else
                {
                    NavManager.NavigateTo("/login");
                }
            }
        }

        [Inject] ITokenManagerService _tokenmanagerservice { get; set; }
        [Inject] IAccountService _accountservice { get; set; }
        [Inject] NavigationManager NavManager { get; set; }
        [Inject] ILocalStorageService _localStorageService { get; set; }
        [Inject] IJSRuntime jsr { get; set; }
    }
}
