/*
 * Drives the vehicle check page through bUnit with a faked HTTP API and faked browser interop. It
 * checks what the form validates, what it posts and in which order, and how it handles refused
 * geolocation, failed requests and photo input. SignedInWithApi builds a signed-in context whose
 * Api routes requests by path. RenderPage hosts the page next to a MudDialogProvider so its
 * dialogs can appear. Most tests wait for the second question text before touching the form, since
 * the questions arrive through the API after the first render. The remaining tests cover the two
 * confirm dialogs and the theme that both layouts apply.
 */
using System.Net;
using System.Reflection;
using System.Text.Json;
using Bunit;
using Bunit.Rendering;
using Darnton.Blazor.DeviceInterop.Geolocation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using MudBlazor;
using VelmeTo.mobile.Components;
using VelmeTo.mobile.Dialogs;
using VelmeTo.mobile.Pages;
using VelmeTo.mobile.Shared;
using VelmeTo.shared.Models;
using Xunit;

namespace VelmeTo.Tests
{
    public class VehicleCheckTests
    {
        /// <summary>
        /// Each test gets a fresh context. The inspection Id 41 returned here is the value later
        /// checked in answer bodies and image URLs, and any path not listed gets 204 No Content.
        /// </summary>
        private static ClientContext SignedInWithApi()
        {
            var ctx = new ClientContext();
            ctx.SignIn();
            ctx.Api = r => r.RequestUri!.AbsolutePath switch
            {
                "/vehicle/questions" => ClientContext.Json(new[] { new Inspectionquestions { Id = 1, Question = "Tyres ok?" }, new Inspectionquestions { Id = 2, Question = "Lights ok?" } }),
                "/vehicle/inspection" => ClientContext.Json(new Inspections { Id = 41 }),
                "/vehicle/inspection/answer" => ClientContext.Json(new Inspectionanswers()),
                "/auth/access" => ClientContext.Json(true),
                _ => new HttpResponseMessage(HttpStatusCode.NoContent)
            };
            return ctx;
        }

        /// <summary>
        /// The page is rendered beside a MudDialogProvider because MudBlazor dialogs need a
        /// provider in the tree to show up. The 0 and 1 are render tree sequence numbers.
        /// </summary>
        private static IRenderedComponent<ContainerFragment> RenderPage(ClientContext ctx) => ctx.Render(b =>
        {
            b.OpenComponent<MudDialogProvider>(0);
            b.CloseComponent();
            b.OpenComponent<VehicleCheckPage>(1);
            b.CloseComponent();
        });

        [Fact]
        public async Task An_empty_form_lists_every_missing_part_and_sends_nothing()
        {
            await using var ctx = SignedInWithApi();
            var cut = RenderPage(ctx);
            // Waits for the questions fetched from /vehicle/questions, so the submit sees both of
            // them.
            cut.WaitForAssertion(() => Assert.Contains("Lights ok?", cut.Markup));

            cut.Find("form").Submit();

            var messages = cut.FindAll(".validation-errors li").Select(li => li.TextContent).ToList();
            // Sorting the messages keeps the check independent of the order the summary lists them
            // in.
            Assert.Equal(new[] { "Mileage is required", "Missing Photos", "Not all 'Yes/No' questions answered", "Reg No is required", "Select Fuel Level", "Site / Location is required" }, messages.Order());
            // A failed validation must stop the page before any POST to a /vehicle path.
            // ctx.Requests records each call as a method and path string.
            Assert.DoesNotContain(ctx.Requests, r => r.Call.StartsWith("POST /vehicle"));
        }

