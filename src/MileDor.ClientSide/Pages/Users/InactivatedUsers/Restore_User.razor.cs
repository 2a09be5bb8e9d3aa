/*
 * Shows a dialog that asks the user repository to restore an inactivated user by ID, reports the
 * result in a snackbar, and closes the dialog with the user ID on success or with a canceled
 * result on failure.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.Users.InactivatedUsers
{


    [CustomAuthorize(permissions: PermissionEnum.RestoreUser)]
    public partial class Restore_User
    {
        [CascadingParameter] private MudDialogInstance? MudDialog { get; set; }
        /// <summary>
        /// This ID goes unchanged to the repository, and on success it is handed back as the dialog
        /// result.
        /// </summary>
        [Parameter] public string UserID { get; set; }      
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IUsersRepository IUserRepository { get; set; }

        /// <summary>
        /// True only while Submit is running.
        /// </summary>
        private bool _processing;

        public async Task Submit()
        {
            _processing = true;
            ApiResponse<bool> response = await IUserRepository.RestoreDeletedUserByIdAsync(UserID);
            if (response.Success)
            {
                // Clearing first means only this outcome message is shown.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Success);
                MudDialog.Close(DialogResult.Ok(UserID));                

            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Error);
                // The caller gets a canceled result here, the same as from Cancel, so the error
                // appears only in the snackbar.
                MudDialog.Close(DialogResult.Cancel());
            }
            _processing = false;
        }

        private void Cancel() => MudDialog.Cancel();


    }
}
