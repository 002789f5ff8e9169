/*
 * Renders the theme and the popover, dialog and snackbar providers, then a MudContainer with a top
 * margin that holds the page Body. Unlike MainLayout, it has no app bar, so no Logout link
 * appears.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using VelmeTo.mobile.Components;

namespace VelmeTo.mobile.Shared
{
    /// <summary>
    /// Plain layout for the Login page: the theme, the MudBlazor providers and the page body.
    /// </summary>
    public class LoginLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomTheme>(0);
            builder.CloseComponent();
            // MudBlazor needs these providers in the tree for popovers, dialogs and snackbars to
            // appear.
            builder.OpenComponent<MudPopoverProvider>(1);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(2);
            builder.CloseComponent();
            builder.OpenComponent<MudSnackbarProvider>(3);
            builder.CloseComponent();
            builder.OpenComponent<MudContainer>(4);
            builder.AddAttribute(5, "Class", "mt-4");
            builder.AddAttribute(6, "ChildContent", Body);
            builder.CloseComponent();
        }
    }
}