        [Fact]
        public async Task A_full_check_posts_the_inspection_answers_and_photos_then_goes_home()
        {
            await using var ctx = SignedInWithApi();
            // The geolocation module answers at once here, so the coordinates 51.5 and -0.12 are
            // expected in the inspection body.
            ctx.JSInterop.SetupModule("./_content/Darnton.Blazor.DeviceInterop/geolocation.js")
                .Setup<GeolocationPosition>("getCurrentPosition")
                .SetResult(new GeolocationPosition { Coords = { Latitude = 51.5, Longitude = -0.12 } });
            var cut = RenderPage(ctx);
            cut.WaitForAssertion(() => Assert.Contains("Lights ok?", cut.Markup));
            var page = cut.FindComponent<VehicleCheckPage>().Instance;

            cut.FindAll("input")[0].Input("ab 12 cde");
            cut.FindAll("input")[1].Input("main depot");
            // There are two questions with two radios each, so index 0 is the first option of
            // question 1 and index 3 is the second option of question 2. The test later expects
            // these as Isyes 1 and 0.
            cut.FindAll("input[type=radio]")[0].Click();
            cut.FindAll("input[type=radio]")[3].Click();
            // Mileage is set through a change event rather than input, and it ends up in the body
            // as the string "12345".
            cut.Find("input[inputmode=numeric]").Change("12345");
            // The chip labelled 1/2 is expected to set Fuel2 to 1 and leave Fuel0, Fuel1, Fuel3
            // and Fuel4 at 0.
            cut.FindAll(".mud-chip").Single(c => c.TextContent == "1/2").Click();
            cut.Find("textarea").Input("all good");
            // Photos 11 to 15 are set through the page's handlers inside InvokeAsync so the state
            // changes run on the renderer's dispatcher. Each photo gets a one-byte buffer equal to
            // its number.
            await cut.InvokeAsync(() =>
            {
                for (var picno = 11; picno <= 15; picno++)
                {
                    page.ImgUrlChanged(picno, "data:image/jpeg;base64,AA==");
                    page.BuffersChanged(picno, new[] { (byte)picno });
                }
            });
            cut.Find("form").Submit();

            // Navigation back to the root shows that the whole save finished.
            cut.WaitForAssertion(() => Assert.Equal("http://localhost/", ctx.Navigation.Uri));
            var posts = ctx.Requests.Where(r => r.Call.StartsWith("POST /vehicle")).ToList();
            var inspection = JsonDocument.Parse(posts[0].Body).RootElement;
            Assert.Equal("POST /vehicle/inspection", posts[0].Call);
            // Text fields are expected in upper case, and the reg number also loses its spaces:
            // "ab 12 cde" becomes "AB12CDE", while "main depot" keeps its space as "MAIN DEPOT".
            Assert.Equal(("AB12CDE", "MAIN DEPOT", "12345", "ALL GOOD", 22, 7), (inspection.GetProperty("Regno").GetString(), inspection.GetProperty("Sitelocationfreeformat").GetString(),
                inspection.GetProperty("Mileage").GetString(), inspection.GetProperty("Details").GetString(), inspection.GetProperty("Inspectiontype").GetInt32(), inspection.GetProperty("Contactid").GetInt32()));
            Assert.Equal(new[] { 0, 0, 1, 0, 0 }, Enumerable.Range(0, 5).Select(i => inspection.GetProperty("Fuel" + i).GetInt32()));
            Assert.Equal((51.5, -0.12), (inspection.GetProperty("Latitude").GetDouble(), inspection.GetProperty("Longitude").GetDouble()));
            // Posts are expected in a fixed order: the inspection first, then one answer per
            // question, then the photos.
            var answers = posts.Skip(1).Take(2).Select(p => JsonDocument.Parse(p.Body).RootElement)
                .Select(a => (a.GetProperty("Inspectionid").GetInt32(), a.GetProperty("Questionid").GetInt32(), a.GetProperty("Isyes").GetInt32()));
            Assert.Equal(new[] { (41, 1, 1), (41, 2, 0) }, answers);
            // Each photo gets one POST under inspection Id 41, numbered 11 to 15 in order, and
            // each body is a JSON string of base64 bytes. For example, photo 11 posts the base64
            // of the single byte 11.
            Assert.Equal(Enumerable.Range(11, 5).Select(n => ($"POST /vehicle/image/41/{n}", $"\"{Convert.ToBase64String(new[] { (byte)n })}\"")),
                posts.Skip(3).Select(p => (p.Call, p.Body)));
            Assert.Contains(ctx.Services.GetRequiredService<ISnackbar>().ShownSnackbars, s => s.Message == "New vehicle inspection has been created");
        }

