/*
 * Blazor dialog that loads all permissions and the ones already assigned to a role, lets the user
 * change that selection, and posts the chosen permission IDs back for the role. On initialization
 * it fetches both lists through the role repository, copies the assigned IDs into the selection
 * set, then sets the loaded flag. Submit sends the current selection and closes the dialog with a
 * true result on success. Messages go through a snackbar that is cleared before each one.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;

namespace MileDor.ClientSide.Pages.Users.Roles;

[CustomAuthorize(Solvalix_Shared_FrontAndBack.RolesEnum.PermissionEnum.ROLE_EDIT)]
public partial class SelectRolePermissions_Dialog
{
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IRoleRepository IRoleRepository { get; set; }
    /// <summary>
    /// Selected permission IDs; starts empty and is replaced with the role's assigned IDs after
    /// loading.
    /// </summary>
    private IEnumerable<int> selectedPermissions { get; set; } = new HashSet<int>();
    IEnumerable<PermissionViewModel> Allpermissions = new HashSet<PermissionViewModel>();
    List<int> SelectedRolePermission = new();
    RolePermissionSelectedViewModel RolePermissionSelected_ToPost = new();
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    [Parameter]
    public string RoleID { get; set; }
    protected async override Task OnInitializedAsync()
    {
        var permissionsResponse = await IRoleRepository.GetAllPermissionAsync();
        if (permissionsResponse?.Success == true)
        {
            Allpermissions = permissionsResponse.Data.AsEnumerable().ToHashSet();
        }

        // A failed permission list shows no message, but a failed role lookup shows its response
        // message or a generic failure text.
        var selectedPermissionsResponse = await IRoleRepository.GetAllSelectRolePermissionByRoleIDAsync(RoleID);
        if (selectedPermissionsResponse?.Success == true)
        {
            SelectedRolePermission = selectedPermissionsResponse.Data.RolePermissionSelected;
        }
        else
        {
            ShowMessage(selectedPermissionsResponse?.Message ?? ClientSide.Resources.Resource.Failed, Severity.Error);
        }
        // Runs even after a failed lookup, so the selection then comes from the initial empty
        // list.
        selectedPermissions = SelectedRolePermission.AsEnumerable().ToHashSet();
        inial_isloaded = true;
    }


    bool _processing = false;
    public async Task Submit()
    {
        _processing = true;
        RolePermissionSelected_ToPost.RoleID = RoleID;
        // Sends the full current selection, not only the changes.
        RolePermissionSelected_ToPost.RolePermissionSelected = selectedPermissions.ToList();
        var result = await IRoleRepository.SelectRolePermissionAsync(RolePermissionSelected_ToPost);
        // Reset before the result check, so it also clears on failure, when the dialog stays open.
        _processing = false;
        if (result?.Success == true)
        {
            ShowMessage(ClientSide.Resources.Resource.AllMessage, Severity.Success);

            MudDialog.Close(DialogResult.Ok(true));

        }
        else
        {
            ShowMessage(ClientSide.Resources.Resource.Failed, Severity.Error);
        }
    }

    public void ShowMessage(string message, Severity severity)
    {
        Snackbar.Clear();
        Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;

        Snackbar.Add(message, severity);
    }

    private string GetMultiSelectionText(List<string> selectedValues)
    {
        // Counts above 1 take the first suffix; 0 or 1 take the second.
        return $"{selectedValues.Count} {(selectedValues.Count > 1 ? "تا" : " عدد")} انتخاب شدند";
    }

    /// <summary>
    /// Set only at the end of OnInitializedAsync, after both requests finish.
    /// </summary>
    bool inial_isloaded = false;
    void Cancel() => MudDialog.Cancel();
}
