/*
 * Renders the page chrome for signed-in pages. The theme and the MudBlazor providers come first,
 * then an app bar with the title at the left and a Logout link pushed to the right, then a
 * container with a top margin that holds the routed page. Everything except the app bar matches
 * LoginLayout, so a change to the providers or theme should be made in both.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using VelmeTo.mobile.Components;

namespace VelmeTo.mobile.Shared
{
    /// <summary>
    /// Default layout: the theme, the MudBlazor providers, an app bar with a link to /logout and
    /// the page body.
    /// </summary>
    public class MainLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomTheme>(0);
            builder.CloseComponent();
            builder.OpenComponent<MudPopoverProvider>(1);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(2);
            builder.CloseComponent();
            builder.OpenComponent<MudSnackbarProvider>(3);
            builder.CloseComponent();
            builder.OpenComponent<MudAppBar>(4);
            // With Fixed set to false, the bar scrolls away with the page instead of staying
            // pinned to the top.
            builder.AddAttribute(5, "Fixed", false);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(bar =>
            {
                bar.OpenComponent<MudText>(7);
                bar.AddAttribute(8, "Typo", Typo.h6);
                bar.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, "VelmeTo")));
                bar.CloseComponent();
                // The spacer takes up the free width, which pushes the link after it to the right
                // end of the bar.
                bar.OpenComponent<MudSpacer>(11);
                bar.CloseComponent();
                // Signing out goes through navigation to the /logout route, not through a handler
                // in this layout.
                bar.OpenComponent<MudLink>(12);
                bar.AddAttribute(13, "Href", "/logout");
                // Inherit gives the link the app bar's text colour.
                bar.AddAttribute(14, "Color", Color.Inherit);
                bar.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, "Logout")));
                bar.CloseComponent();
            }));
            builder.CloseComponent();
            builder.OpenComponent<MudContainer>(17);
            builder.AddAttribute(18, "Class", "mt-4");
            // Body is the routed page's content, supplied by LayoutComponentBase.
            builder.AddAttribute(19, "ChildContent", Body);
            builder.CloseComponent();
        }
    }
}
