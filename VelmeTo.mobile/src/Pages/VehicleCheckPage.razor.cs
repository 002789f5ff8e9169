/*
 * Renders a vehicle inspection form and saves it as an inspection record, its answers and five
 * photos. On each parameter set it builds a new EditContext and loads the yes/no questions into
 * vehiclecheckform, which every render method reads and every input callback writes. Validation
 * runs through HandleValidationRequested, which adds messages to a store bound to that same
 * EditContext. Only a submit that leaves no validation messages reaches SaveVehicleClick. That
 * handler posts the inspection first, then uses the returned Id for each answer and photo, raising
 * Value from 20 to 100 for the progress bar, and finally navigates home.
 */
using VelmeTo.mobile.Components;
using VelmeTo.mobile.Models;
using VelmeTo.mobile.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Darnton.Blazor.DeviceInterop.Geolocation;
using VelmeTo.shared.Models;

namespace VelmeTo.mobile.Pages
{
    /// <summary>
    /// Only an authenticated user can open this page, which is served at /vehiclecheck.
    /// </summary>
    [Authorize]
    [Route("/vehiclecheck")]
    public class VehicleCheckPage : ComponentBase, IDisposable
    {
        [Parameter] public string purchaseorderid { get; set; } = string.Empty;

        /// <summary>
        /// Created in OnParametersSetAsync around vehiclecheckform and handed to the EditForm, so
        /// the field bindings, the validation handler and the message store all share this one
        /// context.
        /// </summary>
        private EditContext? _editContext;
        private bool successpoi;

        [Inject] private IAccountService _accountService { get; set; }
        [Inject] private DataService _dataservice { get; set; }
        private bool _processing { get; set; } = false;
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private IJSRuntime jsr { get; set; }
        
        /// <summary>
        /// Holds the custom messages added by HandleValidationRequested. It is cleared at the start
        /// of each validation, so messages from an earlier attempt don't linger once the user fixes
        /// them.
        /// </summary>
        private ValidationMessageStore? messageStore;
        [Inject] private NavigationManager NavManager { get; set; }
        public String[] SelectedOption { get; set; } = new string[10];
        [Inject] private ISnackbar Snackbar { get; set; }
        public List<Inspectionquestions>? Questions { get; set; }
        /// <summary>
        /// Progress percentage shown by the MudProgressLinear in BuildCard. SaveVehicleClick moves
        /// it through 20, 40, 50, 60, 70, 80 and 100.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// The single form model for the page: text fields, answers, fuel level, and a URL and a
        /// byte buffer for each of the five photos.
        /// </summary>
        public VehicleCheckForm vehiclecheckform { get; set; } = new VehicleCheckForm();

        /// <summary>
        /// Runs on first load and again whenever parameters change. Each run creates a new
        /// EditContext and subscribes the validation handler to it. Dispose detaches the handler
        /// from whichever context is current at that time.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            _editContext = new EditContext(vehiclecheckform);
            _editContext.OnValidationRequested += HandleValidationRequested;

            // The store must be bound to the same context the form uses, otherwise its messages
            // wouldn't reach the ValidationSummary or block OnValidSubmit.
            messageStore = new ValidationMessageStore(_editContext);

            var questions = await GetQuestions();

            // The list is cleared before refilling, so a repeated parameter set doesn't duplicate
            // questions. Each answer starts as an empty string, which validation treats as
            // unanswered.
            vehiclecheckform.Questions.Clear();
            foreach (var item in questions)
            {
                // Each QA copies the question text and Id. The Id later becomes Questionid on the
                // saved answer.
                QA qa = new QA();
                qa.Question = item.Question;
                qa.SelectedOption = string.Empty;
                qa.Id = item.Id;
                vehiclecheckform.Questions.Add(qa);
            }

        }

