/*
 * Handles the /logout route. On initialization it awaits the account service's logout and then
 * navigates on the client side to /login, so visiting this route signs the user out and returns
 * them to the login page.
 */
using VelmeTo.mobile.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace VelmeTo.mobile.Pages
{
    [Route("/logout")]
    public class Logout : ComponentBase
    {
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await _accountService.LogoutAsync();

            nav.NavigateTo("/login", false);


        }
        [Inject] private IAccountService _accountService { get; set; } = null!;
        [Inject] private NavigationManager nav { get; set; }  = null!;
        [Inject] IJSRuntime jsr { get; set; } = null!;
    }
}
