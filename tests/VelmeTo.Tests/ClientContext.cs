/*
 * Builds the test host for the mobile app. It combines bUnit JS interop in loose mode, the app's
 * own service registrations, and an HttpClient whose handler records each request and answers with
 * the Api delegate. Tests seed local storage with Store or SignIn, swap Api for each case, and
 * then inspect Requests, Stored, Removed and Navigation.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace VelmeTo.Tests
{
    /// <summary>
    /// A bUnit context with the services that Program.cs registers, local storage read through
    /// JS interop, and a fake handler in place of the VelmeTo API.
    /// </summary>
    public class ClientContext : BunitContext
    {
        /// <summary>
        /// Each entry holds the method and path, the body text, and the Authorization header's
        /// parameter, which is null when there is none.
        /// </summary>
        public List<(string Call, string Body, string? Auth)> Requests { get; } = new();
        /// <summary>
        /// The default answers 404, so a test that sets no Api sees every call as not found.
        /// </summary>
        public Func<HttpRequestMessage, HttpResponseMessage> Api { get; set; } = _ => new HttpResponseMessage(HttpStatusCode.NotFound);

        public ClientContext()
        {
            // Loose mode answers unplanned JS calls with default values instead of throwing, so an
            // unseeded getItem gives null while setItem, removeItem and alert calls are only
            // recorded.
            JSInterop.Mode = JSRuntimeMode.Loose;
            // bUnit's placeholder authorization services would win over the ones Program adds.
            foreach (var placeholder in Services.Where(d => d.ServiceType.Namespace == "Microsoft.AspNetCore.Authorization").ToList())
                Services.Remove(placeholder);
            // The address given here does not take effect, because the HttpClient registered next
            // is the one resolved when a single instance is requested.
            Program.AddServices(Services, "http://localhost:5080/");
            Services.AddScoped(_ => new HttpClient(new FakeApi(this)) { BaseAddress = new Uri("http://localhost:5080/") });
        }

        public NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

        public void Store(string key, object value) =>
            JSInterop.Setup<string>("localStorage.getItem", key).SetResult(JsonSerializer.Serialize(value));

        public void SignIn(string email = "driver@velmeto.test")
        {
            // The token carries role user and id 7 but no real signature, which is enough for
            // claim parsing.
            Store("token", SharedHelpersTests.Jwt("{\"email\":\"" + email + "\",\"role\":\"user\",\"userdetailid\":7}"));
            Store("email", email);
            Store("userdetailid", 7);
        }

        /// <summary>
        /// The second argument of each localStorage.setItem or removeItem call, by key.
        /// </summary>
        public bool Stored(string key, string value) => JSInterop.Invocations["localStorage.setItem"].Any(i => (string?)i.Arguments[0] == key && (string?)i.Arguments[1] == value);
        public bool Removed(string key) => JSInterop.Invocations["localStorage.removeItem"].Any(i => (string?)i.Arguments[0] == key);

        public static HttpResponseMessage Json(object value) => new(HttpStatusCode.OK) { Content = JsonContent.Create(value) };

        private class FakeApi(ClientContext context) : HttpMessageHandler
        {
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // The request is recorded before Api runs, so it stays in Requests even when Api
                // throws.
                var body = request.Content == null ? "" : await request.Content.ReadAsStringAsync(cancellationToken);
                context.Requests.Add((request.Method + " " + request.RequestUri!.AbsolutePath, body, request.Headers.Authorization?.Parameter));
                return context.Api(request);
            }
        }
    }
}
