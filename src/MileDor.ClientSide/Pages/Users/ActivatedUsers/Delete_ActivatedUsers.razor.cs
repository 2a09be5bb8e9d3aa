/*
 * A MudBlazor confirmation dialog, built in C# rather than markup, that soft-deletes one user.
 * BuildRenderTree shows a warning text with a Cancel button and a confirm button. The confirm
 * button runs Submit, which passes UserID to SoftDeleteUserByIdAsync and shows the returned
 * message in a snackbar. Submit then closes the dialog with Ok(UserID) on success and with Cancel
 * on failure. Cancel closes the dialog without sending any request.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.ClientSide.Pages.Users.ActivatedUsers;

[CustomAuthorize(PermissionEnum.UsersUserDelete)]
public class Delete_ActivatedUsers : ComponentBase
{
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IUsersRepository IUserRepository { get; set; } = default!;

    /// <summary>
    /// True from the start of Submit until the repository call returns; the render tree reads it to
    /// disable the confirm button and swap its label for a spinner.
    /// </summary>
    private bool _processing;

    /// <summary>
    /// Cascaded by the MudBlazor dialog host; it is the handle used to close the dialog and hand a
    /// result back to whoever opened it.
    /// </summary>
    [CascadingParameter] MudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// Set by the opener; it is both the id sent for deletion and the data returned in the Ok
    /// result.
    /// </summary>
    [Parameter] public string UserID { get; set; } = null!;

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders; keep
    /// each one constant and unique within its builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(2);
            content.AddAttribute(3, "Color", Color.Error);
            content.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, Resource.Disable)));
            content.CloseComponent();
        }));
        builder.AddAttribute(6, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(7);
            actions.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Resource.Cancell)));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(11);
            actions.AddAttribute(12, "Color", Color.Error);
            actions.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            // Disabled while a request is pending, so a second click cannot start a second delete.
            actions.AddAttribute(14, "Disabled", _processing);
            actions.AddAttribute(15, "ButtonType", ButtonType.Submit);
            actions.AddAttribute(16, "Width", "64px");
            actions.AddAttribute(17, "Height", "64px");
            actions.AddAttribute(18, "Variant", Variant.Filled);
            actions.AddAttribute(19, "Class", "ml-auto");
            actions.AddAttribute(20, "ChildContent", (RenderFragment)(button =>
            {
                if (_processing)
                {
                    button.OpenComponent<MudProgressCircular>(21);
                    button.AddAttribute(22, "Class", "ms-n1");
                    button.AddAttribute(23, "Size", Size.Small);
                    button.AddAttribute(24, "Indeterminate", true);
                    button.CloseComponent();
                    button.OpenComponent<MudText>(25);
                    button.AddAttribute(26, "Class", "ms-2");
                    button.AddAttribute(27, "ChildContent", (RenderFragment)(text => text.AddContent(28, Resource.Processing)));
                    button.CloseComponent();
                }
                else
                {
                    button.OpenComponent<MudText>(29);
                    button.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(31, Resource.Disable)));
                    button.CloseComponent();
                }
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    public async Task Submit()
    {
        // Set before the await so the re-render after the handler first yields already shows the
        // disabled button and spinner.
        _processing = true;



        var state = await IUserRepository.SoftDeleteUserByIdAsync(UserID);


        if (state.Success)
        {
            Snackbar!.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            Snackbar.Add(state.Message, Severity.Success);
            // Returning UserID lets the caller tell which row was deleted.
            MudDialog!.Close(DialogResult.Ok(UserID));
        }
        else
        {
            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            Snackbar.Add(state.Message, Severity.Error);
            // On failure the dialog still closes, as a cancel, after showing the error message.
            MudDialog!.Close(DialogResult.Cancel());
        }

        _processing = false;

    }

    private void Cancel()
    {
        MudDialog!.Cancel();
    }
}
