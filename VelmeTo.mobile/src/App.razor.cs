/*
 * Builds the root render tree in code. A cascading authentication state wraps a Router that looks
 * up routable components in this assembly. Each matched route renders through AuthorizeRouteView,
 * with MainLayout as the default layout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using VelmeTo.mobile.Pages;
using VelmeTo.mobile.Shared;

namespace VelmeTo.mobile
{
    /// <summary>
    /// Routes with authorization: a page marked [Authorize] shows Logout to a signed-out user,
    /// which clears storage and goes on to /login.
    /// </summary>
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This must stay outermost so that AuthorizeRouteView, and any page below it, can read
            // the AuthenticationState that the registered provider gives.
            builder.OpenComponent<CascadingAuthenticationState>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(state =>
            {
                state.OpenComponent<Router>(2);
                state.AddAttribute(3, "AppAssembly", typeof(App).Assembly);
                // The sequence numbers 0 to 9 belong to fixed positions in this method and must
                // stay unique, so that the renderer can match frames from one render to the next.
                state.AddAttribute(4, "Found", (RenderFragment<RouteData>)(routeData => view =>
                {
                    view.OpenComponent<AuthorizeRouteView>(5);
                    view.AddAttribute(6, "RouteData", routeData);
                    view.AddAttribute(7, "DefaultLayout", typeof(MainLayout));
                    // The AuthenticationState argument is ignored, so every unauthorized case
                    // renders the same component.
                    view.AddAttribute(8, "NotAuthorized", (RenderFragment<AuthenticationState>)(_ => redirect =>
                    {
                        redirect.OpenComponent<Logout>(9);
                        redirect.CloseComponent();
                    }));
                    view.CloseComponent();
                }));
                state.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
