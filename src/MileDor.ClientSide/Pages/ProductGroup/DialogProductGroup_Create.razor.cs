/*
 * Builds, without Razor markup, a MudBlazor dialog that creates a product group, and sends the
 * result to a repository. OnInitialized seeds the shared model with ParentID, and BuildRenderTree
 * then nests EditForm, grid, card, fields and action buttons through the Build* methods and the
 * three Add* helpers. The two InputFile handlers turn a chosen file's content type into an
 * extension, read the file, and store the result both for the preview and in the model.
 * OnValidSubmitAsync runs only after data-annotation validation passes: it calls the repository,
 * shows a snackbar, and closes the dialog with the model on success.
 */
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.ProductGroup
{
    public class DialogProductGroup_Create : ComponentBase
    {
        /// <summary>
        /// Wrapper class for each field: full width at md, sm and xs, and half width at lg and
        /// above.
        /// </summary>
        private const string ColumnClass = "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ";

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IProductGroupRepository _IProductGroupRepository { get; set; }

        /// <summary>
        /// Set only while the create request is pending; it disables Save and swaps its label for a
        /// spinner.
        /// </summary>
        private bool _processing = false;

        /// <summary>
        /// Per-slot flags set by a handler's default branch and cleared on an accepted type; while
        /// true, the slot shows the error alert instead of the success alert.
        /// </summary>
        private bool ThisFileTypeDoesNotSupported_ImgIcon = false;
        private bool ThisFileTypeDoesNotSupported_ImgMain = false;

        /// <summary>
        /// Copied into the model once in OnInitialized; a null value passes through as a null
        /// ParentId.
        /// </summary>
        [Parameter]
        public Guid? ParentID { get; set; }

        /// <summary>
        /// The one object bound to the EditForm, sent to the repository, and returned in
        /// DialogResult.Ok.
        /// </summary>
        public ProductGroupViewModel_CreateAction model = new ProductGroupViewModel_CreateAction();

        /// <summary>
        /// Supplied by the MudBlazor dialog host; used to close or cancel the dialog.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }


        /// <summary>
        /// Read result for the icon file; it is used as the img src and copied to the model, and
        /// null hides the preview.
        /// </summary>
        public string profilePicDataUrl_ImgIcon { get; set; }
        /// <summary>
        /// Starts as null, so no success alert shows before the first accepted icon file.
        /// </summary>
        private string fileExtension_ImgIcon { get; set; } = null!;


        /// <summary>
        /// Same role as the icon preview, for the main image slot.
        /// </summary>
        public string profilePicDataUrl_ImgMain { get; set; }
        private string fileExtension_ImgMain { get; set; } = null!;

        /// <summary>
        /// Sequence numbers are literal per method because Blazor's diff matches frames by them
        /// across renders, so they must stay constant rather than computed. Here the page title
        /// comes first, then the dialog.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, Resource.Create);
                title.AddMarkupContent(3, " ");
                title.AddContent(4, Resource.ProductGroup);
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudBlazor.MudDialog>(5);
            builder.AddAttribute(6, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// The ChildContent lambda ignores its EditContext and yields BuildFormContent, and
        /// OnValidSubmit fires only when validation succeeds.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddComponentParameter(1, "Model", model);
            builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmitAsync));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// DataAnnotationsValidator sits inside the EditForm's content so it attaches to that
        /// form's EditContext; the grid then wraps one full-width card that holds the fields and
        /// the actions.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(1);
            builder.AddComponentParameter(2, "Justify", Justify.Center);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(4);
                grid.AddComponentParameter(5, "xl", 12);
                grid.AddComponentParameter(6, "xxl", 12);
                grid.AddComponentParameter(7, "lg", 12);
                grid.AddComponentParameter(8, "md", 12);
                grid.AddComponentParameter(9, "sm", 12);
                grid.AddComponentParameter(10, "xs", 12);
                grid.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCard>(12);
                    item.AddComponentParameter(13, "Elevation", 0);
                    item.AddAttribute(14, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(15);
                        card.AddAttribute(16, "ChildContent", (RenderFragment)BuildFieldsContent);
                        card.CloseComponent();

                        card.OpenComponent<MudCardContent>(17);
                        card.AddComponentParameter(18, "Class", "d-flex justify-center flex-grow-1 gap-4");
                        card.AddComponentParameter(19, "Elevation", "0");
                        card.AddAttribute(20, "ChildContent", (RenderFragment)BuildActionsContent);
                        card.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each control gets the model value read at render time plus a ValueChanged callback that
        /// writes back; the EventCallback then re-renders, so the new value flows back into the
        /// control.
        /// </summary>
        private void BuildFieldsContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row g-5");

            // The numbers passed to the helpers (2, 3, 4, 17–20) become region sequence numbers,
            // and each helper restarts at 0 inside its region without colliding with this method.
            AddCheckBox(builder, 2, Resource.SoftDelete, model.IsDelete, value => model.IsDelete = value);
            AddCheckBox(builder, 3, Resource.Disabled, model.IsDisabled, value => model.IsDisabled = value);
            AddTextField(builder, 4, Resource.Title, () => model.GroupTitle, model.GroupTitle, value => model.GroupTitle = value);

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", ColumnClass);
            // The price field is typed as double. Format N0 with the current culture shows group
            // separators and no decimals, so 1234567 appears as "1,234,567" under en-US. With
            // Immediate false, the value commits on change rather than on every keystroke.
            builder.OpenComponent<MudTextField<double>>(7);
            builder.AddComponentParameter(8, "Immediate", false);
            builder.AddComponentParameter(9, "Style", "direction:ltr;");
            builder.AddComponentParameter(10, "Label", Resource.ProductRequestServicePrice);
            builder.AddComponentParameter(11, "Format", "N0");
            builder.AddComponentParameter(12, "Culture", CultureInfo.CurrentCulture);
            builder.AddComponentParameter(13, "Variant", Variant.Outlined);
            builder.AddComponentParameter(14, "For", (Expression<Func<double>>)(() => model.ProductRequestServicePrice));
            builder.AddComponentParameter(15, "Value", model.ProductRequestServicePrice);
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<double>(this, value => model.ProductRequestServicePrice = value));
            builder.CloseComponent();
            builder.CloseElement();

            AddTextField(builder, 17, Resource.ImageAlt, () => model.ImageAlt, model.ImageAlt, value => model.ImageAlt = value);
            AddTextField(builder, 18, Resource.AltImgIcon, () => model.ImageAltIcon, model.ImageAltIcon, value => model.ImageAltIcon = value);

            // Flags, preview and extension are passed by value at render time, so the upload slot
            // reflects them only after the handler finishes and the component re-renders.
            AddImageUpload(builder, 19, Resource.Image, OnInputFileChanged_ImgMain, ThisFileTypeDoesNotSupported_ImgMain,
                profilePicDataUrl_ImgMain, fileExtension_ImgMain, model.ImageName_Base64, value => model.ImageName_Base64 = value);

            AddImageUpload(builder, 20, Resource.IconImage, OnInputFileChanged_ImgIcon, ThisFileTypeDoesNotSupported_ImgIcon,
                profilePicDataUrl_ImgIcon, fileExtension_ImgIcon, model.ImageNameIcon_Base64, value => model.ImageNameIcon_Base64 = value);

            builder.CloseElement();
        }

        /// <summary>
        /// The Save button has type Submit, so a click goes through the EditForm and its validation
        /// instead of a click handler.
        /// </summary>
        private void BuildActionsContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ValidationSummary>(0);
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(1);
            builder.AddComponentParameter(2, "Disabled", _processing);
            builder.AddComponentParameter(3, "ButtonType", ButtonType.Submit);
            builder.AddComponentParameter(4, "Width", "64px");
            builder.AddComponentParameter(5, "Height", "64px");
            builder.AddComponentParameter(6, "Variant", Variant.Filled);
            builder.AddComponentParameter(7, "Color", Color.Primary);
            builder.AddComponentParameter(8, "Class", "ml-auto");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(button =>
            {
                // The early return makes the button show either the spinner with the Processing
                // text or the Save text, never both.
                if (_processing)
                {
                    button.OpenComponent<MudProgressCircular>(10);
                    button.AddComponentParameter(11, "Class", "ms-n1");
                    button.AddComponentParameter(12, "Size", Size.Small);
                    button.AddComponentParameter(13, "Indeterminate", true);
                    button.CloseComponent();

                    button.OpenComponent<MudText>(14);
                    button.AddComponentParameter(15, "Class", "ms-2");
                    button.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, Resource.Processing)));
                    button.CloseComponent();
                    return;
                }

                button.OpenComponent<MudText>(18);
                button.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddContent(20, Resource.Save)));
                button.CloseComponent();
            }));
            builder.CloseComponent();

            // Cancel is a plain click handler outside submission, so it works even when the form
            // is invalid.
            builder.OpenComponent<MudButton>(21);
            builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, Resource.Cancell)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The region scopes the inner sequence numbers, so this helper can be called many times in
        /// one parent without clashes.
        /// </summary>
        private void AddCheckBox(RenderTreeBuilder builder, int sequence, string label, bool value, Action<bool> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", ColumnClass);
            builder.OpenComponent<MudCheckBox<bool>>(2);
            builder.AddComponentParameter(3, "Label", label);
            builder.AddComponentParameter(4, "Value", value);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The For expression lets MudTextField find the model property in the EditContext and show
        /// its validation messages.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> field, string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", ColumnClass);
            builder.OpenComponent<MudTextField<string>>(2);
            builder.AddComponentParameter(3, "Label", label);
            builder.AddComponentParameter(4, "Immediate", false);
            builder.AddComponentParameter(5, "Variant", Variant.Outlined);
            builder.AddComponentParameter(6, "For", field);
            builder.AddComponentParameter(7, "InputType", InputType.Text);
            builder.AddComponentParameter(8, "Value", value);
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Left column: title, file picker and a status alert. Right column: a hidden input
        /// carrying the stored value and the preview image. The error alert wins over the success
        /// alert, which needs both a preview and an extension.
        /// </summary>
        private void AddImageUpload(RenderTreeBuilder builder, int sequence, string title,
            Func<InputFileChangeEventArgs, Task> onFileChanged, bool fileTypeNotSupported,
            string previewDataUrl, string fileExtension, string hiddenValue, Action<string> setHiddenValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row my-4 d-flex justify-content-center align-content-center align-items-center");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-6 my-4");

            builder.OpenComponent<MudText>(4);
            builder.AddComponentParameter(5, "Align", Align.Right);
            builder.AddComponentParameter(6, "Color", Color.Dark);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, title)));
            builder.CloseComponent();

            builder.OpenComponent<InputFile>(9);
            builder.AddComponentParameter(10, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, onFileChanged));
            builder.AddComponentParameter(11, "class", "form-control");
            builder.CloseComponent();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "my-3");
            // For example, after a rejected file the flag is true, so the error alert shows even
            // if an older extension is still set.
            if (fileTypeNotSupported)
            {
                builder.OpenComponent<MudAlert>(14);
                builder.AddComponentParameter(15, "Severity", Severity.Error);
                builder.AddAttribute(16, "ChildContent", (RenderFragment)(alert => alert.AddContent(17, Resource.FileFormatIsNotCorrect)));
                builder.CloseComponent();
            }
            else if (previewDataUrl != null && fileExtension != null)
            {
                builder.OpenComponent<MudAlert>(18);
                builder.AddComponentParameter(19, "Severity", Severity.Success);
                builder.AddAttribute(20, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.AddContent(21, Resource.YourFileFormat);
                    alert.AddMarkupContent(22, " ");
                    alert.OpenElement(23, "b");
                    alert.AddContent(24, fileExtension);
                    alert.CloseElement();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", ColumnClass);
            builder.OpenElement(27, "input");
            builder.AddAttribute(28, "type", "hidden");
            // Bind-style two-way binding: the value is formatted into the input, and a change
            // event writes back through setHiddenValue.
            builder.AddAttribute(29, "value", BindConverter.FormatValue(hiddenValue, (CultureInfo)null));
            builder.AddAttribute(30, "onchange", EventCallback.Factory.CreateBinder(this, setHiddenValue, hiddenValue, (CultureInfo)null));
            // Marks "value" as the attribute the onchange event updates, so the renderer keeps the
            // DOM value and its own state in step.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            // Shown only while a preview exists; a rejected file sets it back to null.
            if (previewDataUrl != null)
            {
                builder.OpenElement(31, "img");
                builder.AddAttribute(32, "src", previewDataUrl);
                builder.AddAttribute(33, "class", "img-thumbnail ");
                builder.AddAttribute(34, "style", "max-width:350px;max-height:350px");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Only JPEG, PNG, SVG and WebP content types, as reported for the browser file, map to an
        /// extension. Any other type, for example image/gif, takes the default branch: it sets the
        /// error flag, clears the model value and the preview, and returns without reading the
        /// file.
        /// </summary>
        public async Task OnInputFileChanged_ImgMain(InputFileChangeEventArgs e)
        {
            var filedata = e.File;

            switch (filedata.ContentType)
            {
                case "image/jpeg":
                    fileExtension_ImgMain = ".jpg";
                    break;

                case "image/png":
                    fileExtension_ImgMain = ".png";
                    break;

                case "image/svg+xml":
                    fileExtension_ImgMain = ".svg";
                    break;

                case "image/webp":
                    fileExtension_ImgMain = ".webp";
                    break;

                default:
                    ThisFileTypeDoesNotSupported_ImgMain = true;
                    model.ImageName_Base64 = null;
                    profilePicDataUrl_ImgMain = null;
                    return;
            }
            // The flag is cleared before reading, so an earlier rejection's error goes away once
            // an accepted type is picked.
            ThisFileTypeDoesNotSupported_ImgMain = false;
            profilePicDataUrl_ImgMain = await filedata.ReadFileAsBase64ToPreview();

            // The model holds the same string the preview uses as its img src.
            model.ImageName_Base64 = profilePicDataUrl_ImgMain;
        }

        /// <summary>
        /// Same logic as the main-image handler, but on the icon slot's own flag, preview,
        /// extension and model field.
        /// </summary>
        public async Task OnInputFileChanged_ImgIcon(InputFileChangeEventArgs e)
        {
            var filedata = e.File;

            switch (filedata.ContentType)
            {
                case "image/jpeg":
                    fileExtension_ImgIcon = ".jpg";
                    break;

                case "image/png":
                    fileExtension_ImgIcon = ".png";
                    break;

                case "image/svg+xml":
                    fileExtension_ImgIcon = ".svg";
                    break;

                case "image/webp":
                    fileExtension_ImgIcon = ".webp";
                    break;

                default:
                    ThisFileTypeDoesNotSupported_ImgIcon = true;
                    model.ImageNameIcon_Base64 = null;
                    profilePicDataUrl_ImgIcon = null;
                    return;
            }
            ThisFileTypeDoesNotSupported_ImgIcon = false;
            profilePicDataUrl_ImgIcon = await filedata.ReadFileAsBase64ToPreview();

            model.ImageNameIcon_Base64 = profilePicDataUrl_ImgIcon;
        }

        /// <summary>
        /// Runs once, after the parameters are set and before the first render, so ParentID is
        /// already available. ImageAlt starts as an empty string rather than null.
        /// </summary>
        protected override void OnInitialized()
        {
            model.ParentId = ParentID;
            model.ImageAlt = string.Empty;
        }

        private async Task OnValidSubmitAsync()
        {
            // The EventCallback re-renders when the handler first yields at the await below, so
            // the disabled button and spinner show while the request runs.
            _processing = true;
            ApiResponse<ProductGroupViewModel> response = await _IProductGroupRepository.CreateProductGroupAsync(model);

            // Reset before either branch, so Save is enabled again when the request fails and the
            // user can resubmit the same model.
            _processing = false;
            if (response.Success)
            {
                // Existing snackbars are cleared and the position is set before each message, so
                // only this result is shown, at bottom-start.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Success);
                // Ok(model) returns the submitted model to whoever opened the dialog; on failure
                // the dialog stays open with all entered values kept.
                MudDialog.Close(DialogResult.Ok(model));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Error);
            }
        }

        /// <summary>
        /// Closes the dialog with a cancelled result, and the model is not sent.
        /// </summary>
        private void Cancel() => MudDialog!.Cancel();
    }
}
