/*
 * Asks for confirmation before a role is hard-deleted, as a MudBlazor dialog built directly in
 * BuildRenderTree. The dialog shows a warning line and two buttons: Cancel dismisses the cascaded
 * dialog, and the primary button runs Submit, which passes RoleID to the role repository. On
 * success, a snackbar shows the returned message and the dialog closes with Ok(true). On a failed
 * result, an error snackbar appears and the dialog stays open. The _processing flag is set around
 * the repository call and drives the primary button's disabled state and its spinner content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Resources;

namespace MileDor.ClientSide.Pages.Users.Roles
{
    [CustomAuthorize(PermissionEnum.DeleteRole)]
    public class Delete_Roles : ComponentBase
    {

        /// <summary>
        /// Supplied by the enclosing dialog; the null-conditional calls below do nothing if the
        /// component is rendered outside one.
        /// </summary>
        [CascadingParameter] private MudDialogInstance? MudDialog { get; set; }
        private bool _processing;
        [Parameter]
        public string? RoleID { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IRoleRepository IRoleRepository { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match frames across
            // renders; they only need to be unique and increasing within each builder.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(2);
                content.AddAttribute(3, "Color", Color.Error);
                content.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, Resource.DeleteOperation)));
                content.CloseComponent();
            }));
            builder.AddAttribute(6, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(7);
                actions.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Resource.Cancell)));
                actions.CloseComponent();
                actions.OpenComponent<MudButton>(12);
                actions.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                // Read at render time, so the button is disabled only in renders that happen while
                // the delete call is pending.
                actions.AddAttribute(14, "Disabled", _processing);
                actions.AddAttribute(15, "ButtonType", ButtonType.Submit);
                actions.AddAttribute(16, "Width", "64px");
                actions.AddAttribute(17, "Height", "64px");
                actions.AddAttribute(18, "Variant", Variant.Filled);
                actions.AddAttribute(19, "Color", Color.Primary);
                actions.AddAttribute(20, "Class", "ml-auto");
                actions.AddAttribute(21, "ChildContent", (RenderFragment)(button =>
                {
                    // While a request runs, the label is replaced by a small indeterminate spinner
                    // plus the processing text; the early return skips the normal Save label.
                    if (_processing)
                    {
                        button.OpenComponent<MudProgressCircular>(22);
                        button.AddAttribute(23, "Class", "ms-n1");
                        button.AddAttribute(24, "Size", Size.Small);
                        button.AddAttribute(25, "Indeterminate", true);
                        button.CloseComponent();
                        button.OpenComponent<MudText>(27);
                        button.AddAttribute(28, "Class", "ms-2");
                        button.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, Resource.Processing)));
                        button.CloseComponent();
                        return;
                    }
                    button.OpenComponent<MudText>(31);
                    button.AddAttribute(32, "ChildContent", (RenderFragment)(text => text.AddContent(33, Resource.Save)));
                    button.CloseComponent();
                }));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        public async Task Submit()
        {
            // Submit runs as an event callback, so Blazor re-renders when the await yields
            // (showing the spinner) and again when the method completes.
            _processing = true;
            // RoleID is not checked here; the null-forgiving operator only silences the compiler.
            var result = await IRoleRepository.HardDeleteRoleAsync(RoleID!);
            _processing = false;

            // A null result produces no snackbar and leaves the dialog open.
            if (result != null)
            {
                if (result.Success)
                {
                    // Clearing first leaves only this message on screen; the position is set
                    // before Add so the new snackbar uses it.
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults
                        .Classes.Position.BottomStart;
                    Snackbar.Add(result.Message, MudBlazor.Severity.Success);

                    // Returning Ok(true) tells the caller that the role was deleted.
                    MudDialog?.Close(DialogResult.Ok(true));
                }
                else
                {
			      		Snackbar.Clear();
			      		Snackbar.Configuration.PositionClass = Defaults
			      			.Classes.Position.BottomStart;
			      		// Shows the generic failure text rather than the result's own message.
			      		Snackbar.Add(Resource.Failed, MudBlazor.Severity.Error);
			      	}
                
            }
        }

        private void Cancel() => MudDialog?.Cancel();
    }
}
