/*
 * Renders a MudBlazor dialog for renaming an existing role, with the markup built in code through
 * a RenderTreeBuilder. On initialization it fetches the role identified by RoleID into model. The
 * single text field edits that model, and OnValidSubmit sends it to IRoleRepository.EditRoleAsync.
 * The _processing flag links the submit handler and the render code, disabling the save button and
 * showing a spinner during the call. Success closes the dialog with the edited name; failure shows
 * an error and keeps the dialog open.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Utilities;
using System.Linq.Expressions;
using MileDor.ClientSide.Resources;

namespace MileDor.ClientSide.Pages.Users.Roles
{
    [CustomAuthorize(PermissionEnum.EditRole)]
    public class Edit_Roles : ComponentBase
    {
     
        /// <summary>
        /// Cascaded by MudBlazor when this component is dialog content; when it is null, Close and
        /// Cancel have no effect.
        /// </summary>
        [CascadingParameter] private MudDialogInstance? MudDialog { get; set; }
        private bool _processing;
        /// <summary>
        /// Set by whoever opens the dialog; it is read only in OnInitializedAsync and is not read
        /// again if it changes later.
        /// </summary>
        [Parameter]
        public string? RoleID { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IRoleRepository IRoleRepository { get; set; }

    
        /// <summary>
        /// Starts as an empty instance so the first render has something to bind to, and remains
        /// the fallback when the fetch returns no data.
        /// </summary>
        private RoleViewModel model = new();

        /// <summary>
        /// Builds the same tree shape as the create dialog; each sequence number must stay a fixed
        /// literal at its call site for the renderer's diff to work.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<EditForm>(2);
                content.AddAttribute(3, "Model", model);
                content.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                // The EditContext argument goes unused; validation comes from
                // DataAnnotationsValidator together with the field's For expression.
                content.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(6);
                    form.CloseComponent();
                    form.OpenComponent<MudCard>(8);
                    form.AddAttribute(9, "Elevation", 0);
                    form.AddAttribute(10, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(11);
                        card.AddAttribute(12, "ChildContent", (RenderFragment)(fields =>
                        {
                            fields.OpenComponent<MudTextField<string>>(13);
                            fields.AddAttribute(14, "Label", Resource.RoleName);
                            // Points validation messages at model.Name. Value and ValueChanged
                            // below bind the field by hand, so edits land on whichever model
                            // instance is current at render time.
                            fields.AddAttribute(15, "For", (Expression<Func<string>>)(() => model.Name));
                            fields.AddAttribute(16, "ReadOnly", false);
                            fields.AddAttribute(17, "Value", model.Name);
                            fields.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Name = value));
                            fields.CloseComponent();
                        }));
                        card.CloseComponent();
                        card.OpenComponent<MudCardActions>(20);
                        card.AddAttribute(21, "Class", "d-flex justify-center flex-grow-1 gap-4");
                        card.AddAttribute(22, "Elevation", "0");
                        card.AddAttribute(23, "ChildContent", (RenderFragment)(actions =>
                        {
                            actions.OpenComponent<MudButton>(24);
                            // Bound to _processing on every render, which prevents a second submit
                            // while EditRoleAsync is pending.
                            actions.AddAttribute(25, "Disabled", _processing);
                            actions.AddAttribute(26, "ButtonType", ButtonType.Submit);
                            actions.AddAttribute(27, "Width", "64px");
                            actions.AddAttribute(28, "Height", "64px");
                            actions.AddAttribute(29, "Variant", Variant.Filled);
                            actions.AddAttribute(30, "Color", Color.Primary);
                            actions.AddAttribute(31, "Class", "ml-auto");
                            actions.AddAttribute(32, "ChildContent", (RenderFragment)(button =>
                            {
                                // Distinct sequence ranges for the spinner branch and the Save
                                // branch keep the two contents from being diffed as the same
                                // frames.
                                if (_processing)
                                {
                                    button.OpenComponent<MudProgressCircular>(33);
                                    button.AddAttribute(34, "Class", "ms-n1");
                                    button.AddAttribute(35, "Size", Size.Small);
                                    button.AddAttribute(36, "Indeterminate", true);
                                    button.CloseComponent();
                                    button.OpenComponent<MudText>(38);
                                    button.AddAttribute(39, "Class", "ms-2");
                                    button.AddAttribute(40, "ChildContent", (RenderFragment)(text => text.AddContent(41, Resource.Processing)));
                                    button.CloseComponent();
                                    return;
                                }
                                button.OpenComponent<MudText>(42);
                                button.AddAttribute(43, "ChildContent", (RenderFragment)(text => text.AddContent(44, Resource.Save)));
                                button.CloseComponent();
                            }));
                            actions.CloseComponent();
                            actions.OpenComponent<MudButton>(46);
                            actions.AddAttribute(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                            actions.AddAttribute(48, "ChildContent", (RenderFragment)(text => text.AddContent(49, Resource.Cancell)));
                            actions.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                content.CloseComponent();
            }));
            // An empty DialogActions fragment leaves the dialog's action area blank; the Save and
            // Cancel buttons sit inside the form's card, where the submit button belongs to the
            // EditForm.
            builder.AddAttribute(50, "DialogActions", (RenderFragment)(actions => { }));
            builder.CloseComponent();
        }
       
        /// <summary>
        /// ComponentBase renders once before this await completes, so the field can briefly show
        /// the empty model. Once the data arrives, the component renders again with the loaded
        /// name.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // A null Data keeps the blank model. A non-null Data replaces the instance, and
            // EditForm builds a fresh EditContext when its Model parameter changes, so validation
            // state follows the new object.
            model = (await IRoleRepository.GetThisRoleByIDAsync(RoleID!)).Data ?? model;
            

        }


        public async Task OnValidSubmit()
        {
          
            // The flag goes up before the await so the disabled button and spinner render while
            // the edit request is in flight.
            _processing = true;
            var result = await IRoleRepository.EditRoleAsync(model);
            _processing = false;
            // A null result counts as a failure here, exactly like Success being false.
            if (result != null && result.Success)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults
                    .Classes.Position.BottomStart;
                Snackbar.Add(result.Message, MudBlazor.Severity.Success);
                // Closing with Ok(model.Name) passes the edited name back to the caller as the
                // dialog result.
                MudDialog?.Close(DialogResult.Ok(model.Name));
            }
            else
            {
			      		// Removes earlier snackbars and sets the bottom-start position before
			      		// adding the fixed error text; the dialog stays open with the user's input
			      		// intact.
			      		Snackbar.Clear();
			      		Snackbar.Configuration.PositionClass = Defaults
			      			.Classes.Position.BottomStart;
			      		Snackbar.Add(Resource.Failed, MudBlazor.Severity.Error);
			      	}
        }

        /// <summary>
        /// Cancels the dialog with no result and leaves the loaded role unchanged in the
        /// repository.
        /// </summary>
        private void Cancel() => MudDialog?.Cancel();
    }
}
