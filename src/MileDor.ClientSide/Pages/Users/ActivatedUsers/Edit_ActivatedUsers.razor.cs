/*
 * Dialog code-behind for editing an activated user. On initialization it loads the user, the full
 * role list and the user's current roles, and applies each result only when that call reports
 * success. The form binds to model and selectedRoles. A valid submit copies the chosen roles into
 * model and sends it to the repository, then closes the dialog with the model on success or shows
 * an error snackbar otherwise. Picking a file whose content type is one of four image types
 * updates both the preview and the model's image.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.Users.Repository.DTOs;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Utilities;

namespace MileDor.ClientSide.Pages.Users.ActivatedUsers
{
    [CustomAuthorize(PermissionEnum.EditUser)]
    public partial class Edit_ActivatedUsers
    {
        [CascadingParameter]
        MudDialogInstance MudDialog { get; set; } = default!;
        [Parameter]
        public string UserId { get; set; }
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private IRoleRepository IRoleRepository { get; set; }
        [Inject]
        private IUsersRepository IUserRepository { get; set; }
        /// <summary>
        /// Starts as an empty instance so the form can bind before loading finishes; it is replaced
        /// only if the user fetch succeeds.
        /// </summary>
        public UserViewModel model = new UserViewModel();
        private IEnumerable<string> selectedRoles { get; set; } = new HashSet<string>();
        private IEnumerable<RoleViewModel> AllRoles = new HashSet<RoleViewModel>();

        bool SizeIsMoreThan10M = false;
        /// <summary>
        /// Set when a chosen file's content type is unsupported and cleared again on a supported
        /// one.
        /// </summary>
        bool ThisFileTypeDoesNotSupported = false;
        private bool FileIsReadyToUpload { get; set; } = false;
        public string? profilePicDataUrl { get; set; }
        private string? fileExtension { get; set; }


        #region Fetch Data
        protected async override Task OnInitializedAsync()
        {
            var res = await IUserRepository.GetThisUserByIDAsync(UserId);
            if (res.Success)
            {
                model = res.Data!;
                // The stored base64 image also serves as the initial preview source.
                profilePicDataUrl = model.UserProfielImageBase64;
            }

            var Role = await IRoleRepository.GetListRoleAsync();
            if (Role.Success)
            {
                AllRoles = Role.Data!.AsEnumerable().ToHashSet();
            }
            var selected = await IUserRepository.GetAllSelectedRolesAsync(UserId);
            if (selected.Success)
            {
                // If this call fails, selectedRoles stays an empty set, so the form shows no roles
                // selected.
                selectedRoles = selected.Data!;
            }
        }
        #endregion
        #region ForSaving
        public bool _processing { get; set; } = false;
        public async Task OnValidSubmit()
        {
            _processing = true;
            // Role choices are held apart from model for the multi-select and reach the server
            // only through this copy on submit.
            model.selectedRoles = selectedRoles.ToList();
            var result = await IUserRepository.EditUserAsync(model);
            if (result.Success)
            {
                Snackbar.Clear();
                // The position is set before Add so that this message shows at the bottom start.
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Success);

                // Passes the edited model to whoever awaits the dialog's result.
                MudDialog.Close(DialogResult.Ok<UserViewModel>(model));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Error);
            }
            _processing = false;
        }
        private void Cancel()
        {
            MudDialog.Cancel();
        }
        #endregion

        #region file Changed
        public async Task OnInputFileChanged(InputFileChangeEventArgs e)
        {
            var selectedFile = e.File;

            switch (selectedFile.ContentType)
            {
                case "image/jpeg":
                    fileExtension = ".jpg";
                    break;
                case "image/png":
                    fileExtension = ".png";
                    break;
                case "image/svg+xml":
                    fileExtension = ".svg";
                    break;
                case "image/webp":
                    fileExtension = ".webp";
                    break;
                default:
                    ThisFileTypeDoesNotSupported = true;
                    // Only the model's image is cleared; profilePicDataUrl keeps whatever preview
                    // was shown before.
                    model.UserProfielImageBase64 = null;
                    return;
            }
            ThisFileTypeDoesNotSupported = false;
            // One data URL string feeds both the preview and the value saved with model.
            profilePicDataUrl = await PrepareFileUploadExtensions.ReadFileAsBase64ToPreview(selectedFile);
            model.UserProfielImageBase64 = profilePicDataUrl;


        }
        #endregion
        private string GetMultiSelectionText(List<string> selectedValues)
        {
            // For a count of 3 this picks "تا"; for 1 it picks " عدد", whose leading space yields
            // two spaces after the number.
            return $"{selectedValues.Count} {(selectedValues.Count > 1 ? "تا" : " عدد")} انتخاب شدند";
        }
    }
}