        [Fact]
        public async Task Submit_is_disabled_while_the_position_is_pending_a_refused_one_is_saved_as_zero_and_failed_uploads_alert()
        {
            await using var ctx = SignedInWithApi();
            var api = ctx.Api;
            // Wraps the default routes so that both answer posts and photo 13 fail with 500, while
            // every other call still goes to the original handler.
            ctx.Api = r => r.RequestUri!.AbsolutePath is "/vehicle/inspection/answer" or "/vehicle/image/41/13" ? new HttpResponseMessage(HttpStatusCode.InternalServerError) : api(r);
            // No result is set yet, so the position request stays pending until SetException
            // below.
            var position = ctx.JSInterop.SetupModule("./_content/Darnton.Blazor.DeviceInterop/geolocation.js")
                .Setup<GeolocationPosition>("getCurrentPosition");
            var cut = RenderPage(ctx);
            cut.WaitForAssertion(() => Assert.Contains("Lights ok?", cut.Markup));
            var page = cut.FindComponent<VehicleCheckPage>().Instance;
            // Fields are set directly on the form model rather than through inputs. fuelSelected 0
            // is expected to appear as Fuel0 = 1.
            await cut.InvokeAsync(() =>
            {
                page.vehiclecheckform.regno = "X1";
                page.vehiclecheckform.sitelocation = "S";
                page.vehiclecheckform.mileage = 1;
                page.vehiclecheckform.fuelSelected = 0;
                page.vehiclecheckform.Questions.ForEach(q => q.SelectedOption = "1");
                for (var picno = 11; picno <= 15; picno++)
                {
                    page.ImgUrlChanged(picno, "data:,");
                    page.BuffersChanged(picno, new byte[1]);
                }
            });
            cut.Find("form").Submit();
            // The submit button must be disabled while the position call is outstanding.
            cut.WaitForAssertion(() => Assert.True(cut.Find("button[type=submit]").HasAttribute("disabled")));
            // A refused position is expected to be saved as latitude and longitude 0 rather than
            // stopping the save.
            position.SetException(new JSException("User denied Geolocation"));

            cut.WaitForAssertion(() => Assert.Equal("http://localhost/", ctx.Navigation.Uri));
            var inspection = JsonDocument.Parse(ctx.Requests.First(r => r.Call == "POST /vehicle/inspection").Body).RootElement;
            Assert.Equal((0d, 0d, 1), (inspection.GetProperty("Latitude").GetDouble(), inspection.GetProperty("Longitude").GetDouble(), inspection.GetProperty("Fuel0").GetInt32()));
            // Failures do not stop the flow. Each failed answer raises its own alert, and only
            // photo 13 raises the upload alert, yet the page still returns home.
            Assert.Equal(new[] { "Warning! Save entity Update Failed InternalServerError", "Warning! Save entity Update Failed InternalServerError", "Warning! Photo Upload Failed InternalServerError" },
                ctx.JSInterop.Invocations["alert"].Select(i => i.Arguments[0]));
        }

        /// <summary>
        /// Hands out a Trickle over the given bytes; maxAllowedSize is not used here.
        /// </summary>
        private sealed class StreamReference(byte[] data) : IJSStreamReference
        {
            public long Length => data.Length;
            // Like the browser, the stream hands the file over a few bytes at a time.
            public ValueTask<Stream> OpenReadStreamAsync(long maxAllowedSize = 512000, CancellationToken cancellationToken = default) => new(new Trickle(data));
            public ValueTask DisposeAsync() => ValueTask.CompletedTask;
        }

        private sealed class Trickle(byte[] data) : MemoryStream(data)
        {
            /// <summary>
            /// Caps each read at 3 bytes so the reader must loop. A 7-byte file arrives as 3, 3 and
            /// 1 bytes.
            /// </summary>
            public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default) => base.ReadAsync(buffer[..Math.Min(3, buffer.Length)], cancellationToken);
        }

