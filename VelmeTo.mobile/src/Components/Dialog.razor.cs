/*
 * Renders a MudBlazor dialog whose body is ContentText and whose actions are a fixed Cancel button
 * and a confirm button labelled ButtonText in the caller's Color. Both buttons act on the cascaded
 * MudDialogInstance: confirm closes it with an Ok result, and Cancel cancels it. The component
 * therefore relies on being shown where MudBlazor cascades that instance.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace VelmeTo.mobile.Components
{
    public class Dialog : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers 0 to 22 are fixed literals tied to source position, so the
            // renderer can match frames between renders; they must stay unique and must not be
            // computed.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudText>(2);
                contentBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    // The cast to MarkupString makes any HTML in ContentText render as markup
                    // instead of escaped text.
                    textBuilder.AddContent(4, (MarkupString)ContentText);
                }));
                contentBuilder.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<MudButton>(6);
                actionsBuilder.AddAttribute(7, "Color", Color.Secondary);
                actionsBuilder.AddAttribute(8, "Class", "py-2");
                actionsBuilder.AddAttribute(9, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(10, "Style", "width:100px");
                actionsBuilder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actionsBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(13, "Cancel");
                }));
                actionsBuilder.CloseComponent();
                actionsBuilder.AddMarkupContent(14, "\r\n        ");
                actionsBuilder.OpenComponent<MudButton>(15);
                // Unlike Cancel's fixed Secondary colour, this button uses the Color parameter,
                // which is the enum's default value when the caller leaves it unset.
                actionsBuilder.AddAttribute(16, "Color", Color);
                actionsBuilder.AddAttribute(17, "Class", "py-2");
                actionsBuilder.AddAttribute(18, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actionsBuilder.AddAttribute(20, "Style", "width:100px");
                actionsBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(22, ButtonText);
                }));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// This is supplied by the enclosing MudDialog cascade rather than by the caller, and it is
        /// what Submit and Cancel close.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        [Parameter]
        public string? ContentText { get; set; }
        [Parameter]
        public string? ButtonText { get; set; }
        [Parameter]
        public Color Color { get; set; }

        /// <summary>
        /// The caller awaiting the dialog gets a non-cancelled result carrying true, while Cancel
        /// yields a cancelled result with no data.
        /// </summary>
        private void Submit() => MudDialog.Close(DialogResult.Ok(true));
        private void Cancel() => MudDialog.Cancel();
    }
}
