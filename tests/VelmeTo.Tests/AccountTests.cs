/*
 * Drives Login, Logout, App and UserComponent inside a ClientContext and checks the sign-in flow
 * from the outside. The checks cover what is posted to the fake API, what is written to or removed
 * from local storage through JS interop, what markup appears and where the NavigationManager ends
 * up. Tests that need a signed-in user skip the form and seed storage with SignIn; tests that need
 * a signed-out user seed nothing.
 */
using System.Net;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using VelmeTo.mobile;
using VelmeTo.mobile.Components;
using VelmeTo.mobile.Pages;
using VelmeTo.shared;
using Xunit;

namespace VelmeTo.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// This relies on input order, with the email first and the password second. Change raises
        /// the change event, so both bound values are set before the click.
        /// </summary>
        private static void FillAndLogin(IRenderedComponent<Login> cut, string email, string password)
        {
            cut.FindAll("input")[0].Change(email);
            cut.FindAll("input")[1].Change(password);
            cut.FindAll("button").Single(b => b.TextContent == "Login").Click();
        }

        [Fact]
        public async Task Signing_in_stores_the_token_and_goes_home()
        {
            await using var ctx = new ClientContext();
            ctx.Api = _ => ClientContext.Json(new TokenModel { success = true, jwtBearer = "jwt1", refreshToken = "r1", userdetailid = 7, contactid = 7, email = "driver@velmeto.test" });
            var cut = ctx.Render<Login>();

            FillAndLogin(cut, "driver@velmeto.test", "Driver123!");

            // WaitForAssertion retries until the async login handler has navigated; the bare root
            // address is the Index route.
            cut.WaitForAssertion(() => Assert.Equal("http://localhost/", ctx.Navigation.Uri));
            // The body must match exactly, so adding or renaming a property on the posted model
            // breaks this check.
            Assert.Equal(("POST /auth/login", "{\"email\":\"driver@velmeto.test\",\"password\":\"Driver123!\"}"), (ctx.Requests[0].Call, ctx.Requests[0].Body));
            // Stored values are JSON, so strings keep their quotes while the id is the bare number
            // 7.
            Assert.True(ctx.Stored("token", "\"jwt1\"") && ctx.Stored("email", "\"driver@velmeto.test\"") && ctx.Stored("userdetailid", "7"));
        }

        [Fact]
        public async Task A_refused_sign_in_shows_the_server_message_and_stays()
        {
            await using var ctx = new ClientContext();
            // Starting on /login lets the check below prove that a refused sign-in does not
            // navigate.
            ctx.Navigation.NavigateTo("/login");
            ctx.Api = _ => ClientContext.Json(new TokenModel { success = false, message = "The e-mail or password is incorrect" });
            var cut = ctx.Render<Login>();

            FillAndLogin(cut, "driver@velmeto.test", "wrong");

            cut.WaitForAssertion(() => Assert.Contains("The e-mail or password is incorrect", cut.Markup));
            Assert.Equal("http://localhost/login", ctx.Navigation.Uri);
            // No setItem call is recorded, so a refused sign-in writes nothing to storage.
            Assert.Empty(ctx.JSInterop.Invocations["localStorage.setItem"]);
        }

        [Fact]
        public async Task Login_fields_are_validated()
        {
            await using var ctx = new ClientContext();
            var cut = ctx.Render<Login>();

            // Blurring an untouched field runs validation, so the required messages appear without
            // any typing.
            cut.FindAll("input")[0].Blur();
            cut.FindAll("input")[1].Blur();
            cut.WaitForAssertion(() => Assert.Contains("Email is required!", cut.Markup));
            Assert.Contains("Password is required!", cut.Markup);
            cut.FindAll("input")[0].Change("abc");
            cut.FindAll("input")[0].Blur();
            // Once a value is present, the required message gives way to the format message.
            cut.WaitForAssertion(() => Assert.Contains("The email address is invalid", cut.Markup));
        }

        [Fact]
        public async Task An_unreachable_api_alerts_and_leaves_the_button_usable()
        {
            await using var ctx = new ClientContext();
            // Throwing from the handler sends the exception back through HttpClient to Login. The
            // checks then expect exactly one alert with the exception text, and the button not
            // left disabled.
            ctx.Api = _ => throw new HttpRequestException("Failed to fetch");
            var cut = ctx.Render<Login>();

            FillAndLogin(cut, "driver@velmeto.test", "x");

            cut.WaitForAssertion(() => Assert.Equal("Warning! Login Exception Failed to fetch", ctx.JSInterop.Invocations["alert"].Single().Arguments[0]));
            Assert.False(cut.FindAll("button").Single(b => b.TextContent == "Login").HasAttribute("disabled"));
        }

        [Fact]
        public async Task Logout_clears_storage_and_goes_to_login()
        {
            await using var ctx = new ClientContext();
            ctx.Render<Logout>();

            // Rendering alone is enough, since all four keys must be removed with no click.
            Assert.True(new[] { "token", "refreshtoken", "userdetailid", "email" }.All(ctx.Removed));
            Assert.Equal("http://localhost/login", ctx.Navigation.Uri);
        }

        [Fact]
        public async Task A_signed_out_user_is_sent_from_a_guarded_page_to_login()
        {
            await using var ctx = new ClientContext();
            // Nothing is stored, so in loose mode every getItem gives null and the user is
            // anonymous.
            ctx.Navigation.NavigateTo("/vehiclecheck");
            var cut = ctx.Render<App>();

            // The text comes from the page shown after the redirect, and the final address
            // confirms that the redirect reached /login.
            cut.WaitForAssertion(() => Assert.Contains("Please Login", cut.Markup));
            Assert.Equal("http://localhost/login", ctx.Navigation.Uri);
            // The whole redirect happens without any call to the API.
            Assert.Empty(ctx.Requests);
        }

        [Fact]
        public async Task A_signed_in_user_gets_claims_from_the_stored_jwt_and_the_home_page()
        {
            await using var ctx = new ClientContext();
            ctx.SignIn();
            // Every request answers true, so any access check made while rendering passes.
            ctx.Api = _ => ClientContext.Json(true);

            // Claims are read from the stored token alone; a role claim of user must satisfy
            // IsInRole.
            var user = (await ctx.Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync()).User;
            Assert.True(user.Identity!.IsAuthenticated && user.IsInRole("user"));
            Assert.Equal("driver@velmeto.test", user.FindFirst("email")!.Value);

            var cut = ctx.Render<App>();
            cut.WaitForAssertion(() => Assert.Equal("/vehiclecheck", cut.Find("a[href='/vehiclecheck']").GetAttribute("href")));
            Assert.NotNull(cut.Find("a[href='/logout']"));
            // Single requires exactly one request in total: the access post made while the home
            // page renders.
            cut.WaitForAssertion(() => Assert.Equal("POST /auth/access", ctx.Requests.Single().Call));
            Assert.Equal("http://localhost/", ctx.Navigation.Uri);
        }

        [Fact]
        public async Task UserComponent_sends_a_user_without_access_or_token_to_logout()
        {
            await using var ctx = new ClientContext();
            ctx.SignIn("disabled@velmeto.test");
            // Every request answers false, which UserComponent must treat as no access.
            ctx.Api = _ => ClientContext.Json(false);
            var cut = ctx.Render<UserComponent>();
            cut.WaitForAssertion(() => Assert.Equal("http://localhost/logout", ctx.Navigation.Uri));
            // The email is posted as a JSON string, quotes included.
            Assert.Equal("\"disabled@velmeto.test\"", ctx.Requests.Single().Body);

            // A second context with nothing stored covers the missing-token case and looks for
            // /logout in the navigation history.
            await using var signedOut = new ClientContext();
            signedOut.Render<UserComponent>();
            Assert.Contains(signedOut.Services.GetRequiredService<BunitNavigationManager>().History, h => h.Uri == "/logout");
        }
    }
}