        /// <summary>
        /// Stores the raw image bytes a VehicleCheckPhoto reports, keyed by the same photo number
        /// (11 to 15) that SaveVehicleClick passes to the upload URL. Numbers outside 11..15 match
        /// no case and are ignored.
        /// </summary>
        public void BuffersChanged(int imgno, byte[] buffer)
        {
            switch (imgno)
            {
                case 11:
                    vehiclecheckform.BuffersFront = buffer; break;
                case 12:
                    vehiclecheckform.BuffersBack = buffer; break;
                case 13:
                    vehiclecheckform.BuffersDriver = buffer; break;
                case 14:
                    vehiclecheckform.BuffersPassenger = buffer; break;
                case 15:
                    vehiclecheckform.BuffersDashboard = buffer; break;
            }

        }

        /// <summary>
        /// Detaches the validation handler so the context no longer calls into this page after the
        /// page is removed.
        /// </summary>
        public void Dispose()
        {
            if (_editContext != null)
            {
                _editContext.OnValidationRequested -= HandleValidationRequested;
            }
        }

        /// <summary>
        /// Uses the same numbering as BuffersChanged. These URLs are only read by validation, to
        /// confirm that all five photos were taken; the uploads send the buffers instead.
        /// </summary>
        public void ImgUrlChanged(int imgno, string imgurl)
        {
            switch (imgno)
            {
                case 11:
                    vehiclecheckform.ImgUrlFront = imgurl; break;
                case 12:
                    vehiclecheckform.ImgUrlBack = imgurl; break;
                case 13:
                    vehiclecheckform.ImgUrlDriver = imgurl; break;
                case 14:
                    vehiclecheckform.ImgUrlPassenger = imgurl; break;
                case 15:
                    vehiclecheckform.ImgUrlDashboard = imgurl; break;
            }

        }

        /// <summary>
        /// Fetches the inspection questions from /vehicle/questions through DataService and returns
        /// them as a list in the order received. That order becomes the display order of the yes/no
        /// rows.
        /// </summary>
        private async Task<List<Inspectionquestions>> GetQuestions()
        {
            Questions = null;
            var questions = await _dataservice.GetEntities<Inspectionquestions>("/vehicle/questions", string.Empty);
            //Get with no expand.
            return questions.ToList();
        }

        /// <summary>
        /// Runs when the EditForm validates on submit. Three independent checks each add at most
        /// one message, so a form that is missing answers, photos and a fuel level shows all three
        /// messages together. Any message here stops OnValidSubmit, so SaveVehicleClick only runs
        /// with every question answered.
        /// </summary>
        private void HandleValidationRequested(object? sender, ValidationRequestedEventArgs args)
        {
            messageStore?.Clear();

            bool questionsanswered = true;
            foreach (QA qa in vehiclecheckform.Questions)
            {
                // Only the empty starting value counts as unanswered, because choosing a radio
                // sets "1" or "0". Several unanswered questions still produce the message just
                // once.
                if (qa.SelectedOption == string.Empty)
                {
                    questionsanswered = false;
                }
            }

            if (!questionsanswered)
            {
                // The message is attached to the Questions field, and the ValidationSummary in
                // BuildCard lists it.
                messageStore?.Add(() => vehiclecheckform.Questions, "Not all 'Yes/No' questions answered");
                
            }

            // If any one of the five photo URLs is null or empty, the whole set is reported as
            // missing.
            if (string.IsNullOrEmpty(vehiclecheckform.ImgUrlFront) || string.IsNullOrEmpty(vehiclecheckform.ImgUrlBack) || string.IsNullOrEmpty(vehiclecheckform.ImgUrlDriver) || string.IsNullOrEmpty(vehiclecheckform.ImgUrlPassenger) || string.IsNullOrEmpty(vehiclecheckform.ImgUrlDashboard))
            {
                messageStore?.Add(() => vehiclecheckform.Questions, "Missing Photos");
            }

            // When this check fails, OnValidSubmit never runs, so SaveVehicleClick always finds
            // a selected fuel level.
            if (vehiclecheckform.fuelSelected == null)
            {
                messageStore?.Add(() => vehiclecheckform.fuelSelected, "Select Fuel Level");
            }

        }

