/*
 * Renders the home page as UserComponent followed by a large, filled, primary MudButton that links
 * to /vehiclecheck. Because of [Authorize], the router renders it only for a signed-in user.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using VelmeTo.mobile.Components;

namespace VelmeTo.mobile.Pages
{
    /// <summary>
    /// Home page, where Login and the vehicle check return to.
    /// </summary>
    [Authorize]
    [Route("/")]
    public class Index : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<UserComponent>(0);
            builder.CloseComponent();
            builder.OpenComponent<MudButton>(1);
            builder.AddAttribute(2, "Href", "/vehiclecheck");
            builder.AddAttribute(3, "Variant", Variant.Filled);
            builder.AddAttribute(4, "Color", Color.Primary);
            builder.AddAttribute(5, "Size", Size.Large);
            // The label is passed as a ChildContent fragment, which is the same form that text
            // between Razor component tags takes.
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(button => button.AddContent(7, "Vehicle Check")));
            builder.CloseComponent();
        }
    }
}
