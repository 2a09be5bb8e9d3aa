/*
 * Shows a dialog form for creating a user and sends it to the user repository. The roles list
 * loads once in OnInitializedAsync. The hand-built render tree then binds each input to the shared
 * model, except the role picks, which stay in selectedRoles until submit. Picking a picture runs
 * OnInputFileChanged, which sets the preview, extension and error flags that the next render reads
 * to choose its alert and thumbnail. A valid submit copies the roles into the model, calls
 * CreateUserAsync and shows the result in a snackbar. Success closes the dialog with the model as
 * its result. Failure leaves the dialog open for correction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.Users.Repository.DTOs;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;

namespace MileDor.ClientSide.Pages.Users.ActivatedUsers
{
    /// <summary>
    /// Access is gated by the custom attribute with the active-users list permission. The form
    /// itself performs no permission checks of its own.
    /// </summary>
    [CustomAuthorize(PermissionEnum.ListUsersActive)]
    public class Create_ActivatedUsers : ComponentBase
    {
        /// <summary>
        /// Supplied by MudBlazor when the component is opened as a dialog content. OnValidSubmit
        /// and Cancel call Close and Cancel on it without a null check, so the component has to be
        /// shown through the dialog service.
        /// </summary>
        [CascadingParameter] MudDialogInstance MudDialog { get; set; }


        [Inject] private ISnackbar Snackbar { get; set; }

        [Inject] private IRoleRepository IRoleRepository { get; set; }

        [Inject] private IUsersRepository IUserRepository { get; set; }

        /// <summary>
        /// The EditForm model. Each input's ValueChanged callback writes straight back into one of
        /// its properties, and CreateUserAsync sends the whole object, which also becomes the
        /// dialog result on success.
        /// </summary>
        public CreateUserViewModel model = new CreateUserViewModel();

        /// <summary>
        /// Tracked outside the model because MudSelect reports its picks as an enumerable.
        /// SelectedValuesChanged replaces this reference, and OnValidSubmit snapshots it into the
        /// model only at submit time.
        /// </summary>
        private IEnumerable<string> selectedRoles { get; set; } = new HashSet<string>();

        /// <summary>
        /// Stays empty unless the role request in OnInitializedAsync succeeds. In that case the
        /// select renders no options and the user can submit with no roles.
        /// </summary>
        private IEnumerable<RoleViewModel> AllRoles = new HashSet<RoleViewModel>();


        #region file uploader

        private bool FileIsReadyToUpload { get; set; }
        /// <summary>
        /// Holds the string returned by ReadFileAsBase64ToPreview for a supported file, or null. It
        /// serves both as the img src of the preview and as the value copied into the model. Null
        /// hides the preview.
        /// </summary>
        public string profilePicDataUrl { get; set; }
        private bool SizeIsMoreThan10M;
        /// <summary>
        /// Set true by OnInputFileChanged for any content type other than the four accepted ones,
        /// and back to false for an accepted one. While true, the error alert is rendered in place
        /// of the success alert.
        /// </summary>
        private bool ThisFileTypeDoesNotSupported;
        /// <summary>
        /// Extension text for the last accepted file, shown in bold in the success alert. It is not
        /// cleared when an unsupported file follows, but the error flag is checked first, so the
        /// stale value is then not displayed.
        /// </summary>
        private string fileExtension { get; set; } = null;

        #endregion


        /// <summary>
        /// True while the create request is pending. The submit button reads it to disable itself
        /// and show a spinner. Because the handler awaits after setting it, Blazor re-renders at
        /// that first await, so the spinner is visible during the request.
        /// </summary>
        public bool _processing { get; set; } = false;

        /// <summary>
        /// Builds the markup by hand instead of from Razor markup. Each sequence number is a fixed
        /// literal tied to its position, so the diffing algorithm can match frames between renders.
        /// Any element added later needs its own fresh number rather than a computed one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sets the browser document title to the localized create text while the dialog is
            // shown.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, Resource.Create)));
            builder.CloseComponent();

            // Everything visible is placed in MudDialog's DialogContent slot. There is no separate
            // actions slot, so the buttons live inside the card.
            builder.OpenComponent<MudDialog>(3);
            builder.AddAttribute(4, "DialogContent", (RenderFragment)(dialogBuilder =>
            {
                // Bound to model with OnValidSubmit only. The handler runs only after the
                // EditContext reports no validation messages for a submit.
                dialogBuilder.OpenComponent<EditForm>(5);
                dialogBuilder.AddComponentParameter(6, "class", "");
                dialogBuilder.AddComponentParameter(7, "Model", model);
                dialogBuilder.AddComponentParameter(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                dialogBuilder.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(editContext => formBuilder =>
                {
                    // Without this validator the model's data-annotation attributes would not be
                    // checked, and OnValidSubmit would fire for any input.
                    formBuilder.OpenComponent<DataAnnotationsValidator>(10);
                    formBuilder.CloseComponent();

                    formBuilder.OpenComponent<MudGrid>(11);
                    formBuilder.AddComponentParameter(12, "Justify", Justify.Center);
                    formBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(gridBuilder =>
                    {
                        // Every breakpoint is set to 12, so the single item spans the full grid
                        // width at all screen sizes.
                        gridBuilder.OpenComponent<MudItem>(14);
                        gridBuilder.AddComponentParameter(15, "xl", 12);
                        gridBuilder.AddComponentParameter(16, "xxl", 12);
                        gridBuilder.AddComponentParameter(17, "lg", 12);
                        gridBuilder.AddComponentParameter(18, "md", 12);
                        gridBuilder.AddComponentParameter(19, "sm", 12);
                        gridBuilder.AddComponentParameter(20, "xs", 12);
                        gridBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.OpenComponent<MudCard>(22);
                            itemBuilder.AddComponentParameter(23, "Elevation", 0);
                            itemBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(cardBuilder =>
                            {
                                cardBuilder.OpenComponent<MudCardContent>(25);
                                cardBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(contentBuilder =>
                                {
                                    // Bootstrap row. Each field below uses col-6 from lg up and
                                    // col-12 below, so fields sit two per line on wide screens and
                                    // one per line on narrow ones.
                                    contentBuilder.OpenElement(27, "div");
                                    contentBuilder.AddAttribute(28, "class", "row");

                                    // roles
                                    contentBuilder.OpenElement(29, "div");
                                    contentBuilder.AddAttribute(30, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Multi-select for role names. SelectAll adds a toggle for
                                    // every option, and the closed control shows the text from
                                    // GetMultiSelectionText instead of the joined values.
                                    contentBuilder.OpenComponent<MudSelect<string>>(31);
                                    contentBuilder.AddComponentParameter(32, "Label", Resource.SetRole);
                                    contentBuilder.AddComponentParameter(33, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(34, "SelectAll", true);
                                    contentBuilder.AddComponentParameter(35, "SelectAllText", Resource.SelectAll);
                                    contentBuilder.AddComponentParameter(36, "MultiSelectionTextFunc", new Func<List<string>, string>(GetMultiSelectionText));
                                    contentBuilder.AddComponentParameter(37, "MultiSelection", true);
                                    // Manual two-way binding. The current set is passed in, and
                                    // the callback stores whatever enumerable the select reports.
                                    // Because the callback is created with this component as
                                    // receiver, the component re-renders afterwards.
                                    contentBuilder.AddComponentParameter(38, "SelectedValues", selectedRoles);
                                    contentBuilder.AddComponentParameter(39, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, values => { selectedRoles = values; }));
                                    contentBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(selectBuilder =>
                                    {
                                        // One option per loaded role, with role.Name as both value
                                        // and label. The roles sent to the server are therefore
                                        // names, not other role fields.
                                        foreach (var role in AllRoles)
                                        {
                                            selectBuilder.OpenComponent<MudSelectItem<string>>(41);
                                            selectBuilder.AddComponentParameter(42, "Value", role.Name);
                                            // The lambda captures the foreach variable, which C#
                                            // creates fresh on each iteration, so every option
                                            // shows its own role's name.
                                            selectBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(optionBuilder => optionBuilder.AddContent(44, role.Name)));
                                            selectBuilder.CloseComponent();
                                        }
                                    }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // user name
                                    contentBuilder.OpenElement(45, "div");
                                    contentBuilder.AddAttribute(46, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Each text field follows the same pattern. For points at the
                                    // model property so EditForm validation messages appear under
                                    // it, while Value and ValueChanged keep the field and the
                                    // model in sync.
                                    contentBuilder.OpenComponent<MudTextField<string>>(47);
                                    contentBuilder.AddComponentParameter(48, "Label", Resource.UserName);
                                    contentBuilder.AddComponentParameter(49, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(50, "For", (Expression<Func<string>>)(() => model.UserName));
                                    contentBuilder.AddComponentParameter(51, "InputType", InputType.Text);
                                    contentBuilder.AddComponentParameter(52, "Value", model.UserName);
                                    contentBuilder.AddComponentParameter(53, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.UserName = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // email
                                    contentBuilder.OpenElement(54, "div");
                                    contentBuilder.AddAttribute(55, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenComponent<MudTextField<string>>(56);
                                    contentBuilder.AddComponentParameter(57, "Label", Resource.Email);
                                    contentBuilder.AddComponentParameter(58, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(59, "For", (Expression<Func<string>>)(() => model.Email));
                                    contentBuilder.AddComponentParameter(60, "InputType", InputType.Text);
                                    contentBuilder.AddComponentParameter(61, "Value", model.Email);
                                    contentBuilder.AddComponentParameter(62, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.Email = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // full name
                                    contentBuilder.OpenElement(63, "div");
                                    contentBuilder.AddAttribute(64, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenComponent<MudTextField<string>>(65);
                                    contentBuilder.AddComponentParameter(66, "Label", Resource.FirstNameAndLastName);
                                    contentBuilder.AddComponentParameter(67, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(68, "For", (Expression<Func<string>>)(() => model.FirstNameAndLastName));
                                    contentBuilder.AddComponentParameter(69, "InputType", InputType.Text);
                                    contentBuilder.AddComponentParameter(70, "Value", model.FirstNameAndLastName);
                                    contentBuilder.AddComponentParameter(71, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.FirstNameAndLastName = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // national code
                                    contentBuilder.OpenElement(72, "div");
                                    contentBuilder.AddAttribute(73, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenComponent<MudTextField<string>>(74);
                                    contentBuilder.AddComponentParameter(75, "Label", Resource.NatinalCode);
                                    contentBuilder.AddComponentParameter(76, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(77, "For", (Expression<Func<string>>)(() => model.NationalCode));
                                    contentBuilder.AddComponentParameter(78, "InputType", InputType.Text);
                                    contentBuilder.AddComponentParameter(79, "Value", model.NationalCode);
                                    contentBuilder.AddComponentParameter(80, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.NationalCode = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // phone number
                                    contentBuilder.OpenElement(81, "div");
                                    contentBuilder.AddAttribute(82, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenComponent<MudTextField<string>>(83);
                                    contentBuilder.AddComponentParameter(84, "Label", Resource.PhoneNumber);
                                    contentBuilder.AddComponentParameter(85, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(86, "For", (Expression<Func<string>>)(() => model.PhoneNumber));
                                    contentBuilder.AddComponentParameter(87, "InputType", InputType.Text);
                                    contentBuilder.AddComponentParameter(88, "Value", model.PhoneNumber);
                                    contentBuilder.AddComponentParameter(89, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.PhoneNumber = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // telephone number
                                    contentBuilder.OpenElement(90, "div");
                                    contentBuilder.AddAttribute(91, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenComponent<MudTextField<string>>(92);
                                    contentBuilder.AddComponentParameter(93, "Label", Resource.UserTellNumber);
                                    contentBuilder.AddComponentParameter(94, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(95, "For", (Expression<Func<string>>)(() => model.UserTellNumber));
                                    contentBuilder.AddComponentParameter(96, "InputType", InputType.Text);
                                    contentBuilder.AddComponentParameter(97, "Value", model.UserTellNumber);
                                    contentBuilder.AddComponentParameter(98, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.UserTellNumber = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // commission percent
                                    contentBuilder.OpenElement(99, "div");
                                    contentBuilder.AddAttribute(100, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Nullable numeric input, so clearing the field stores null in
                                    // CommissionPercent rather than zero. Spin buttons are hidden,
                                    // so values are typed only.
                                    contentBuilder.OpenComponent<MudNumericField<double?>>(101);
                                    contentBuilder.AddComponentParameter(102, "Label", Resource.CommissionPercent);
                                    contentBuilder.AddComponentParameter(103, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(104, "HideSpinButtons", true);
                                    contentBuilder.AddComponentParameter(105, "For", (Expression<Func<double?>>)(() => model.CommissionPercent));
                                    contentBuilder.AddComponentParameter(106, "Value", model.CommissionPercent);
                                    contentBuilder.AddComponentParameter(107, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => { model.CommissionPercent = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // password
                                    contentBuilder.OpenElement(108, "div");
                                    contentBuilder.AddAttribute(109, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenComponent<MudTextField<string>>(110);
                                    contentBuilder.AddComponentParameter(111, "Label", Resource.Password);
                                    contentBuilder.AddComponentParameter(112, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(113, "For", (Expression<Func<string>>)(() => model.Password));
                                    // The password input type makes the browser mask the typed
                                    // characters. The value is still stored in plain text on the
                                    // model.
                                    contentBuilder.AddComponentParameter(114, "InputType", InputType.Password);
                                    contentBuilder.AddComponentParameter(115, "Value", model.Password);
                                    contentBuilder.AddComponentParameter(116, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.Password = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // repeated password
                                    contentBuilder.OpenElement(117, "div");
                                    contentBuilder.AddAttribute(118, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenComponent<MudTextField<string>>(119);
                                    contentBuilder.AddComponentParameter(120, "Label", Resource.RePassword);
                                    contentBuilder.AddComponentParameter(121, "Variant", Variant.Outlined);
                                    contentBuilder.AddComponentParameter(122, "For", (Expression<Func<string>>)(() => model.RePassword));
                                    contentBuilder.AddComponentParameter(123, "InputType", InputType.Password);
                                    contentBuilder.AddComponentParameter(124, "Value", model.RePassword);
                                    contentBuilder.AddComponentParameter(125, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.RePassword = value; }));
                                    contentBuilder.CloseComponent();
                                    contentBuilder.CloseElement();

                                    // profile picture
                                    contentBuilder.OpenElement(126, "div");
                                    contentBuilder.AddAttribute(127, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    contentBuilder.OpenElement(128, "div");
                                    contentBuilder.AddAttribute(129, "class", "row my-4 d-flex justify-content-center align-content-center align-items-center");

                                    contentBuilder.OpenElement(130, "div");
                                    contentBuilder.AddAttribute(131, "class", "col-12 my-4");
                                    // Only OnChange is wired and no multiple attribute is set, so
                                    // the handler works with the single file in e.File.
                                    contentBuilder.OpenComponent<InputFile>(132);
                                    contentBuilder.AddComponentParameter(133, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnInputFileChanged));
                                    contentBuilder.AddComponentParameter(134, "class", "form-control");
                                    contentBuilder.CloseComponent();

                                    contentBuilder.OpenElement(135, "div");
                                    contentBuilder.AddAttribute(136, "class", "my-3");
                                    // Alert choice: an unsupported type gives the error alert. An
                                    // accepted file with both preview and extension set gives the
                                    // success alert. Before any file is picked, neither alert
                                    // renders.
                                    if (ThisFileTypeDoesNotSupported)
                                    {
                                        contentBuilder.OpenComponent<MudAlert>(137);
                                        contentBuilder.AddComponentParameter(138, "Severity", Severity.Error);
                                        contentBuilder.AddAttribute(139, "ChildContent", (RenderFragment)(alertBuilder => alertBuilder.AddContent(140, Resource.Alert_FileFormatIsNotCorrect)));
                                        contentBuilder.CloseComponent();
                                    }
                                    else if (profilePicDataUrl != null && fileExtension != null)
                                    {
                                        contentBuilder.OpenComponent<MudAlert>(141);
                                        contentBuilder.AddComponentParameter(142, "Severity", Severity.Success);
                                        contentBuilder.AddAttribute(143, "ChildContent", (RenderFragment)(alertBuilder =>
                                        {
                                            // The success text is the localized prefix, a space,
                                            // then the extension in bold. For a PNG it reads the
                                            // prefix followed by .png.
                                            alertBuilder.AddContent(144, Resource.Alert_YourFileFormat);
                                            alertBuilder.AddMarkupContent(145, " ");
                                            alertBuilder.OpenElement(146, "b");
                                            alertBuilder.AddContent(147, fileExtension);
                                            alertBuilder.CloseElement();
                                        }));
                                        contentBuilder.CloseComponent();
                                    }
                                    contentBuilder.CloseElement();
                                    contentBuilder.CloseElement();

                                    contentBuilder.OpenElement(148, "div");
                                    contentBuilder.AddAttribute(149, "class", "col-12");
                                    // Expanded equivalent of binding a hidden input to
                                    // UserProfielImageBase64. The value is formatted in, the
                                    // onchange binder writes any change back, and
                                    // SetUpdatesAttributeName tells the renderer that this event
                                    // updates the value attribute. The user cannot edit a hidden
                                    // input, so in practice the model value is set only by code.
                                    contentBuilder.OpenElement(150, "input");
                                    contentBuilder.AddAttribute(151, "type", "hidden");
                                    contentBuilder.AddAttribute(152, "value", BindConverter.FormatValue(model.UserProfielImageBase64));
                                    contentBuilder.AddAttribute<ChangeEventArgs>(153, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => model.UserProfielImageBase64 = value), model.UserProfielImageBase64));
                                    contentBuilder.SetUpdatesAttributeName("value");
                                    contentBuilder.CloseElement();
                                    // The thumbnail appears only while profilePicDataUrl is
                                    // non-null, so picking an unsupported file removes an earlier
                                    // preview.
                                    if (profilePicDataUrl != null)
                                    {
                                        contentBuilder.OpenElement(154, "img");
                                        contentBuilder.AddAttribute(155, "src", profilePicDataUrl);
                                        contentBuilder.AddAttribute(156, "class", "img-thumbnail w-50");
                                        contentBuilder.AddAttribute(157, "style", "max-width:350px;max-height:350px");
                                        contentBuilder.CloseElement();
                                    }
                                    contentBuilder.CloseElement();

                                    contentBuilder.CloseElement();
                                    contentBuilder.CloseElement();

                                    contentBuilder.CloseElement();
                                }));
                                cardBuilder.CloseComponent();

                                cardBuilder.OpenComponent<MudCardActions>(158);
                                cardBuilder.AddComponentParameter(159, "Class", "d-flex justify-center flex-grow-1 gap-4");
                                cardBuilder.AddComponentParameter(160, "Elevation", "0");
                                cardBuilder.AddAttribute(161, "ChildContent", (RenderFragment)(actionsBuilder =>
                                {
                                    actionsBuilder.OpenComponent<MudButton>(162);
                                    // Disabled while a request is pending, which blocks a second
                                    // submit of the same form before the first answer arrives.
                                    actionsBuilder.AddComponentParameter(163, "Disabled", _processing);
                                    // A submit-type button inside the EditForm, so clicking it
                                    // triggers validation and then OnValidSubmit. There is no
                                    // OnClick handler of its own.
                                    actionsBuilder.AddComponentParameter(164, "ButtonType", ButtonType.Submit);
                                    actionsBuilder.AddComponentParameter(165, "Width", "64px");
                                    actionsBuilder.AddComponentParameter(166, "Height", "64px");
                                    actionsBuilder.AddComponentParameter(167, "Variant", Variant.Filled);
                                    actionsBuilder.AddComponentParameter(168, "Color", Color.Primary);
                                    actionsBuilder.AddComponentParameter(169, "Class", "ml-auto");
                                    actionsBuilder.AddAttribute(170, "ChildContent", (RenderFragment)(buttonBuilder =>
                                    {
                                        // Chooses the button content from _processing: a small
                                        // indeterminate spinner with the processing text while
                                        // pending, otherwise the save text.
                                        if (_processing)
                                        {
                                            buttonBuilder.OpenComponent<MudProgressCircular>(171);
                                            buttonBuilder.AddComponentParameter(172, "Class", "ms-n1");
                                            buttonBuilder.AddComponentParameter(173, "Size", Size.Small);
                                            buttonBuilder.AddComponentParameter(174, "Indeterminate", true);
                                            buttonBuilder.CloseComponent();
                                            buttonBuilder.OpenComponent<MudText>(175);
                                            buttonBuilder.AddComponentParameter(176, "Class", "ms-2");
                                            buttonBuilder.AddAttribute(177, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(178, Resource.Processing)));
                                            buttonBuilder.CloseComponent();
                                        }
                                        else
                                        {
                                            buttonBuilder.OpenComponent<MudText>(179);
                                            buttonBuilder.AddAttribute(180, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(181, Resource.Save)));
                                            buttonBuilder.CloseComponent();
                                        }
                                    }));
                                    actionsBuilder.CloseComponent();

                                    actionsBuilder.OpenComponent<MudButton>(182);
                                    // Cancel closes the dialog as cancelled without saving. Any
                                    // entered data and any chosen picture are discarded with the
                                    // component.
                                    actionsBuilder.AddComponentParameter(183, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                                    actionsBuilder.AddAttribute(184, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(185, Resource.Cancell)));
                                    actionsBuilder.CloseComponent();
                                }));
                                cardBuilder.CloseComponent();
                            }));
                            itemBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();
                    }));
                    formBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Loads the role options before the form is first usable. On a failed result, AllRoles
        /// keeps its empty set and no message is shown.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            var allRoles = await IRoleRepository.GetListRoleAsync();
            if (allRoles.Success)
            {
                // Copies the returned roles into a HashSet, which drops entries that compare equal
                // under RoleViewModel's equality before they become select options.
                AllRoles = allRoles.Data.ToHashSet().AsEnumerable();
            }

            // Default image value for users created without a picture. Choosing an unsupported
            // file afterwards sets this property to null, and it is not restored to the default.
            model.UserProfielImageBase64 = "no-photo.jpg";
        }

        /// <summary>
        /// Submit flow: mark as processing, copy the chosen roles into the model, send the model,
        /// report the result in a snackbar, and close the dialog only on success. Each call sends
        /// the current model as a fresh create request.
        /// </summary>
        public async Task OnValidSubmit()
        {
            _processing = true;

            // The role picks are kept outside the model, so this snapshot has to happen before the
            // call. If no roles are picked, an empty list is sent.
            model.selectedRoles = selectedRoles.ToList();

            var result = await IUserRepository.CreateUserAsync(model);
            // Only a Success of true counts as created. Any other value takes the error branch.
            if (result.Success == true)
            {
                // Clearing first leaves only this result on screen. The position is set on the
                // injected service's shared Configuration, so later snackbars from the same
                // instance also appear bottom-start.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Success);
                // Returns the submitted model as the dialog's OK result. The statements after the
                // if/else still run once Close returns.
                MudDialog.Close(DialogResult.Ok(model));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                // The dialog stays open with every entered value kept, and the server's message is
                // shown as an error, so the user can correct the form and submit again.
                Snackbar.Add(result.Message, Severity.Error);
            }

            // Re-enables the submit button and restores the save text after either outcome.
            _processing = false;
        }

        /// <summary>
        /// Ends the dialog as cancelled through the cascading instance. The caller can tell this
        /// apart from the OK result sent by OnValidSubmit.
        /// </summary>
        void Cancel() => MudDialog.Cancel();


        /// <summary>
        /// Accepts a file only by its browser-reported MIME type, mapping it to an extension:
        /// image/jpeg to .jpg, png to .png, svg+xml to .svg, webp to .webp. For example, a PNG sets
        /// the extension to .png, clears the error flag, reads the preview string and puts it into
        /// the model, so the next render shows the success alert and the thumbnail.
        /// </summary>
        public async Task OnInputFileChanged(InputFileChangeEventArgs e)
        {
            var file = e.File;

            if (file.ContentType == "image/jpeg")
            {
                fileExtension = ".jpg";
            }
            else if (file.ContentType == "image/png")
            {
                fileExtension = ".png";
            }
            else if (file.ContentType == "image/svg+xml")
            {
                fileExtension = ".svg";
            }
            else if (file.ContentType == "image/webp")
            {
                fileExtension = ".webp";
            }
            else
            {
                // Unsupported type: raise the error flag and clear both the preview and the model
                // image before returning. The file is never read, and the model no longer carries
                // the default image value.
                ThisFileTypeDoesNotSupported = true;
                model.UserProfielImageBase64 = null;
                profilePicDataUrl = null;
                return;
            }

            // Reset before reading, so a valid file picked after a rejected one replaces the error
            // alert.
            ThisFileTypeDoesNotSupported = false;

            // The returned string is used directly as an img src and as the model's image value.
            // The same text is therefore both shown in the dialog and sent to the server.
            profilePicDataUrl = await file.ReadFileAsBase64ToPreview();

            model.UserProfielImageBase64 = profilePicDataUrl;
        }


        /// <summary>
        /// Text for the closed multi-select: the count, then one of two literal words chosen by
        /// whether the count exceeds one, then a fixed suffix. With three roles picked, the count
        /// part is "3" followed by the plural-branch word. With one role, the other literal is
        /// used. The value is computed from the list the select passes on each render.
        /// </summary>
        private string GetMultiSelectionText(List<string> selectedValues)
        {
            return $"{selectedValues.Count} {(selectedValues.Count > 1 ? "تا" : " عدد")} انتخاب شدند";
        }
    }
}
