/*
 * Renders a camera button tied to a hidden file input and hands the chosen image back to the
 * parent. When the user picks or captures an image, the browser resizes it, the bytes are read
 * into an array, and a base64 data URL is built from them. ImgURLChanged and BuffersChanged then
 * report ImgURL and Buffers so the parent can two-way bind both. While ImgURL is empty the button
 * uses the primary colour; once it holds a URL the button turns success-coloured and a small
 * thumbnail appears beside it. If reading the image throws, a dialog says photos cannot be sent.
 */
using VelmeTo.mobile.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Threading.Tasks;


namespace VelmeTo.mobile.Components
{
    public class VehicleCheckPhoto : ComponentBase
    {
        /// <summary>
        /// SVG path markup passed as the MudButton StartIcon; MudBlazor draws it inside its own svg
        /// element.
        /// </summary>
        private const string CameraIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><circle cx=\"12\" cy=\"12\" r=\"3.2\"/><path d=\"M9 2L7.17 4H4c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2h-3.17L15 2H9zm3 15c-2.76 0-5-2.24-5-5s2.24-5 5-5 5 2.24 5 5-2.24 5-5 5z\"/>";

        [Parameter]
        public string ButtonText { get; set; }
        [Parameter]
        public byte[]? Buffers { get; set; }

        [Parameter]
        public EventCallback<string> ImgURLChanged { get; set; }
        [Parameter]
        public EventCallback<byte[]> BuffersChanged { get; set; }

        [Parameter]
        public string ImgURL { get; set; } = "";

        /// <summary>
        /// A new GUID for each instance, so each button's label for attribute points only at its
        /// own hidden input, even with several photo components on one page.
        /// </summary>
        readonly string fileInputId = Guid.NewGuid().ToString();
        [Inject]
        private IDialogService DialogService { get; set; } = null!;
        private async Task OnFileSelection(InputFileChangeEventArgs e)
        {
            try { 
            var imageFile = e.File;
            Byte[] buffers;
            var imageType = imageFile.ContentType;
            // Asks the browser to scale the image to fit within 1000 by 1000 pixels, keeping the
            // aspect ratio and the original content type. For example, a 4000 by 3000 photo comes
            // back at about 1000 by 750.
            IBrowserFile? ImgResized = await imageFile.RequestImageFileAsync(imageType, 1000, 1000);
            // The buffer is sized from the resized file's reported Size, and ReadExactlyAsync
            // reads until it is full.
            buffers = new byte[ImgResized.Size];
            StateHasChanged();

            // OpenReadStream throws if the resized file is larger than 512000 bytes. That throw
            // lands in the catch below and shows the incompatibility dialog instead of storing the
            // image.
            await using var stream = ImgResized.OpenReadStream(maxAllowedSize: 512000);
            await stream.ReadExactlyAsync(buffers);


            // Builds a data URL such as "data:image/jpeg;base64,/9j/…" that the img element below
            // can display without any server round trip.
            ImgURL = "data:" + imageType + ";base64," + Convert.ToBase64String(buffers);
            Buffers = buffers;
            StateHasChanged();
        }
            catch (Exception ex)
            {
                // The Dialog component receives these values by parameter name. Show is not
                // awaited, so the method goes on to the callbacks while the dialog is open.
                var parameters = new DialogParameters();
                parameters.Add("ContentText", "You phone is not compatible with this app." +
                "<br /><br /> You can still raise an incident but not send photos");
                parameters.Add("ButtonText", "OK");
                parameters.Add("Color", Color.Success);
                DialogService.Show<Dialog>("Please Confirm", parameters);
            }
            // Both callbacks run after success and after failure. On failure they pass back the
            // unchanged ImgURL and Buffers, so the parent's values stay as they were.
            await ImgURLChanged.InvokeAsync(ImgURL);
            await BuffersChanged.InvokeAsync(Buffers);

        }

        /// <summary>
        /// The two branches use separate sequence numbers. This lets Blazor's diff treat the "photo
        /// taken" layout and the "no photo yet" layout as different content when ImgURL changes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex ml-7 flex-grow-1 gap-4 mt-2");
            // A non-empty ImgURL means an image has already been read, so this branch shows the
            // success-coloured button plus the thumbnail.
            if (ImgURL != "")
            {
                builder.OpenElement(2, "div");
                builder.OpenComponent<InputFile>(3);
                builder.AddAttribute(4, "id", fileInputId);
                builder.AddAttribute(5, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnFileSelection));
                builder.AddAttribute(6, "accept", "image/*");
                builder.AddAttribute(7, "hidden", true);
                // The capture attribute lets mobile browsers open the camera directly instead of a
                // file picker.
                builder.AddAttribute(8, "capture", true);
                builder.CloseComponent();

                builder.OpenComponent<MudButton>(10);
                // Rendering the button as a label whose for attribute matches fileInputId makes a
                // tap on the button open the hidden input.
                builder.AddAttribute(11, "HtmlTag", "label");
                builder.AddAttribute(12, "Variant", Variant.Filled);
                builder.AddAttribute(13, "Color", Color.Success);
                builder.AddAttribute(14, "StartIcon", CameraIcon);
                builder.AddAttribute(15, "Size", Size.Large);
                builder.AddAttribute(16, "for", fileInputId);
                builder.AddAttribute(17, "Style", "width:220px;justify-content:left");
                builder.AddAttribute(18, "ChildContent", (RenderFragment)(button => button.AddContent(19, ButtonText)));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(20, "img");
                builder.AddAttribute(21, "src", ImgURL);
                // Caps the thumbnail at 45 pixels so it fits beside the button.
                builder.AddAttribute(22, "style", "max-height:45px;max-width:45px");
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(23, "div");
                builder.OpenComponent<InputFile>(24);
                builder.AddAttribute(25, "id", fileInputId);
                builder.AddAttribute(26, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnFileSelection));
                builder.AddAttribute(27, "accept", "image/*");
                builder.AddAttribute(28, "hidden", true);
                builder.AddAttribute(29, "capture", true);
                builder.CloseComponent();

                builder.OpenComponent<MudButton>(31);
                builder.AddAttribute(32, "HtmlTag", "label");
                builder.AddAttribute(33, "Variant", Variant.Filled);
                builder.AddAttribute(34, "Color", Color.Primary);
                builder.AddAttribute(35, "StartIcon", CameraIcon);
                builder.AddAttribute(36, "Size", Size.Large);
                builder.AddAttribute(37, "for", fileInputId);
                builder.AddAttribute(38, "Style", "width:220px;justify-content:left");
                builder.AddAttribute(39, "ChildContent", (RenderFragment)(button => button.AddContent(40, ButtonText)));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
