/*
 * Renders the /login page under LoginLayout: a logo, a heading, and a MudForm with email and
 * password fields bound into user, a Login button and an error line. Clicking Login copies the two
 * fields into a LoginModel, disables the button and awaits the account service. On success it
 * navigates to the root; otherwise it shows the service's message under the form. Any exception
 * re-enables the button and shows a browser alert with the exception text.
 */
using VelmeTo.mobile.Shared;
using MudBlazor;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using VelmeTo.mobile.Services;
using VelmeTo.shared;
using VelmeTo.shared.Models;
using Blazored.LocalStorage;
using Microsoft.JSInterop;
using VelmeTo.mobile.Models;

namespace VelmeTo.mobile.Pages
{
    [Layout(typeof(LoginLayout))]
    [Route("/login")]
    public class Login : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Static markup for the logo and spacing; it is not part of the form, so validation
            // never touches it.
            builder.AddMarkupContent(0, "<div><p style=\"text-align:center;\"><img src=\"custlogo.png\" style=\"align-content:center\"></p></div>\r\n<br>\r\n\r\n");
            builder.AddMarkupContent(1, "<h3>Please Login</h3>\r\n\r\n");
            builder.OpenComponent<MudGrid>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(4);
                grid.AddAttribute(5, "xs", 12);
                grid.AddAttribute(6, "sm", 12);
                grid.AddAttribute(7, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudPaper>(8);
                    item.AddAttribute(9, "Class", "pa-4");
                    item.AddAttribute(10, "ChildContent", (RenderFragment)(paper =>
                    {
                        paper.OpenComponent<MudForm>(11);
                        // IsValid and IsValidChanged bind two ways to success, and Errors and
                        // ErrorsChanged do the same for errors. MudForm writes its validation
                        // state back into these fields.
                        paper.AddAttribute(12, "IsValid", success);
                        paper.AddAttribute(13, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => success = value));
                        paper.AddAttribute(14, "Errors", errors);
                        paper.AddAttribute(15, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, value => errors = value));
                        paper.AddAttribute(16, "ChildContent", (RenderFragment)(formContent =>
                        {
                            formContent.OpenComponent<MudTextField<string>>(17);
                            formContent.AddAttribute(18, "Label", "Email");
                            formContent.AddAttribute(19, "Required", true);
                            formContent.AddAttribute(20, "RequiredError", "Email is required!");
                            // MudBlazor runs this attribute against the typed value and shows its
                            // ErrorMessage when the value is not a valid email address. This check
                            // is separate from the Required check above.
                            formContent.AddAttribute(21, "Validation", new EmailAddressAttribute { ErrorMessage = "The email address is invalid" });
                            formContent.AddAttribute(22, "Value", user.email);
                            formContent.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => user.email = value));
                            formContent.CloseComponent();

                            formContent.OpenComponent<MudTextField<string>>(25);
                            formContent.AddAttribute(26, "Label", "Password");
                            formContent.AddAttribute(27, "InputType", InputType.Password);
                            formContent.AddAttribute(28, "Required", true);
                            formContent.AddAttribute(29, "RequiredError", "Password is required!");
                            formContent.AddAttribute(30, "Value", user.password);
                            formContent.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => user.password = value));
                            // Keeps a reference to the password field component in pwField once it
                            // has rendered.
                            formContent.AddComponentReferenceCapture(32, value => pwField = (MudTextField<string>)value);
                            formContent.CloseComponent();

                            formContent.OpenElement(34, "div");
                            formContent.AddAttribute(35, "class", "d-flex align-center justify-space-between mt-6");
                            formContent.OpenComponent<MudButton>(36);
                            formContent.AddAttribute(37, "Variant", Variant.Filled);
                            formContent.AddAttribute(38, "Color", Color.Primary);
                            // Bound to bButtonDisabled. Blazor re-renders while LoginClicked
                            // awaits the service, so the button stays disabled during the request
                            // and cannot send a second login.
                            formContent.AddAttribute(39, "Disabled", bButtonDisabled);
                            formContent.AddAttribute(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoginClicked));
                            formContent.AddAttribute(41, "Class", "ml-auto");
                            formContent.AddAttribute(42, "ChildContent", (RenderFragment)(button => button.AddContent(43, "Login")));
                            formContent.CloseComponent();
                            formContent.CloseElement();
                        }));
                        paper.AddComponentReferenceCapture(44, value => form = (MudForm)value);
                        paper.CloseComponent();

                        paper.OpenComponent<MudText>(46);
                        paper.AddAttribute(47, "Color", Color.Error);
                        // Shows errormsg in the error colour; it is empty until a failed login
                        // sets it.
                        paper.AddAttribute(48, "ChildContent", (RenderFragment)(text => text.AddContent(49, errormsg)));
                        paper.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(51);
                grid.AddAttribute(52, "xs", 12);
                grid.AddAttribute(53, "sm", 5);
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        [CascadingParameter] private Task<AuthenticationState>? authenticationState { get; set; }
        private async Task LoginClicked()
        {
            LoginModel lmodel = new LoginModel();
            lmodel.Email = user.email;
            lmodel.Password = user.password;
            try
            {
                bButtonDisabled= true;
                // Awaits the service's result; a thrown exception skips to the catch block
                // instead.
                TokenModel result = await _accountService.LoginAsync(lmodel);
                
                if (result.success == true)
                {
                    success = true;
                    // forceLoad false navigates on the client side, so the app is not reloaded and
                    // its in-memory state is kept.
                    NavManager.NavigateTo("/", forceLoad: false);               
                    // The button is re-enabled on every path, whether the login succeeded, failed
                    // or threw, so the page is never left with Login stuck disabled.
                    bButtonDisabled = false;
                    return;
                }
                else
                {
                    // Copies the service's failure message into the MudText under the form;
                    // success is cleared alongside it.
                    errormsg = result.message;
                    success = false;
                    bButtonDisabled = false;

                }
            }
            catch (Exception e)
            {
               bButtonDisabled = false;
               // The alert goes through JS interop and includes the exception message, so a
               // network or service error is shown even when no token result came back.
               await jsr.InvokeVoidAsync("alert", "Warning! Login Exception "+ e.Message);
            }

            
        }
        [Inject] private IAccountService _accountService { get; set; } = null!;
        [Inject] private ILocalStorageService _localStorageService { get; set; } = null!;
        [Inject] private NavigationManager NavManager { get; set; } = null!;
        [Inject] IJSRuntime jsr { get; set; } = null!;
        [Inject] HttpClient Http { get; set; } = null!;
        /// <summary>
        /// Two-way bound to the email and password fields; its values are copied into a new
        /// LoginModel on each click.
        /// </summary>
        LoginModel2 user = new LoginModel2();
        MudTextField<string> pwField;
        private bool isDisabled;
        private bool success;
        /// <summary>
        /// Starts as an empty array, so the form has an errors value to bind before it reports any
        /// errors.
        /// </summary>
        private string[] errors = { };
        private string errormsg = "";
        MudForm form;
        bool bButtonDisabled = false;
    }
}
