/*
 * Blazor dialog code-behind that loads one product group by GroupID, lets the user swap its main
 * and icon images, and saves the edited model. On initialization the repository result replaces
 * model and seeds both previews from the stored base64 strings. If loading fails, an error
 * snackbar is shown and model stays empty. Each file handler accepts four image content types and
 * puts the string from ReadFileAsBase64ToPreview into both its preview and the model. Submit sends
 * the current model and, on success, closes the dialog with it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.ProductGroup
{
    public partial class DialogProductGroup_Edit
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IProductGroupRepository _IProductGroupRepository { get; set; }
        /// <summary>
        /// Set true only while EditProductGroupAsync is awaited and reset before the result is
        /// checked, whether the edit succeeded or not.
        /// </summary>
        private bool _processing = false;
        [Parameter]
        public Guid GroupID { get; set; }

        /// <summary>
        /// //// *** Modal ***
        /// </summary>
        [CascadingParameter] MudDialogInstance MudDialog { get; set; }

        public string? profilePicDataUrl_ImgIcon { get; set; }
        private string? fileExtension_ImgIcon { get; set; }
        public string? profilePicDataUrl_ImgMain { get; set; }
        private string? fileExtension_ImgMain { get; set; }
        /// <summary>
        /// Set by a rejected icon file and cleared by the next accepted one.
        /// </summary>
        bool ThisFileTypeDoesNotSupported_ImgIcon = false;
        bool ThisFileTypeDoesNotSupported_ImgMain = false;
        public async Task OnInputFileChanged_ImgMain(InputFileChangeEventArgs e)
        {
            var file = e.File;
            // For example, ContentType "image/gif" reaches default: the flag is set,
            // ImageName_Base64 is nulled and the method returns without reading the file, so
            // profilePicDataUrl_ImgMain keeps its earlier value.
            switch (file.ContentType)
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
                    return;
            }
            ThisFileTypeDoesNotSupported_ImgMain = false;
            profilePicDataUrl_ImgMain = await PrepareFileUploadExtensions.ReadFileAsBase64ToPreview(file);
            // Writing the same string into model is what makes the next submit carry the new
            // image.
            model.ImageName_Base64 = profilePicDataUrl_ImgMain;
        }
        /// <summary>
        /// Same flow as the main-image handler, but it writes the icon fields and
        /// ImageNameIcon_Base64.
        /// </summary>
        public async Task OnInputFileChanged_ImgIcon(InputFileChangeEventArgs e)
        {
            var file = e.File;
            switch (file.ContentType)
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
                    return;
            }
            ThisFileTypeDoesNotSupported_ImgIcon = false;
            profilePicDataUrl_ImgIcon = await PrepareFileUploadExtensions.ReadFileAsBase64ToPreview(file);
            model.ImageNameIcon_Base64 = profilePicDataUrl_ImgIcon;
        }

        protected override async Task OnInitializedAsync()
        {
            // GroupID must already be supplied as a parameter, because this runs once when the
            // component initializes.
            var result = await _IProductGroupRepository.GetThisProductGroupByIDAsync(GroupID);
            if (result.Success)
            {
                model = result.Data;
                profilePicDataUrl_ImgIcon = model.ImageNameIcon_Base64;
                profilePicDataUrl_ImgMain = model.ImageName_Base64;
            }
            else
            {
                // Clearing first leaves only this message on screen.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Error);
            }
        }
        /// <summary>
        /// Replaced wholesale by a successful load; the handlers and submit then all work on that
        /// one instance.
        /// </summary>
        public ProductGroupViewModel model = new ProductGroupViewModel();
        private async Task OnValidSubmitAsync()
        {
            _processing = true;

            // The model includes the image strings from the load or from the latest accepted
            // files.
            var result = await _IProductGroupRepository.EditProductGroupAsync(model);
            _processing = false;
            if (result.Success)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Success);
                // Returns the saved model as the dialog result so the caller can use the edited
                // values.
                MudDialog.Close(DialogResult.Ok(model));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Error);
            }

        }

        private void Cancel()
        {
            // Closes the dialog as cancelled without sending the model to the repository.
            MudDialog.Cancel();
        }
    }
}
