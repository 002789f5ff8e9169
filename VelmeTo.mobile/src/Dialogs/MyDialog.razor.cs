/*
 * Builds a MudBlazor confirmation dialog directly in BuildRenderTree. The body is ContentText,
 * followed by a spacer, an optional Cancel button and a confirm button. Confirm closes the
 * cascaded dialog instance with DialogResult.Ok(true), and Cancel cancels it, so the caller reads
 * the dialog result to learn which button was pressed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace VelmeTo.mobile.Dialogs
{
    public class MyDialog : ComponentBase
    {
        /// <summary>
        /// Supplied by the enclosing MudBlazor dialog host. Submit and Cancel dereference it, so
        /// the component only works when shown inside a dialog.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        [Parameter] public string ContentText { get; set; }
        [Parameter] public string ButtonText { get; set; }
        [Parameter] public Color Color { get; set; }
        /// <summary>
        /// Defaults to true; setting it false renders only the confirm button.
        /// </summary>
        [Parameter] public bool ShowCancel { get; set; } = true;

        void Submit() => MudDialog.Close(DialogResult.Ok(true));
        void Cancel() => MudDialog.Cancel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            // Sequence numbers are fixed literals so the renderer's diff matches the same frames
            // on every render, including when the Cancel branch is skipped.
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(2);
                // The cast to MarkupString writes ContentText as raw HTML, so any tags in it are
                // rendered rather than escaped.
                content.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, (MarkupString)ContentText)));
                content.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudSpacer>(6);
                actions.CloseComponent();

                if (ShowCancel)
                {
                    actions.OpenComponent<MudButton>(7);
                    // Here Color.Secondary resolves to the MudBlazor enum member, not to the Color
                    // property, because the property and its type share a name.
                    actions.AddAttribute(8, "Color", Color.Secondary);
                    actions.AddAttribute(9, "Variant", Variant.Filled);
                    actions.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                    actions.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, "Cancel")));
                    actions.CloseComponent();
                }

                actions.OpenComponent<MudButton>(13);
                // Only the confirm button uses the caller's Color parameter.
                actions.AddAttribute(14, "Color", Color);
                actions.AddAttribute(15, "Variant", Variant.Filled);
                actions.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actions.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, ButtonText)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
