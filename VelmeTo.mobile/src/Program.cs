/*
 * Starts the WebAssembly app with App mounted on the #app element. Services are registered through
 * AddServices, which the test ClientContext also calls. The ApiUrl setting must be present,
 * because a null value reaches new Uri, which throws on null.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;
using VelmeTo.mobile;
using VelmeTo.mobile.Services;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
Program.AddServices(builder.Services, builder.Configuration["ApiUrl"]!);
await builder.Build().RunAsync();

public partial class Program
{
    /// <summary>
    /// One AccountService per scope serves both IAccountService and ITokenManagerService.
    /// </summary>
    public static void AddServices(IServiceCollection services, string apiUrl)
    {
        services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(apiUrl) });
        services.AddMudServices();
        services.AddBlazoredLocalStorage();
        services.AddAuthorizationCore();
        // Replacing the default provider makes AuthorizeRouteView and [Authorize] get the user
        // from CustomAuthenticationProvider.
        services.AddScoped<AuthenticationStateProvider, CustomAuthenticationProvider>();
        services.AddScoped<AccountService>();
        services.AddScoped<IAccountService>(sp => sp.GetRequiredService<AccountService>());
        services.AddScoped<ITokenManagerService>(sp => sp.GetRequiredService<AccountService>());
        services.AddScoped<DataService>();
    }
}
