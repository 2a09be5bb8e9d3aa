/*
 * Runs a modal dialog that adds one detail line to an existing request service. The user picks a
 * product group and a count, and the pair is sent to the request service repository.
 * OnInitializedAsync stamps the RequestServiceID parameter onto the shared view model and loads
 * every product group into ProductGroupList, which the autocomplete's search function then filters
 * in memory. The render tree binds the autocomplete to _productGroupViewModel and the numeric
 * field to the model's Count. Saving copies the chosen group's ID into the model, posts it, and
 * closes the dialog with that model as the result, while _processing drives the save button's
 * state.
 */
using MileDor.ClientSide.Pages.ProductGroup;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System.IO;
using System.Net.Http.Headers;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Pages.Product.DTOs;

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create
{
    /// <summary>
    /// The whole UI is emitted by BuildRenderTree below, so any layout change goes through the
    /// RenderTreeBuilder calls there.
    /// </summary>
    public class DialogRequestServiceDetail_Create : ComponentBase
    {
        /// <summary>
        /// Shared form model: RequestServiceID is set on init, Count is bound to the numeric field,
        /// and ProductGroupID is filled only at save time; the same instance becomes the dialog
        /// result.
        /// </summary>
        RequestService_DetailViewModel_CreateAction requestService_DetailViewModel_CreateAction = new RequestService_DetailViewModel_CreateAction();
        /// <summary>
        /// True while a save is running; it disables the save button and swaps its label for a
        /// spinner.
        /// </summary>
        private bool _processing = false;
        /// <summary>
        /// Fetched on init and again after a successful save; the search function filters this copy
        /// instead of calling the server on every keystroke.
        /// </summary>
        public List<ProductGroupViewModel> ProductGroupList = new List<ProductGroupViewModel>();

        /// <summary>
        /// Supplied by the enclosing dialog host and used to close with a result or to cancel.
        /// </summary>
        [CascadingParameter] MudDialogInstance MudDialog { get; set; }
        [Inject] private IProductGroupRepository _IProductGroupRepository { get; set; }
        /// <summary>
        /// ID of the request service the new detail belongs to; it is copied into the model during
        /// initialization.
        /// </summary>
        [Parameter] public Guid RequestServiceID { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService MudDialogService { get; set; }
        [Inject] private AuthenticationStateProvider _AuthStateProvider { get; set; }
        [Inject] private IRequestServiceRepository _IRequestServiceRepository { get; set; }
        [Inject] IProductRepository _IProductRepository { get; set; }

        /// <summary>
        /// Sequence numbers passed to the builder must stay fixed per call site so Blazor's diffing
        /// can match frames between renders; give new frames new literal numbers rather than
        /// computing them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The page title reads as the Create text, a space, then the AddRequestServiceDetail
            // text.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, Resource.Create);
                title.AddMarkupContent(3, " ");
                title.AddContent(4, Resource.AddRequestServiceDetail);
            }));
            builder.CloseComponent();

            // Only DialogContent is supplied, so the Save and Cancel buttons sit inside the form
            // card rather than in a separate action area.
            builder.OpenComponent<MudDialog>(5);
            builder.AddAttribute(6, "DialogContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<EditForm>(7);
                dialog.AddAttribute(8, "Model", requestService_DetailViewModel_CreateAction);
                // The form's valid-submit path and the save button's click both lead to the same
                // handler.
                dialog.AddAttribute(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit_CreateActionAsync));
                // DataAnnotationsValidator turns on attribute-based validation of the model inside
                // this form.
                dialog.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(11);
                    form.CloseComponent();

                    form.OpenComponent<MudGrid>(12);
                    form.AddAttribute(13, "Justify", Justify.Center);
                    form.AddAttribute(14, "ChildContent", (RenderFragment)(grid =>
                    {
                        // This single item spans all 12 columns at every breakpoint; the inner row
                        // splits it into two half-width fields at lg and above and stacks them
                        // below that.
                        grid.OpenComponent<MudItem>(15);
                        grid.AddAttribute(16, "xl", 12);
                        grid.AddAttribute(17, "xxl", 12);
                        grid.AddAttribute(18, "lg", 12);
                        grid.AddAttribute(19, "md", 12);
                        grid.AddAttribute(20, "sm", 12);
                        grid.AddAttribute(21, "xs", 12);
                        grid.AddAttribute(22, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudCard>(23);
                            item.AddAttribute(24, "Elevation", 0);
                            item.AddAttribute(25, "ChildContent", (RenderFragment)(card =>
                            {
                                card.OpenComponent<MudCardContent>(26);
                                card.AddAttribute(27, "ChildContent", (RenderFragment)(content =>
                                {
                                    content.OpenElement(28, "div");
                                    content.AddAttribute(29, "class", "row g-5");

                                    content.OpenElement(30, "div");
                                    content.AddAttribute(31, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // The selection lives in _productGroupViewModel, not on the
                                    // form model, which is why the save handler checks it
                                    // separately.
                                    content.OpenComponent<MudAutocomplete<ProductGroupViewModel>>(32);
                                    content.AddAttribute(33, "Label", Resource.SelectYourProductGroupToInstall);
                                    content.AddAttribute(34, "Immediate", true);
                                    content.AddAttribute(35, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<ProductGroupViewModel>>>(Search_productGroupAsync));
                                    // Display text is the group title, a literal label, then
                                    // ProductRequestServicePrice; for example, title "Valve" with
                                    // price 1500 shows "Valve", the label and "1500". A null item
                                    // yields null, so the box is blank.
                                    content.AddAttribute(36, "ToStringFunc", new Func<ProductGroupViewModel, string>(e => e == null ? null : e.GroupTitle + " فی: " + e.ProductRequestServicePrice.ToString()));
                                    // Clearing the text resets the selection to null, which the
                                    // save handler then reports with the ChoseProduct message.
                                    content.AddAttribute(37, "ResetValueOnEmptyText", true);
                                    content.AddAttribute(38, "AdornmentIcon", Icons.Material.Filled.Search);
                                    content.AddAttribute(39, "AdornmentColor", Color.Primary);
                                    content.AddAttribute(40, "Required", true);
                                    content.AddAttribute(41, "RequiredError", Resource.ChoseProduct);
                                    // Value together with ValueChanged forms a hand-written
                                    // two-way binding to the selection field.
                                    content.AddAttribute(42, "Value", _productGroupViewModel);
                                    content.AddAttribute(43, "ValueChanged", EventCallback.Factory.Create<ProductGroupViewModel>(this, value => _productGroupViewModel = value));
                                    content.CloseComponent();
                                    content.CloseElement();

                                    content.OpenElement(44, "div");
                                    content.AddAttribute(45, "class", "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ");
                                    // Count must be at least 1; each edit is written straight into
                                    // the form model.
                                    content.OpenComponent<MudNumericField<int>>(46);
                                    content.AddAttribute(47, "Label", Resource.ChoseCount);
                                    content.AddAttribute(48, "Min", 1);
                                    content.AddAttribute(49, "Required", true);
                                    content.AddAttribute(50, "Value", requestService_DetailViewModel_CreateAction.Count);
                                    content.AddAttribute(51, "ValueChanged", EventCallback.Factory.Create<int>(this, value => requestService_DetailViewModel_CreateAction.Count = value));
                                    content.CloseComponent();
                                    content.CloseElement();

                                    content.CloseElement();
                                }));
                                card.CloseComponent();

                                card.OpenComponent<MudCardContent>(52);
                                card.AddAttribute(53, "Class", "d-flex justify-center flex-grow-1 gap-4");
                                card.AddAttribute(54, "Elevation", "0");
                                card.AddAttribute(55, "ChildContent", (RenderFragment)(actions =>
                                {
                                    // Disabled while a save runs, so a second click cannot post
                                    // the same detail again.
                                    actions.OpenComponent<MudButton>(56);
                                    actions.AddAttribute(57, "Disabled", _processing);
                                    // With ButtonType.Button this click does not submit the
                                    // EditForm; it calls the handler directly, so the handler's
                                    // own null check is what gates the save here.
                                    actions.AddAttribute(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnValidSubmit_CreateActionAsync));
                                    actions.AddAttribute(59, "ButtonType", ButtonType.Button);
                                    actions.AddAttribute(60, "Width", "64px");
                                    actions.AddAttribute(61, "Height", "64px");
                                    actions.AddAttribute(62, "Variant", Variant.Filled);
                                    actions.AddAttribute(63, "Color", Color.Primary);
                                    actions.AddAttribute(64, "Class", "ml-auto");
                                    actions.AddAttribute(65, "ChildContent", (RenderFragment)(button =>
                                    {
                                        // The fragment is re-evaluated on each render, so the
                                        // label switches whenever _processing changes and the
                                        // component re-renders.
                                        if (_processing)
                                        {
                                            button.OpenComponent<MudProgressCircular>(66);
                                            button.AddAttribute(67, "Class", "ms-n1");
                                            button.AddAttribute(68, "Size", Size.Small);
                                            button.AddAttribute(69, "Indeterminate", true);
                                            button.CloseComponent();

                                            button.OpenComponent<MudText>(70);
                                            button.AddAttribute(71, "Class", "ms-2");
                                            button.AddAttribute(72, "ChildContent", (RenderFragment)(text => text.AddContent(73, Resource.Processing)));
                                            button.CloseComponent();
                                        }
                                        else
                                        {
                                            button.OpenComponent<MudText>(74);
                                            button.AddAttribute(75, "ChildContent", (RenderFragment)(text => text.AddContent(76, Resource.Save)));
                                            button.CloseComponent();
                                        }
                                    }));
                                    actions.CloseComponent();

                                    actions.OpenComponent<MudButton>(77);
                                    actions.AddAttribute(78, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                                    actions.AddAttribute(79, "ChildContent", (RenderFragment)(button => button.AddContent(80, Resource.Cancell)));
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
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs when the dialog opens and again after each successful save.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Parameters are assigned before this runs, so the ID passed by the caller is
            // available here.
            requestService_DetailViewModel_CreateAction.RequestServiceID = RequestServiceID;
            // Requests all product groups using the AllProductGroup index value and keeps only the
            // Data part of the response.
            ProductGroupList = (await _IProductGroupRepository.GetAllProductGroupAsync((int)ProductGroup_Index.ActiveIndexEnum.AllProductGroup)).Data;
        }

        /// <summary>
        /// The order of steps is: mark busy, make sure a group was picked, copy its ID, post, then
        /// either report success and close or report the error and stay open.
        /// </summary>
        public async Task OnValidSubmit_CreateActionAsync()
        {
            // Set before any await so the button can render disabled during the request.
            _processing = true;

            // This covers both never picking a group and clearing the text after picking one.
            if (_productGroupViewModel == null)
            {
                Snackbar.Clear();
                // Clear drops earlier messages so only the latest outcome shows, and the position
                // is set before each message.
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(message: Resource.ChoseProduct, severity: Severity.Error);
                _processing = false;
                return;
            }
            // Only the ID leaves the selection; the title and price are not sent.
            requestService_DetailViewModel_CreateAction.ProductGroupID = _productGroupViewModel.ProductGroupID; 



            // Posts the model carrying RequestServiceID, ProductGroupID and Count.
            var response = await _IRequestServiceRepository.AddRequestServiceDetail_Step8Async(requestService_DetailViewModel_CreateAction);
            if (response.Success == true)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(message: response.Message, severity: Severity.Success);

                // Reloads the group list and reassigns RequestServiceID before the dialog closes.
                await OnInitializedAsync();
                StateHasChanged();

                // The caller receives the same model instance that was posted.
                MudDialog.Close(DialogResult.Ok(requestService_DetailViewModel_CreateAction));
            }
            else
            {
                // On failure the dialog stays open with its inputs intact, so the user can change
                // them and retry.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(message: response.Message, severity: Severity.Error);
            }
            // Reached after both success and failure, which re-enables the button.
            _processing = false;
        }

        /// <summary>
        /// Ends the dialog as cancelled; nothing is posted.
        /// </summary>
        private void Cancel()
        {
            MudDialog.Cancel();
        }

        /// <summary>
        /// Backing store for the autocomplete selection; the public property below reads and writes
        /// this same field with no extra logic.
        /// </summary>
        ProductGroupViewModel _productGroupViewModel;
        public ProductGroupViewModel ProductGroupViewModel
        {
            get => _productGroupViewModel; set
            {
                _productGroupViewModel = value;
            }
        }

        /// <summary>
        /// Called by the autocomplete whenever its text changes.
        /// </summary>
        private async Task<IEnumerable<ProductGroupViewModel>> Search_productGroupAsync(string productGroupTitle, CancellationToken token)
        {
            // The one-millisecond delay makes the method actually await before filtering.
            await Task.Delay(1);
            // Only groups with a parent are offered, so top-level groups never appear. A null
            // search term becomes "", which every title contains, so an empty box lists all child
            // groups. Otherwise matching is a case-insensitive substring test; for example, "val"
            // matches "Ball Valve".
            return ProductGroupList.Where(x => x.ParentId != null)
                .Where(x => x.GroupTitle.ToString().Contains((productGroupTitle ?? ""), StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
