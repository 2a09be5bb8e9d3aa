/*
 * A MudBlazor dialog, built in C#, that changes a user's password when the current password is
 * given. OnInitialized copies the UserID parameter into the model's Id. An EditForm binds three
 * password fields to that model through AddPasswordField and validates them with data annotations.
 * Only a valid submit reaches Submit, which sends the whole model to
 * ChangePasswordByCurrentPassWordAsync and shows the returned message in a snackbar. On success
 * the dialog closes with Ok(UserID). On failure it stays open with the entered values, so the user
 * can correct them and submit again. While the request runs, _processing disables the save button
 * and shows a spinner.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Pages.Users.Repository.DTOs;
using MudBlazor;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.ClientSide.Pages.Users.ActivatedUsers;

[CustomAuthorize(PermissionEnum.UsersUserEdit)]
public class DialogChangePasswordByCurrentPassword : ComponentBase
{

    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IUsersRepository IUserRepository { get; set; } = default!;

    /// <summary>
    /// True only while Submit awaits the repository; the save button's Disabled state and label are
    /// read from it on each render.
    /// </summary>
    public bool _processing { get; set; }
    /// <summary>
    /// One instance lives as long as the component, so typed values survive re-renders and a failed
    /// submit; it is both the form's Model and the request body.
    /// </summary>
    private ChangePasswordByCurentPasswordViewModel model = new ChangePasswordByCurentPasswordViewModel();

    [CascadingParameter] MudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// Copied into model.Id once in OnInitialized and returned as the Ok result data on success.
    /// </summary>
    [Parameter] public string UserID { get; set; } = null!;

    /// <summary>
    /// All sequence numbers here are fixed literals; the password fields use 27, 32 and 35 as
    /// region starts, so their inner numbers do not collide with these.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(2);
            content.AddAttribute(3, "Color", Color.Error);
            content.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, Resource.ChangePasswordByCurrentPassword)));
            content.CloseComponent();

            content.OpenComponent<EditForm>(6);
            content.AddAttribute(7, "Model", model);
            // Submit runs only after the validator reports no errors on the model; invalid input
            // never reaches the repository.
            content.AddAttribute(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Submit));
            // The EditContext argument is not used; the fields bind to model directly.
            content.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                // Checks the data-annotation attributes on the model's properties when the form is
                // submitted and as fields change.
                form.OpenComponent<DataAnnotationsValidator>(10);
                form.CloseComponent();

                form.OpenComponent<MudGrid>(11);
                form.AddAttribute(12, "Justify", Justify.Center);
                form.AddAttribute(13, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(14);
                    grid.AddAttribute(15, "xl", 12);
                    grid.AddAttribute(16, "xxl", 12);
                    grid.AddAttribute(17, "lg", 12);
                    grid.AddAttribute(18, "md", 12);
                    grid.AddAttribute(19, "sm", 12);
                    grid.AddAttribute(20, "xs", 12);
                    grid.AddAttribute(21, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudCard>(22);
                        item.AddAttribute(23, "Elevation", 0);
                        item.AddAttribute(24, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudCardContent>(25);
                            card.AddAttribute(26, "ChildContent", (RenderFragment)(cardContent =>
                            {
                                // Each field passes an expression (for validation lookup), the
                                // current value (for display) and a setter (to write edits back);
                                // all three must refer to the same property.
                                AddPasswordField(cardContent, 27, Resource.CurrentPassword, () => model.CurrentPassword, model.CurrentPassword, value => model.CurrentPassword = value);
                                // The new password and its repeat sit side by side in two columns
                                // of one row.
                                cardContent.OpenElement(28, "div");
                                cardContent.AddAttribute(29, "class", "row");
                                cardContent.OpenElement(30, "div");
                                cardContent.AddAttribute(31, "class", "col");
                                AddPasswordField(cardContent, 32, Resource.NewPassword, () => model.Password, model.Password, value => model.Password = value);
                                cardContent.CloseElement();
                                cardContent.OpenElement(33, "div");
                                cardContent.AddAttribute(34, "class", "col");
                                AddPasswordField(cardContent, 35, Resource.NewRePassword, () => model.RePassword, model.RePassword, value => model.RePassword = value);
                                cardContent.CloseElement();
                                cardContent.CloseElement();
                            }));
                            card.CloseComponent();

                            card.OpenComponent<MudCardActions>(36);
                            card.AddAttribute(37, "Class", "d-flex justify-center flex-grow-1 gap-4");
                            card.AddAttribute(38, "Elevation", "0");
                            card.AddAttribute(39, "ChildContent", (RenderFragment)(actions =>
                            {
                                actions.OpenComponent<MudButton>(40);
                                actions.AddAttribute(41, "Disabled", _processing);
                                // Inside the EditForm a submit-type button triggers validation and
                                // then OnValidSubmit, so this button needs no OnClick.
                                actions.AddAttribute(42, "ButtonType", ButtonType.Submit);
                                actions.AddAttribute(43, "Width", "64px");
                                actions.AddAttribute(44, "Height", "64px");
                                actions.AddAttribute(45, "Variant", Variant.Filled);
                                actions.AddAttribute(46, "Color", Color.Primary);
                                actions.AddAttribute(47, "Class", "ml-auto");
                                actions.AddAttribute(48, "ChildContent", (RenderFragment)(button =>
                                {
                                    if (_processing)
                                    {
                                        button.OpenComponent<MudProgressCircular>(49);
                                        button.AddAttribute(50, "Class", "ms-n1");
                                        button.AddAttribute(51, "Size", Size.Small);
                                        button.AddAttribute(52, "Indeterminate", true);
                                        button.CloseComponent();
                                        button.OpenComponent<MudText>(53);
                                        button.AddAttribute(54, "Class", "ms-2");
                                        button.AddAttribute(55, "ChildContent", (RenderFragment)(text => text.AddContent(56, Resource.Processing)));
                                        button.CloseComponent();
                                    }
                                    else
                                    {
                                        button.OpenComponent<MudText>(57);
                                        button.AddAttribute(58, "ChildContent", (RenderFragment)(text => text.AddContent(59, Resource.Save)));
                                        button.CloseComponent();
                                    }
                                }));
                                actions.CloseComponent();

                                actions.OpenComponent<MudButton>(60);
                                // Closes the dialog through Cancel without validating or sending
                                // anything.
                                actions.AddAttribute(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                                actions.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, Resource.Cancell)));
                                actions.CloseComponent();
                            }));
                            card.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                form.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one outlined password text field. OpenRegion gives it its own sequence space, so the
    /// inner numbers 0 to 6 can repeat across calls. For example, calls at 27, 32 and 35 each
    /// produce a separate region holding a MudTextField.
    /// </summary>
    private void AddPasswordField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> field, string value, Action<string> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Label", label);
        builder.AddAttribute(2, "Variant", Variant.Outlined);
        // The For expression lets the field show the validation messages that belong to that model
        // property.
        builder.AddAttribute(3, "For", field);
        builder.AddAttribute(4, "InputType", MudBlazor.InputType.Password);
        builder.AddAttribute(5, "Value", value);
        // Creating the callback with this as receiver makes this component re-render after each
        // edit, so the next render passes the updated value back in.
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Runs once, after the parameters are first set, so UserID is available here; a later change
    /// to UserID would not reach model.Id.
    /// </summary>
    protected override void OnInitialized()
    {
        model.Id = UserID;
    }

    public async Task Submit()
    {
        // Set before the await so the re-render on the first yield shows the disabled button and
        // spinner.
        _processing = true;

        var state = await IUserRepository.ChangePasswordByCurrentPassWordAsync(model);


        if (state.Success)
        {
            Snackbar!.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            Snackbar.Add(state.Message, Severity.Success);
            // Returning UserID tells the opener which user's password was changed.
            MudDialog!.Close(DialogResult.Ok(UserID));
        }
        else
        {
            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            // The dialog is not closed here, so the form keeps its values and the user can retry.
            Snackbar.Add(state.Message, Severity.Error);
        }

        // Cleared on both paths, which re-enables the save button after a failure.
        _processing = false;
    }
    private void Cancel()
    {
        MudDialog!.Cancel();
    }
}