        /// <summary>
        /// Uploads one photo as a base64 JSON string. Errors and failed statuses are shown as an
        /// alert and never thrown, so the remaining photos are still attempted.
        /// </summary>
        private async Task SavePhoto(byte[] lBuf, int inspectionid, int picno)
        {
            try
            {
                // The bearer token is fetched and set on the injected HttpClient's default headers
                // before each upload, so each of the five calls carries the token current at that
                // moment.
                Http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(
    "bearer", await _accountService.GetToken());

                // The body is the image bytes as a base64 string serialized as JSON. The
                // inspection Id and photo number (11..15) go in the path.
                var response = await Http.PostAsJsonAsync($"/vehicle/image/{inspectionid}/{picno}", Convert.ToBase64String(lBuf));
                // A 401 logs the user out instead of showing an alert. A 204 returns at once and
                // skips the StateHasChanged below. Any other success status falls through with no
                // message.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    await _accountService.LogoutAsync();
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.NoContent)
                {
                    return;
                }
                else
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        await jsr.InvokeVoidAsync("alert", "Warning! Photo Upload Failed " + response.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {

                await jsr.InvokeVoidAsync("alert", "Warning! Photo Upload Exception " + ex.Message);
            }
            // Re-renders after an alert or a non-204 response. On a 204, the caller's later Value
            // updates and its final StateHasChanged refresh the progress bar.
            StateHasChanged();
        }

        /// <summary>
        /// OnValidSubmit handler, whose steps must run in this order: the inspection is posted
        /// first because its returned Id is needed by every answer and photo. If creating it fails,
        /// the method stops and re-enables the button. Failures after that point raise an alert but
        /// don't stop the remaining answers or photos, and the success snackbar and navigation
        /// still follow.
        /// </summary>
        private async void SaveVehicleClick(EditContext context)
        {
            Exception? ex = null;
            double lat = 0;
            double lng = 0;
            // _processing disables the submit button and shows the spinner. This StateHasChanged
            // pushes that to the screen before the location lookup and the network calls, so a
            // second tap can't start a duplicate submission.
            successpoi = true;
            _processing = true;
            StateHasChanged();
            //Get Geo Location
            try
            {
                // Location is best effort. Any failure in the browser geolocation call is
                // swallowed, and the inspection is then saved with a latitude and longitude of 0.
                var geolocationService = new GeolocationService(jsr);
                var gresult=await geolocationService.GetCurrentPosition();
                lat =   gresult.Position.Coords.Latitude;
                lng = gresult.Position.Coords.Longitude;
            }
            catch
            {
            }

            Inspections? viNew = null;

            Inspections vi = new Inspections();
            // Configsid 1 and Inspectiontype 22 are fixed values sent with every inspection from
            // this page.
            vi.Configsid = 1;
            vi.Sitelocationfreeformat = vehiclecheckform.sitelocation;
            vi.Inspectiontype = 22;
            // Spaces are stripped from the registration, so "AB12 CDE" is saved as "AB12CDE". The
            // input field has already upper-cased it.
            vi.Regno = vehiclecheckform.regno.Replace(" ", string.Empty);
            vi.Latitude = lat;
            vi.Longitude = lng;
            vi.Timecreated = DateTime.Now;
            vi.Createdbyuserid = await _accountService.GetUserDetailID();
            vi.Createdbypcname = "Mobile";
            vi.Createdbyuserid = await _accountService.GetUserDetailID();
            vi.Createdbycontactid = await _accountService.GetUserDetailID();
            // The same user detail ID fills the creating user, the creating contact and the
            // contact, so the inspection is attached to the current user.
            vi.Contactid = vi.Createdbycontactid;
            vi.Fuel0 = 0;
            vi.Fuel1 = 0;
            vi.Fuel2 = 0;
            vi.Fuel3 = 0;
            vi.Fuel4 = 0;
            // Dateinspection is the device's local date, and Timecreated above is its local time.
            vi.Dateinspection = DateOnly.FromDateTime(DateTime.Now);
            vi.Details = vehiclecheckform.comments;
            // mileage is an int?, so a field left empty is saved as an empty string rather than
            // "0".
            vi.Mileage = vehiclecheckform.mileage.ToString();
            // fuelSelected is the selected chip's Value, the boxed int level set in AddFuelChip.
            // Exactly one of Fuel0..Fuel4 becomes 1, for example level 2 ("1/2") sets Fuel2 = 1
            // and leaves the others 0. If a different type were set as the chip Value, no flag
            // would be set.
            if (vehiclecheckform.fuelSelected is int intValue)
            {
                switch (intValue)
                {
                    case 0:
                        vi.Fuel0 = 1;
                        break;
                    case 1:
                        vi.Fuel1 = 1;
                        break;
                    case 2:
                        vi.Fuel2 = 1;
                        break;
                    case 3:
                        vi.Fuel3 = 1;
                        break;
                    case 4:
                        vi.Fuel4 = 1;
                        break;
                }
            }

            //Create VE Case
            Value = 20;
            // The progress bar shows 20 while the inspection is being created.
            try
            {
                // Returns the created inspection, whose Id is the key for the answers and photos
                // that follow. An exception leaves viNew null.
                viNew = await _dataservice.PostEntityAsync<Inspections, Inspections>("vehicle/inspection", vi);
            }
            catch (Exception exn)
            {
                ex = exn;

            }
            if (ex != null)
            {
                await jsr.InvokeVoidAsync("alert", "Warning! VelmeTo_Mobile Exception " + ex.Message);
                // Resetting ex means a later check won't report this error a second time.
                ex = null;
            }


            int NewInspectionID = 0;

            // Without an Id nothing else can be saved, so the method ends here with the button
            // re-enabled and the form still filled in, ready for another attempt.
            if (viNew == null)
            {
                Snackbar.Add("Failure to create vehicle inspection. Please try again", Severity.Error);
                _processing = false;
                StateHasChanged();
                return;


            }
            else
            {
                NewInspectionID = viNew.Id;
            }

            //Add QAs
            foreach (QA ans in vehiclecheckform.Questions)
            {
                // One POST per question, each awaited in turn. A failed answer raises an alert,
                // and the loop then moves on to the next question.
                Inspectionanswers ia = new Inspectionanswers();
                ia.Inspectionid = NewInspectionID;
                ia.Questionid = ans.Id;
                ia.Configsid = 1;
                ia.Timecreated = DateTime.Now;
                ia.Createdbypcname = "mobile";
                ia.Createdbycontactid = await _accountService.GetUserDetailID();
                // SelectedOption holds the radio value "1" for Yes or "0" for No, which parses to
                // 1 or 0. Validation has already ruled out the empty starting value.
                ia.Isyes = sbyte.Parse(ans.SelectedOption);
                ia.Comments = string.Empty;
                try
                {
                    await _dataservice.PostEntityAsync<Inspectionanswers, Inspectionanswers>("/vehicle/inspection/answer", ia);
                }
                catch (Exception exn)
                {
                    ex = exn;
                }
                if (ex != null)
                {
                    await jsr.InvokeVoidAsync("alert", "Warning! VelmeTo_Mobile Exception " + ex.Message);
                    ex = null;
                }
            }

           
            // Each upload moves the bar on by 10 points: 40 before the front photo, up to 80
            // before the dashboard, and 100 once all five have been attempted. The photo numbers
            // match those used in BuffersChanged.
            Value = 40;
            //Save each picture
            await SavePhoto(vehiclecheckform.BuffersFront, NewInspectionID, 11);
            Value = 50;
            await SavePhoto(vehiclecheckform.BuffersBack, NewInspectionID, 12);
            Value = 60;
            await SavePhoto(vehiclecheckform.BuffersDriver, NewInspectionID, 13);
            Value = 70;
            await SavePhoto(vehiclecheckform.BuffersPassenger, NewInspectionID, 14);
            Value = 80;
            await SavePhoto(vehiclecheckform.BuffersDashboard, NewInspectionID, 15);
            Value = 100;
            StateHasChanged();






            // Success is reported even if some answers or photos failed, because those failures
            // were only shown as alerts.
            Snackbar.Add("New vehicle inspection has been created", Severity.Success);
            _processing = false;
            // Navigates to the home page within the app, without forcing a reload and without
            // replacing the history entry.
            NavManager.NavigateTo("/", false, false);
        }

        /// <summary>
        /// The header and UserComponent always render. The form renders only when Questions is
        /// non-null, and it binds to _editContext, which OnParametersSetAsync creates.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Vehicle Inspection</h3>");
            builder.OpenComponent<UserComponent>(1);
            builder.CloseComponent();
            if (vehiclecheckform.Questions != null)
            {
                builder.OpenComponent<EditForm>(2);
                builder.AddAttribute(3, "EditContext", _editContext);
                builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SaveVehicleClick));
                // ChildContent ignores the EditContext argument and reuses the same BuildForm
                // fragment each time. The form reads everything from fields of this page.
                builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => BuildForm));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// DataAnnotationsValidator adds attribute-based checks on vehiclecheckform alongside the
        /// custom ones. The rest nests a full-width grid item and a card whose body comes from
        /// BuildCard.
        /// </summary>
        private void BuildForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<MudGrid>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<MudItem>(0);
                gridBuilder.AddAttribute(1, "xs", 12);
                gridBuilder.AddAttribute(2, "sm", 12);
                gridBuilder.AddAttribute(3, "md", 12);
                gridBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudCard>(0);
                    itemBuilder.AddAttribute(1, "ChildContent", (RenderFragment)BuildCard);
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the card content, then one photo picker per angle numbered 11 to 15, then the
        /// progress bar, the validation summary and the submit button. The numbers passed to
        /// AddPhoto are the keys used by ImgUrlChanged, BuffersChanged and the uploads.
        /// </summary>
        private void BuildCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCardContent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildCardContent);
            builder.CloseComponent();

            AddPhoto(builder, 2, "Front", 11);
            AddPhoto(builder, 3, "Back", 12);
            AddPhoto(builder, 4, "Drivers Side", 13);
            AddPhoto(builder, 5, "Passenger Side", 14);
            AddPhoto(builder, 6, "Dashboard", 15);

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "d-flex justify-space-between flex-grow-1 gap-4");
            builder.OpenComponent<MudProgressLinear>(9);
            builder.AddAttribute(10, "Color", Color.Primary);
            // Value is cast to double for the progress component. It changes only while
            // SaveVehicleClick runs.
            builder.AddAttribute(11, "Value", (double)Value);
            builder.AddAttribute(12, "Class", "my-4 mx-7");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<MudText>(13);
            builder.AddAttribute(14, "Color", Color.Error);
            builder.AddAttribute(15, "Class", "ml-4 ");
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(textBuilder =>
            {
                // ValidationSummary shows every message in the context, including those added to
                // messageStore.
                textBuilder.OpenComponent<ValidationSummary>(0);
                textBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudCardActions>(17);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)BuildActions);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the text inputs, one yes/no row per question, mileage, the fuel chips and
        /// comments, all writing straight into vehiclecheckform. Reg no, site and comments are
        /// upper-cased on each change, and Immediate makes ValueChanged fire as the user types.
        /// </summary>
        private void BuildCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddAttribute(1, "Label", "Reg No");
            builder.AddAttribute(2, "HelperText", "Enter the vehicle registration no");
            builder.AddAttribute(3, "Class", "mt-3");
            builder.AddAttribute(4, "Variant", Variant.Outlined);
            builder.AddAttribute(5, "Immediate", true);
            // Caps the typed reg no at 10 characters, counted before spaces are removed on save.
            builder.AddAttribute(6, "MaxLength", 10);
            builder.AddAttribute(7, "For", (Expression<Func<string>>)(() => vehiclecheckform.regno));
            builder.AddAttribute(8, "Value", vehiclecheckform.regno);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => vehiclecheckform.regno = value.ToUpper()));
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(10);
            builder.AddAttribute(11, "Label", "Site / Location");
            builder.AddAttribute(12, "HelperText", "Enter name of the site");
            builder.AddAttribute(13, "Class", "mt-3");
            builder.AddAttribute(14, "Variant", Variant.Outlined);
            builder.AddAttribute(15, "Immediate", true);
            builder.AddAttribute(16, "For", (Expression<Func<string>>)(() => vehiclecheckform.sitelocation));
            builder.AddAttribute(17, "Value", vehiclecheckform.sitelocation);
            builder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => vehiclecheckform.sitelocation = value.ToUpper()));
            builder.CloseComponent();

            // Each row reuses sequence numbers 19 to 26, so the renderer matches rows only by
            // their position in the question list.
            foreach (QA q in vehiclecheckform.Questions)
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "style", "display:flex;align-items:center;justify-content:space-between");
                builder.OpenComponent<MudText>(21);
                builder.AddAttribute(22, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, q.Question)));
                builder.CloseComponent();
                builder.OpenComponent<MudRadioGroup<string>>(23);
                builder.AddAttribute(24, "Value", q.SelectedOption);
                // The lambda captures this row's q, so each radio group writes only its own
                // answer.
                builder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => q.SelectedOption = value));
                builder.AddAttribute(26, "ChildContent", (RenderFragment)(radioBuilder =>
                {
                    // Yes reports "1" and No reports "0", the strings that are parsed into Isyes
                    // on save.
                    AddRadio(radioBuilder, 0, "1", Color.Success, "Yes");
                    AddRadio(radioBuilder, 1, "0", Color.Error, "No");
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // A nullable int keeps an untouched field empty instead of showing 0.
            builder.OpenComponent<MudNumericField<int?>>(27);
            builder.AddAttribute(28, "Label", "Mileage");
            builder.AddAttribute(29, "Class", "mt-3");
            builder.AddAttribute(30, "Variant", Variant.Outlined);
            builder.AddAttribute(31, "Lines", 1);
            builder.AddAttribute(32, "For", (Expression<Func<int?>>)(() => vehiclecheckform.mileage));
            builder.AddAttribute(33, "Value", vehiclecheckform.mileage);
            builder.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => vehiclecheckform.mileage = value));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(35);
            builder.AddAttribute(36, "Class", "mt-2");
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Fuel Level")));
            builder.CloseComponent();

            builder.OpenComponent<MudChipSet<object>>(38);
            builder.AddAttribute(39, "CheckMark", false);
            // SingleSelection stops the user from clearing a chosen fuel level. Validation still
            // catches the case where none was ever picked.
            builder.AddAttribute(40, "SelectionMode", SelectionMode.SingleSelection);
            builder.AddAttribute(41, "SelectedValue", vehiclecheckform.fuelSelected);
            // Stores the selected chip value. HandleValidationRequested treats null as no fuel
            // level chosen.
            builder.AddAttribute(42, "SelectedValueChanged", EventCallback.Factory.Create<object>(this, value => vehiclecheckform.fuelSelected = value));
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(chipBuilder =>
            {
                chipBuilder.OpenElement(0, "div");
                chipBuilder.AddAttribute(1, "style", "display:flex;justify-content:space-between");
                // Levels 0 to 4 show as Empty, 1/4, 1/2, 3/4 and Full and map to Fuel0..Fuel4 on
                // save. The two lowest levels use the warning colour.
                AddFuelChip(chipBuilder, 2, 0, Color.Warning, "width:70px", "Empty");
                AddFuelChip(chipBuilder, 3, 1, Color.Warning, "width:60px", "1/4");
                AddFuelChip(chipBuilder, 4, 2, Color.Success, "width:60px", "1/2");
                AddFuelChip(chipBuilder, 5, 3, Color.Success, "width:60px", "3/4");
                AddFuelChip(chipBuilder, 6, 4, Color.Success, "width:70px", "Full");
                chipBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(44);
            builder.AddAttribute(45, "Label", "Comments");
            builder.AddAttribute(46, "HelperText", "Anything that the office should know");
            builder.AddAttribute(47, "Class", "mt-3");
            builder.AddAttribute(48, "Variant", Variant.Outlined);
            builder.AddAttribute(49, "Lines", 2);
            builder.AddAttribute(50, "Immediate", true);
            builder.AddAttribute(51, "For", (Expression<Func<string>>)(() => vehiclecheckform.comments));
            builder.AddAttribute(52, "Value", vehiclecheckform.comments);
            builder.AddAttribute(53, "ValueChanged", EventCallback.Factory.Create<string>(this, value => vehiclecheckform.comments = value.ToUpper()));
            builder.CloseComponent();
        }

        /// <summary>
        /// The submit button triggers EditForm validation. While _processing is true it is disabled
        /// and shows a spinner with "Logging"; otherwise it reads "Log Vehicle Check".
        /// </summary>
        private void BuildActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "FullWidth", false);
            builder.AddAttribute(2, "Disabled", _processing);
            builder.AddAttribute(3, "Size", Size.Large);
            builder.AddAttribute(4, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(5, "Variant", Variant.Filled);
            builder.AddAttribute(6, "Color", Color.Success);
            builder.AddAttribute(7, "Class", "ml-auto");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                if (_processing)
                {
                    buttonBuilder.OpenComponent<MudProgressCircular>(0);
                    buttonBuilder.AddAttribute(1, "Class", "ms-n1");
                    buttonBuilder.AddAttribute(2, "Size", Size.Small);
                    buttonBuilder.AddAttribute(3, "Indeterminate", true);
                    buttonBuilder.CloseComponent();
                    buttonBuilder.OpenComponent<MudText>(4);
                    buttonBuilder.AddAttribute(5, "Class", "ms-2");
                    buttonBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Logging")));
                    buttonBuilder.CloseComponent();
                }
                else
                {
                    buttonBuilder.OpenComponent<MudText>(7);
                    buttonBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Log Vehicle Check")));
                    buttonBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each photo component is wrapped in its own region, so the fixed inner sequence numbers
        /// can repeat across the five calls. imgno is captured by both callbacks, so each component
        /// reports back under its own number.
        /// </summary>
        private void AddPhoto(RenderTreeBuilder builder, int sequence, string buttonText, int imgno)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<VehicleCheckPhoto>(0);
            builder.AddAttribute(1, "ButtonText", buttonText);
            builder.AddAttribute(2, "ImgURLChanged", EventCallback.Factory.Create<string>(this, args => ImgUrlChanged(imgno, args)));
            builder.AddAttribute(3, "BuffersChanged", EventCallback.Factory.Create<byte[]>(this, args => BuffersChanged(imgno, args)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The region lets the two radios share inner sequence numbers. option is the string the
        /// group reports when this radio is picked.
        /// </summary>
        private void AddRadio(RenderTreeBuilder builder, int sequence, string option, Color color, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudRadio<string>>(0);
            builder.AddAttribute(1, "Value", option);
            builder.AddAttribute(2, "Color", color);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// level is passed as an int Value and reaches fuelSelected boxed as object. A region keeps
        /// each chip's inner sequence numbers separate from the others.
        /// </summary>
        private void AddFuelChip(RenderTreeBuilder builder, int sequence, int level, Color color, string style, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudChip<object>>(0);
            builder.AddAttribute(1, "Variant", Variant.Text);
            builder.AddAttribute(2, "Value", level);
            builder.AddAttribute(3, "Color", color);
            builder.AddAttribute(4, "Style", style);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