        /// <summary>
        /// Plays the browser for InputFile: it reports the chosen file, resizes it to a file of
        /// resizedSize bytes and streams data as that file's content.
        /// </summary>
        private static async Task ChoosePhoto(ClientContext ctx, IRenderedComponent<ContainerFragment> cut, int index, long resizedSize, byte[] data)
        {
            // BrowserFile and IInputFileJsCallbacks are internal to the Forms assembly, so they
            // are reached through reflection.
            var forms = typeof(InputFile).Assembly;
            var fileType = forms.GetType("Microsoft.AspNetCore.Components.Forms.BrowserFile")!;
            // Builds a BrowserFile through its non-public constructor and sets its properties by
            // name.
            object File(int id, long size)
            {
                var file = Activator.CreateInstance(fileType, true)!;
                foreach (var (name, value) in new (string, object)[] { ("Id", id), ("Name", "photo.jpg"), ("Size", size), ("ContentType", "image/jpeg") })
                    fileType.GetProperty(name)!.SetValue(file, value);
                return file;
            }
            // Picks the generic Setup overload that takes an identifier and a matcher by its exact
            // parameter types. This is needed because the result type is internal and can only be
            // supplied at run time.
            var setup = typeof(BunitJSInteropSetupExtensions).GetMethods().Single(m => m.Name == "Setup" && m.IsGenericMethod && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(BunitJSInterop), typeof(string), typeof(InvocationMatcher) }));
            // The resize call answers with file 2 of resizedSize bytes, and that is the file the
            // page then reads.
            var handler = setup.MakeGenericMethod(fileType).Invoke(null, new object[] { ctx.JSInterop, "Blazor._internal.InputFile.toImageFile", (InvocationMatcher)(_ => true) })!;
            handler.GetType().GetMethod("SetResult")!.Invoke(handler, new[] { File(2, resizedSize) });
            // Reading file data returns the trickling stream over data, whichever file is asked
            // for.
            ctx.JSInterop.Setup<IJSStreamReference>("Blazor._internal.InputFile.readFileData", _ => true).SetResult(new StreamReference(data));
            var files = Array.CreateInstance(fileType, 1);
            // The file first reported as chosen has id 1 and 3,000,000 bytes.
            files.SetValue(File(1, 3_000_000), 0);
            var notifyChange = forms.GetType("Microsoft.AspNetCore.Components.Forms.IInputFileJsCallbacks")!.GetMethod("NotifyChange")!;
            var input = cut.FindComponents<InputFile>()[index].Instance;
            // Invoking NotifyChange on the chosen InputFile takes the place of the browser's
            // callback when a file is picked.
            await cut.InvokeAsync(() => (Task)notifyChange.Invoke(input, new object[] { files })!);
        }

        [Fact]
        public async Task A_photo_reaches_the_page_as_a_data_url_and_bytes_and_a_failed_one_shows_the_dialog()
        {
            await using var ctx = SignedInWithApi();
            var cut = RenderPage(ctx);
            cut.WaitForAssertion(() => Assert.Contains("Lights ok?", cut.Markup));
            var form = cut.FindComponent<VehicleCheckPage>().Instance.vehiclecheckform;
            var jpeg = new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };

            // A resized size equal to the data length lets the read succeed. The front photo then
            // becomes a data URL, its bytes are stored, and the first upload button turns to the
            // filled success style.
            await ChoosePhoto(ctx, cut, 0, jpeg.Length, jpeg);

            Assert.Equal("data:image/jpeg;base64," + Convert.ToBase64String(jpeg), form.ImgUrlFront);
            Assert.Equal(jpeg, form.BuffersFront);
            Assert.Contains("mud-button-filled-success", cut.FindAll("label.mud-button-root")[0].ClassName);
            Assert.Equal(form.ImgUrlFront, cut.Find("img").GetAttribute("src"));

            // A resized size of 600,000 is expected to fail for the back photo. ImgUrlBack stays
            // empty and the dialog shows until OK is pressed.
            await ChoosePhoto(ctx, cut, 1, 600_000, jpeg);

            cut.WaitForAssertion(() => Assert.Contains("You phone is not compatible with this app.", cut.Markup));
            Assert.Equal("", form.ImgUrlBack);
            cut.FindAll("button").Single(b => b.TextContent == "OK").Click();
            cut.WaitForAssertion(() => Assert.DoesNotContain("You phone is not compatible", cut.Markup));
        }

        /// <summary>
        /// Shows TDialog in a bare dialog provider with fixed parameters, clicks the button with
        /// the given text and returns what the dialog reported.
        /// </summary>
        private static async Task<DialogResult?> Press<TDialog>(string button) where TDialog : IComponent
        {
            await using var ctx = new ClientContext();
            var cut = ctx.Render<MudDialogProvider>();
            var parameters = new DialogParameters { ["ContentText"] = "Sure?", ["ButtonText"] = "Send", ["Color"] = Color.Success };
            var dialog = await cut.InvokeAsync(() => ctx.Services.GetRequiredService<IDialogService>().ShowAsync<TDialog>("Please Confirm", parameters));
            cut.WaitForAssertion(() => Assert.Contains("Sure?", cut.Markup));
            cut.FindAll("button").Single(b => b.TextContent == button).Click();
            return await dialog.Result;
        }

        [Fact]
        public async Task Dialogs_answer_ok_true_on_their_button_and_cancelled_on_cancel()
        {
            // Both dialog types must report not cancelled, with Data true, when their action
            // button is pressed.
            foreach (var sent in new[] { await Press<MyDialog>("Send"), await Press<Dialog>("Send") })
                Assert.Equal((false, (object?)true), (sent!.Canceled, sent.Data));
            Assert.True((await Press<MyDialog>("Cancel"))!.Canceled);
            Assert.True((await Press<Dialog>("Cancel"))!.Canceled);
        }

        [Fact]
        public async Task Layouts_apply_the_custom_theme()
        {
            await using var ctx = new ClientContext();
            // Both layouts must emit the custom primary palette colour in their theme CSS
            // variables.
            foreach (var layout in new[] { ctx.Render<LoginLayout>().Markup, ctx.Render<MainLayout>().Markup })
                Assert.Contains("--mud-palette-primary: rgba(57,57,57,1);", layout);
        }
    }
}
