/*
 * Shows one step of a multi-step service-request wizard: a button that opens a dialog for adding a
 * detail row, an editable, filterable and paged table of the request's detail rows, and a
 * next-step button. On initialization it loads the customer's unfinished request and the full
 * product-group list from the repositories. The request's details become the table items, and the
 * product groups feed the autocomplete used in the row editor. Editing a row runs through the
 * table's preview, commit and cancel callbacks: preview copies the row into a shared edit-action
 * model, commit sends that model to the server and reloads, and cancel reloads from the server.
 * The request model and the active step are two-way parameters, pushed back to the parent through
 * their Changed callbacks.
 */
#pragma warning disable 1591

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.JSInterop;
    using MudBlazor;
    using MudBlazor.Charts;
    using MudBlazor.Interfaces;
    using MudBlazor.Interop;
    using MudBlazor.Utilities;
    using MileDor.ClientSide;
    using MileDor.ClientSide.Pages.Product.DTOs;
    using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
    using MileDor.ClientSide.Pages.ProductGroup;
    using MileDor.ClientSide.Pages.ProductGroup.DTOs;
    using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
    using MileDor.ClientSide.Pages.RequestService.DTOs;
    using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
    using MileDor.ClientSide.Resources;
    using MileDor.ClientSide.Shared;
    using MileDor.ClientSide.Utilities;
    using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    
    /// <summary>
    /// Holds no rendering markup of its own beyond BuildRenderTree, so every visual change happens
    /// there, and every data change happens through the repository calls in the methods below.
    /// </summary>
    public class RequestService_Create_Step5 : ComponentBase
    {
        /// <summary>
        /// Supplies the product-group list that backs both the autocomplete search and the lookup
        /// done when a row enters edit mode.
        /// </summary>
        [Inject] private IProductGroupRepository _IProductGroupRepository { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService MudDialogService { get; set; }
        [Inject] private AuthenticationStateProvider _AuthStateProvider { get; set; }
        /// <summary>
        /// Provides the three server calls used here: loading the unfinished request by customer,
        /// and editing one detail row.
        /// </summary>
        [Inject] private IRequestServiceRepository _IRequestServiceRepository { get; set; }
        [Inject] private IProductRepository _IProductRepository { get; set; }
        bool _processing;
        private RequestService_DetailViewModel_CreateAction requestService_DetailViewModel_CreateAction = new RequestService_DetailViewModel_CreateAction();
        /// <summary>
        /// Shared state for a single row edit: the preview callback fills it, the count field in
        /// the editing template writes into it, and the submit sends it. Only one row can be edited
        /// through it at a time.
        /// </summary>
        private RequestService_DetailViewModel_EditAction requestService_DetailViewModel_EditAction = new RequestService_DetailViewModel_EditAction();
        private RequestService_DetailViewModel RequestService_DetailViewModel = new RequestService_DetailViewModel();
        //----------
        // Events of table
        private List<string> editEvents = new();
        /// <summary>
        /// Bound to the toolbar search box and read by FilterFunc on every filter pass; an empty or
        /// whitespace value shows all rows.
        /// </summary>
        private string searchString = "";
        private HashSet<RequestService_DetailViewModel> selectedItems1 = new HashSet<RequestService_DetailViewModel>();
        /// <summary>
        /// Passed to the table as the position of the apply and cancel buttons in edit mode.
        /// </summary>
        private TableApplyButtonPosition applyButtonPosition = TableApplyButtonPosition.End;
        private TableEditButtonPosition editButtonPosition = TableEditButtonPosition.End;
        private TableEditTrigger editTrigger = TableEditTrigger.EditButton;
        /// <summary>
        /// Two-way bound to the table's SelectedItem, so it follows the row the user last clicked.
        /// </summary>
        private RequestService_DetailViewModel selectedItem1 = null;
        private RequestService_DetailViewModel RequestService_DetailViewModelBeforeEdit;
        /// <summary>
        /// The table's item source. It is replaced as a whole on each successful reload, and the
        /// row-number column is computed from positions in this sequence.
        /// </summary>
        private IEnumerable<RequestService_DetailViewModel> RequestService_DetailViewModels = new List<RequestService_DetailViewModel>();
        //----------
        // for info row that show at bottom
        private string infoFormat = Resource.CountOfAllRecord + "{all_items}";

        /// <summary>
        /// The integer first argument of every builder call is a sequence number that the renderer
        /// uses to match frames between renders. Each call site must keep its number, and numbers
        /// must rise within a block; reusing or reordering them can make the diff reuse the wrong
        /// frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTooltip>(0);
            builder.AddComponentParameter(1, "Text", Resource.ChooseInstaltionService);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(tooltipBuilder =>
            {
                tooltipBuilder.OpenComponent<MudButton>(3);
                tooltipBuilder.AddComponentParameter(4, "Color", Color.Primary);
                // The request ID is read when the button is clicked, not when it is rendered, so
                // it reflects the model as it stands after any reload.
                tooltipBuilder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog_Create(RequestServiceViewModel.RequestServiceID)));
                tooltipBuilder.AddComponentParameter(6, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<MudIcon>(7);
                    buttonBuilder.AddComponentParameter(8, "Icon", Icons.Material.Filled.Add);
                    buttonBuilder.CloseComponent();
                    buttonBuilder.AddMarkupContent(9, " ");
                    buttonBuilder.AddContent(10, Resource.ChooseInstaltionService);
                }));
                tooltipBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Table of detail rows. It filters through FilterFunc, shows inline editing through
            // the edit button, and uses an external MudPagination in PagerContent for page
            // navigation.
            builder.OpenComponent<MudTable<RequestService_DetailViewModel>>(12);
            builder.AddComponentParameter(13, "Breakpoint", Breakpoint.Sm);
            builder.AddComponentParameter(14, "Items", RequestService_DetailViewModels);
            builder.AddComponentParameter(15, "Dense", false);
            builder.AddComponentParameter(16, "Hover", true);
            builder.AddComponentParameter(17, "ReadOnly", false);
            builder.AddComponentParameter(18, "CanCancelEdit", true);
            builder.AddComponentParameter(19, "Filter", new Func<RequestService_DetailViewModel, bool>(FilterFunc));
            builder.AddComponentParameter(20, "SortLabel", Resource.SortBy);
            builder.AddComponentParameter(21, "CommitEditTooltip", Resource.Save);
            builder.AddComponentParameter(22, "CancelEditTooltip", Resource.Cancell);
            // With unsorted state disallowed, the sort labels toggle only between ascending and
            // descending.
            builder.AddAttribute(23, "AllowUnsorted", false);
            // Shows a fixed success message as soon as the commit button is clicked. The server's
            // own result is reported separately by OnValidSubmit_EditActionAsync, which runs from
            // RowEditCommit.
            builder.AddComponentParameter(24, "OnCommitEditClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Snackbar.Add(Resource.EditActionSucceded, Severity.Normal); }));
            // Fires when a row enters edit mode and loads that row's values into the edit-action
            // model and the autocomplete selection.
            builder.AddComponentParameter(25, "RowEditPreview", new Action<object>(SetRequestService_DetailIDBeforeSendTheModelToTheServer));
            // Cancelling an edit reloads everything from the server instead of restoring a saved
            // copy.
            builder.AddComponentParameter(26, "RowEditCancel", new Action<object>(ResetItemToOriginalValues));
            builder.AddComponentParameter(27, "RowEditCommit", new Action<object>(ItemHasBeenCommitted));
            // Lets the user move to another row while one is being edited; the edit-action model
            // is then refilled by the next preview.
            builder.AddComponentParameter(28, "IsEditRowSwitchingBlocked", false);
            builder.AddComponentParameter(29, "ApplyButtonPosition", applyButtonPosition);
            builder.AddComponentParameter(30, "EditButtonPosition", TableEditButtonPosition.End);
            builder.AddComponentParameter(31, "EditTrigger", TableEditTrigger.EditButton);
            builder.AddComponentParameter(32, "SelectedItem", selectedItem1);
            // Stores the clicked row; the callback also triggers a re-render of this component.
            builder.AddComponentParameter(33, "SelectedItemChanged", EventCallback.Factory.Create<RequestService_DetailViewModel>(this, value => { selectedItem1 = value; }));
            builder.AddComponentParameter(34, "ToolBarContent", (RenderFragment)(toolBarBuilder =>
            {
                toolBarBuilder.OpenComponent<MudTextField<string>>(35);
                toolBarBuilder.AddComponentParameter(36, "Placeholder", "Search");
                toolBarBuilder.AddComponentParameter(37, "Adornment", Adornment.Start);
                toolBarBuilder.AddComponentParameter(38, "AdornmentIcon", Icons.Material.Filled.Search);
                toolBarBuilder.AddComponentParameter(39, "IconSize", Size.Medium);
                toolBarBuilder.AddComponentParameter(40, "Class", "mt-0");
                toolBarBuilder.AddComponentParameter(41, "Value", searchString);
                // Each change stores the new text. The callback's re-render makes the table run
                // FilterFunc again, so filtering follows the search box.
                toolBarBuilder.AddComponentParameter(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { searchString = value; }));
                toolBarBuilder.CloseComponent();
            }));
            builder.AddComponentParameter(43, "HeaderContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<MudTh>(44);
                headerBuilder.AddComponentParameter(45, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.AddContent(46, Resource.Row);
                }));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudTh>(48);
                headerBuilder.AddComponentParameter(49, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<RequestService_DetailViewModel>>(50);
                    // Sorts this column by the product-group title of each row.
                    thBuilder.AddComponentParameter(51, "SortBy", new Func<RequestService_DetailViewModel, object>(x => x.ProductGroup.GroupTitle));
                    thBuilder.AddComponentParameter(52, "ChildContent", (RenderFragment)(labelBuilder =>
                    {
                        labelBuilder.OpenComponent<MudTooltip>(53);
                        labelBuilder.AddComponentParameter(54, "Text", Resource.ProductNameToInstall);
                        labelBuilder.AddComponentParameter(55, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.AddContent(56, Resource.ProductName);
                        }));
                        labelBuilder.CloseComponent();
                    }));
                    thBuilder.CloseComponent();
                }));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudTh>(58);
                headerBuilder.AddComponentParameter(59, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<RequestService_DetailViewModel>>(60);
                    // Gives the count column an initial ascending sort, so rows first appear
                    // ordered by count.
                    thBuilder.AddComponentParameter(61, "InitialDirection", SortDirection.Ascending);
                    thBuilder.AddComponentParameter(62, "SortBy", new Func<RequestService_DetailViewModel, object>(x => x.Count));
                    thBuilder.AddComponentParameter(63, "ChildContent", (RenderFragment)(labelBuilder =>
                    {
                        labelBuilder.OpenComponent<MudTooltip>(64);
                        labelBuilder.AddComponentParameter(65, "Text", Resource.ProductCountToInstall);
                        labelBuilder.AddComponentParameter(66, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.AddContent(67, Resource.Count);
                        }));
                        labelBuilder.CloseComponent();
                    }));
                    thBuilder.CloseComponent();
                }));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudTh>(69);
                headerBuilder.AddComponentParameter(70, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<RequestService_DetailViewModel>>(71);
                    thBuilder.AddComponentParameter(72, "SortBy", new Func<RequestService_DetailViewModel, object>(x => x.ProductRequestServicePrice_Copy));
                    thBuilder.AddComponentParameter(73, "ChildContent", (RenderFragment)(labelBuilder =>
                    {
                        labelBuilder.OpenComponent<MudTooltip>(74);
                        labelBuilder.AddComponentParameter(75, "Text", Resource.UniqPriceToInstallThisProduct);
                        labelBuilder.AddComponentParameter(76, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.AddContent(77, Resource.UniqPrice);
                        }));
                        labelBuilder.CloseComponent();
                    }));
                    thBuilder.CloseComponent();
                }));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudTh>(79);
                headerBuilder.AddComponentParameter(80, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<RequestService_DetailViewModel>>(81);
                    thBuilder.AddComponentParameter(82, "SortBy", new Func<RequestService_DetailViewModel, object>(x => x.TotalRow_RequestService_Detail));
                    thBuilder.AddComponentParameter(83, "ChildContent", (RenderFragment)(labelBuilder =>
                    {
                        labelBuilder.OpenComponent<MudTooltip>(84);
                        labelBuilder.AddComponentParameter(85, "Text", Resource.TotalPriceForThisRow_Service);
                        labelBuilder.AddComponentParameter(86, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.AddContent(87, Resource.TotalPrice);
                        }));
                        labelBuilder.CloseComponent();
                    }));
                    thBuilder.CloseComponent();
                }));
                headerBuilder.CloseComponent();
            }));
            builder.AddComponentParameter(88, "RowTemplate", (RenderFragment<RequestService_DetailViewModel>)(context => rowBuilder =>
            {
                rowBuilder.OpenComponent<MudTd>(89);
                rowBuilder.AddComponentParameter(90, "DataLabel", Resource.Row);
                rowBuilder.AddComponentParameter(91, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    // Row number is the 1-based position of the item in the unfiltered, unsorted
                    // item list, not its place in the displayed order. For example, with items [A,
                    // B, C] sorted so that C comes first, C still shows 3. The sequence is copied
                    // into a list for every cell rendered.
                    tdBuilder.AddContent(92, RequestService_DetailViewModels.ToList().IndexOf(context) + 1);
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(94);
                rowBuilder.AddComponentParameter(95, "DataLabel", Resource.ProductName);
                rowBuilder.AddComponentParameter(96, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    // Reads the title through the row's ProductGroup navigation object, the same
                    // value used for sorting and filtering.
                    tdBuilder.AddContent(97, context.ProductGroup.GroupTitle);
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(99);
                rowBuilder.AddComponentParameter(100, "DataLabel", Resource.Count);
                rowBuilder.AddComponentParameter(101, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    tdBuilder.AddContent(102, context.Count);
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(104);
                rowBuilder.AddComponentParameter(105, "DataLabel", Resource.UniqPrice);
                rowBuilder.AddComponentParameter(106, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    tdBuilder.AddContent(107, context.ProductRequestServicePrice_Copy);
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(109);
                rowBuilder.AddComponentParameter(110, "DataLabel", Resource.TotalPrice);
                rowBuilder.AddComponentParameter(111, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    tdBuilder.AddContent(112, context.TotalRow_RequestService_Detail);
                }));
                rowBuilder.CloseComponent();
            }));
            builder.AddComponentParameter(113, "RowEditingTemplate", (RenderFragment<RequestService_DetailViewModel>)(context => rowBuilder =>
            {
                rowBuilder.OpenComponent<MudTd>(114);
                rowBuilder.AddComponentParameter(115, "DataLabel", Resource.Row);
                rowBuilder.AddComponentParameter(116, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    tdBuilder.AddContent(117, RequestService_DetailViewModels.ToList().IndexOf(context) + 1);
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(119);
                rowBuilder.AddComponentParameter(120, "DataLabel", Resource.ProductName);
                rowBuilder.AddComponentParameter(121, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    // The selection is bound to _productGroupViewModel, which the preview callback
                    // sets from the row's ProductGroupID. At submit, its ProductGroupID is written
                    // into the edit-action model.
                    tdBuilder.OpenComponent<MudAutocomplete<ProductGroupViewModel>>(122);
                    tdBuilder.AddComponentParameter(123, "Label", Resource.SelectYourProductGroupToInstall);
                    tdBuilder.AddComponentParameter(124, "Immediate", true);
                    // Matching runs against the in-memory ProductGroupList, so no server call
                    // happens while typing.
                    tdBuilder.AddComponentParameter(125, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<ProductGroupViewModel>>>(Search_productGroupAsync));
                    // Display text is the group title, a fixed separator text and the unit price.
                    // For example, a title "X" with price 5000 shows as "X", then the separator,
                    // then "5000". A null selection shows as empty.
                    tdBuilder.AddComponentParameter(126, "ToStringFunc", new Func<ProductGroupViewModel, string>(e => e == null ? null : e.GroupTitle + " فی: " + e.ProductRequestServicePrice.ToString()));
                    // Clearing the text resets the selected value to null.
                    tdBuilder.AddComponentParameter(127, "ResetValueOnEmptyText", true);
                    tdBuilder.AddComponentParameter(128, "AdornmentIcon", Icons.Material.Filled.Search);
                    tdBuilder.AddComponentParameter(129, "AdornmentColor", Color.Primary);
                    tdBuilder.AddComponentParameter(130, "Required", true);
                    tdBuilder.AddComponentParameter(131, "Value", _productGroupViewModel);
                    tdBuilder.AddComponentParameter(132, "ValueChanged", EventCallback.Factory.Create<ProductGroupViewModel>(this, value => { _productGroupViewModel = value; }));
                    tdBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(134);
                rowBuilder.AddComponentParameter(135, "DataLabel", Resource.Count);
                rowBuilder.AddComponentParameter(136, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    // Bound to the edit-action model, not to the row itself, so the row's own
                    // Count stays unchanged until the table reloads after a successful submit. The
                    // minimum accepted value is 1.
                    tdBuilder.OpenComponent<MudNumericField<int>>(137);
                    tdBuilder.AddComponentParameter(138, "Min", 1);
                    tdBuilder.AddComponentParameter(139, "Required", true);
                    tdBuilder.AddComponentParameter(140, "Value", requestService_DetailViewModel_EditAction.Count);
                    tdBuilder.AddComponentParameter(141, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { requestService_DetailViewModel_EditAction.Count = value; }));
                    tdBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(143);
                rowBuilder.AddComponentParameter(144, "DataLabel", Resource.UniqPrice);
                rowBuilder.AddComponentParameter(145, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    // Unit price and total are shown read-only from the row and are not
                    // recalculated while editing; new values appear only after the reload that
                    // follows a submit.
                    tdBuilder.AddContent(146, context.ProductRequestServicePrice_Copy);
                }));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(148);
                rowBuilder.AddComponentParameter(149, "DataLabel", Resource.TotalPrice);
                rowBuilder.AddComponentParameter(150, "ChildContent", (RenderFragment)(tdBuilder =>
                {
                    tdBuilder.AddContent(151, context.TotalRow_RequestService_Detail);
                }));
                rowBuilder.CloseComponent();
            }));
            builder.AddComponentParameter(152, "FooterContent", (RenderFragment)(footerBuilder =>
            {
                // Footer pager with default settings, separate from the one in PagerContent.
                footerBuilder.OpenComponent<MudTablePager>(153);
                footerBuilder.CloseComponent();
            }));
            // Replaces the table's edit button with a small icon button. The click action and
            // disabled state come from the table through the button context.
            builder.AddComponentParameter(154, "EditButtonContent", (RenderFragment<MudBlazorFix.EditButtonContext>)(button => editBuilder =>
            {
                editBuilder.OpenComponent<MudIconButton>(155);
                editBuilder.AddComponentParameter(156, "Size", Size.Small);
                editBuilder.AddComponentParameter(157, "Icon", Icons.Material.Outlined.Edit);
                editBuilder.AddComponentParameter(158, "Class", "pa-0");
                editBuilder.AddComponentParameter(159, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, button.ButtonAction));
                editBuilder.AddComponentParameter(160, "Disabled", button.ButtonDisabled);
                editBuilder.CloseComponent();
            }));
            builder.AddComponentParameter(161, "PagerContent", (RenderFragment)(pagerBuilder =>
            {
                pagerBuilder.OpenComponent<MudTablePager>(162);
                pagerBuilder.AddComponentParameter(163, "Style", "font-family: Samim-FD !important");
                // Hides the built-in page buttons, so this pager shows only the rows-per-page
                // selector and the info text, and navigation comes from the MudPagination below.
                pagerBuilder.AddComponentParameter(164, "HidePagination", true);
                pagerBuilder.AddComponentParameter(165, "RowsPerPageString", Resource.RowsPerPageString);
                // Rows-per-page choices; the selected value is the RowsPerPage used in the
                // page-count formula.
                pagerBuilder.AddComponentParameter(166, "PageSizeOptions", new int[] { 10, 25, 50, 100 });
                pagerBuilder.AddComponentParameter(167, "InfoFormat", infoFormat ?? "");
                pagerBuilder.AddComponentParameter(168, "HorizontalAlignment", HorizontalAlignment.Left);
                pagerBuilder.CloseComponent();

                pagerBuilder.OpenElement(170, "div");
                pagerBuilder.AddAttribute(171, "class", "d-flex flex-column align-center ");
                pagerBuilder.AddAttribute(172, "dir", "ltr");
                pagerBuilder.AddAttribute(173, "style", "font-family: Samim-FD");
                pagerBuilder.OpenComponent<MudPagination>(174);
                pagerBuilder.AddComponentParameter(175, "Style", "font-family: Samim-FD");
                // MudPagination reports 1-based page numbers, and PageChanged converts them for
                // the table.
                pagerBuilder.AddComponentParameter(176, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
                pagerBuilder.AddComponentParameter(177, "ShowNextButton", false);
                pagerBuilder.AddComponentParameter(178, "ShowPreviousButton", false);
                // Page count is ceiling division of the filtered row count by rows per page. For
                // example, 23 rows at 10 per page gives (23 + 9) / 10 = 3, 20 rows gives 29 / 10 =
                // 2, and 0 rows gives 0. It relies on _table, which the reference capture below
                // assigns.
                pagerBuilder.AddComponentParameter(179, "Count", (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
                pagerBuilder.AddComponentParameter(180, "Class", "pa-4");
                pagerBuilder.CloseComponent();
                pagerBuilder.CloseElement();
            }));
            // Stores the table instance so PageChanged and the page-count formula can call into
            // it.
            builder.AddComponentReferenceCapture(181, value => { _table = (MudTable<RequestService_DetailViewModel>)value; });
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(183);
            // Disabled while GoNextStep is running, which stops repeated clicks during the parent
            // callback.
            builder.AddComponentParameter(184, "Disabled", _processingNextBtn);
            builder.AddComponentParameter(185, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoNextStep()));
            builder.AddComponentParameter(186, "ButtonType", ButtonType.Button);
            builder.AddComponentParameter(187, "Width", "64px");
            builder.AddComponentParameter(188, "Height", "64px");
            builder.AddComponentParameter(189, "Variant", Variant.Filled);
            builder.AddComponentParameter(190, "Color", Color.Primary);
            builder.AddComponentParameter(191, "Class", "ml-auto mt-5");
            builder.AddComponentParameter(192, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                // While processing, it shows a spinner and the processing text, then returns early
                // so the next-step label is not rendered as well.
                if (_processingNextBtn)
                {
                    buttonBuilder.OpenComponent<MudProgressCircular>(193);
                    buttonBuilder.AddComponentParameter(194, "Class", "ms-n1");
                    buttonBuilder.AddComponentParameter(195, "Size", Size.Small);
                    buttonBuilder.AddComponentParameter(196, "Indeterminate", true);
                    buttonBuilder.CloseComponent();
                    buttonBuilder.OpenComponent<MudText>(198);
                    buttonBuilder.AddComponentParameter(199, "Class", "ms-2");
                    buttonBuilder.AddComponentParameter(200, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(201, Resource.Processing);
                    }));
                    buttonBuilder.CloseComponent();
                    return;
                }
                buttonBuilder.OpenComponent<MudText>(202);
                buttonBuilder.AddComponentParameter(203, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(204, Resource.NextStep);
                }));
                buttonBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Must carry a CustomerID before initialization, because GetDataFromServerAsync reads it.
        /// On a successful load it is replaced by the server's copy.
        /// </summary>
        [Parameter] public RequestServiceViewModel RequestServiceViewModel { get; set; }
        [Parameter] public EventCallback<RequestServiceViewModel> RequestServiceViewModelChanged { get; set; }
        private async Task OnRequestServiceViewModelChanged()
        {
            await RequestServiceViewModelChanged.InvokeAsync(RequestServiceViewModel);
        }
        // for stepper , defualt ActiveShowingStep =1 which step should be showed to user
        [Parameter] public int ActiveStep { get; set; }
        /// <summary>
        /// The parent receives the new step value through this callback in GoNextStep.
        /// </summary>
        [Parameter] public EventCallback<int> ActiveStepChanged { get; set; }
        private async Task OnActiveStepChanged()
        {
            await ActiveStepChanged.InvokeAsync(ActiveStep);
        }
        /// <summary>
        /// Assigned by the component reference capture in BuildRenderTree; it is null until the
        /// table has been created.
        /// </summary>
        MudTable<RequestService_DetailViewModel> _table;
        /// <summary>
        /// Converts the 1-based page from MudPagination to the table's 0-based index; selecting
        /// page 2 navigates to index 1.
        /// </summary>
        private void PageChanged(int i)
        {
            _table.NavigateTo(i - 1);
        }
        /// <summary>
        /// In-memory source for the autocomplete search and for the lookup made when a row enters
        /// edit mode. It stays empty until the product-group load succeeds.
        /// </summary>
        public List<ProductGroupViewModel> ProductGroupList = new List<ProductGroupViewModel>();
        /// <summary>
        /// Makes two server calls in sequence. When the request load fails, the previous model and
        /// table items stay as they were. On success, the parent is notified before the table items
        /// are replaced. Called on initialization, on edit cancel, after the create dialog closes,
        /// and, through OnInitializedAsync, after a successful edit.
        /// </summary>
        public async Task GetDataFromServerAsync()
        {
            ApiResponse<RequestServiceViewModel> responseRequestService = await _IRequestServiceRepository.GetRequestServiceByCustomerIDThatIsNotFinalyAsync(RequestServiceViewModel.CustomerID);
            if (responseRequestService.Success)
            {
                RequestServiceViewModel = responseRequestService.Data;
                // Keeps the parent's copy of the request in step with the one just loaded, so
                // later wizard steps see the same request ID and details.
                await RequestServiceViewModelChanged.InvokeAsync(RequestServiceViewModel);
                RequestService_DetailViewModels = RequestServiceViewModel.RequestService_Details;
            }
            // get data productgroup to show
            ApiResponse<List<ProductGroupViewModel>> responseProductGroup = await _IProductGroupRepository.GetAllProductGroupAsync((int)ProductGroup_Index.ActiveIndexEnum.AllProductGroup);
            // A failed response leaves the previous list in place, and no message is shown.
            if (responseProductGroup.Success)
            {
                ProductGroupList = responseProductGroup.Data;
            }
        }
        /// <summary>
        /// Loads both the request and the product groups before the first meaningful render; the
        /// table starts empty until this completes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await GetDataFromServerAsync();
        }
        private void ClearEventLog()
        {
            editEvents.Clear();
        }
        // this function modified for to when get the instance of tuples from server can see the UI the productgroup displays in automcomplete
        private void SetRequestService_DetailIDBeforeSendTheModelToTheServer(object obj_RequestService_DetailViewModel)
        {
            // Resets the selection first so that a row without a product group opens with an empty
            // autocomplete. SingleOrDefault yields null when no group in the list matches, and
            // throws if more than one matches.
            ProductGroupViewModel = new ProductGroupViewModel();
            if (((RequestService_DetailViewModel)obj_RequestService_DetailViewModel).ProductGroupID.HasValue)
            {
                ProductGroupViewModel = ProductGroupList.SingleOrDefault(p => p.ProductGroupID == ((RequestService_DetailViewModel)obj_RequestService_DetailViewModel).ProductGroupID.Value);
            }
            // set requestService_DetailViewModel_EditAction instnace before send this instance to server 
            requestService_DetailViewModel_EditAction.ProductGroupID = ((RequestService_DetailViewModel)obj_RequestService_DetailViewModel).ProductGroupID.Value;
            // The detail ID tells the server which row to update.
            requestService_DetailViewModel_EditAction.RequestService_DetailID = ((RequestService_DetailViewModel)obj_RequestService_DetailViewModel).RequestService_DetailID;
            // Copies the current count so the numeric field opens at the row's existing value.
            requestService_DetailViewModel_EditAction.Count = ((RequestService_DetailViewModel)obj_RequestService_DetailViewModel).Count;
        }
        // run this function when CommitChanged event raised
        private async void ItemHasBeenCommitted(object RequestService_DetailViewModel)
        {
            // The table's callback type is Action<object>, so this handler is async void and the
            // table does not wait for the server round trip.
            await OnValidSubmit_EditActionAsync();
        }
        /// <summary>
        /// Discards the edit by reloading the request from the server. The values typed during
        /// editing lived only in the edit-action model and the autocomplete selection.
        /// </summary>
        private async void ResetItemToOriginalValues(object RequestService_DetailViewModel)
        {
            await GetDataFromServerAsync();
            // Needed because this async void handler is not an event callback, so the framework
            // does not re-render on its own after the await.
            StateHasChanged();
        }
        // قیان اینکه آیا دیتا در جستجو با رشته مربوطه در ابن قسمت پیدا شده است یا نه، دیتا رو برامیگاداند  true or false مقدار
        private bool FilterFunc(RequestService_DetailViewModel RequestService_DetailViewModel)
        {
            // An empty or whitespace search matches every row.
            if (string.IsNullOrWhiteSpace(searchString))
            {
                return true;
            }
            // Case-insensitive substring match on the group title; searching "cam" matches a title
            // "Camera".
            if (RequestService_DetailViewModel.ProductGroup.GroupTitle.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
        //----------------------------
        private ProductGroupViewModel _productGroupViewModel;
        /// <summary>
        /// Wraps the same field the autocomplete binds to, so the preview callback and the submit
        /// work on the same selection the user sees.
        /// </summary>
        public ProductGroupViewModel ProductGroupViewModel
        {
            get { return _productGroupViewModel; }
            set { _productGroupViewModel = value; }
        }

        /// <summary>
        /// Task.Delay(1) makes the method yield once before returning. A null search text is
        /// treated as empty, which matches every group.
        /// </summary>
        private async Task<IEnumerable<ProductGroupViewModel>> Search_productGroupAsync(string productGroupTitle, CancellationToken token)
        {
            await Task.Delay(1);
            return ProductGroupList.Where(x => x.GroupTitle.Contains((productGroupTitle ?? ""), StringComparison.InvariantCultureIgnoreCase));
        }
        /// <summary>
        /// Sends the edit-action model to the server. On success it shows the server's message and
        /// reloads the request and product groups; on failure it shows the server's message as an
        /// error and does not reload.
        /// </summary>
        public async Task OnValidSubmit_EditActionAsync()
        {
            _processing = true;
            // Uses the current autocomplete selection, so a group changed in the editor overrides
            // the ID copied during preview.
            requestService_DetailViewModel_EditAction.ProductGroupID = ProductGroupViewModel.ProductGroupID;
            ApiResponse<List<RequestService_DetailViewModel>> response = await _IRequestServiceRepository.EditRequestServiceDetail_Step8Async(requestService_DetailViewModel_EditAction);
            if (response.Success)
            {
                Snackbar.Clear();
                // The position is set on the shared snackbar configuration, so it also applies to
                // snackbars shown after this one.
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(message: response.Message, configure: null, severity: Severity.Success);
                // Reuses the initialization path to reload the request details and the
                // product-group list.
                await OnInitializedAsync();
                StateHasChanged();
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(message: response.Message, configure: null, severity: Severity.Error);
            }
            _processing = false;
        }
        /// <summary>
        /// Opens the create-detail dialog for the given request and waits for it to close; the
        /// table is reloaded only when the dialog was not canceled.
        /// </summary>
        private async Task OpenDialog_Create(System.Guid requestServiceID)
        {

            var parameters = new DialogParameters<DialogRequestServiceDetail_Create>();
            // pass data to page 
            parameters.Add(x => x.RequestServiceID, requestServiceID);
            var options = new DialogOptions()
            {
                CloseButton = true,
                CloseOnEscapeKey = true,
                MaxWidth = MaxWidth.Large,
            };
            // No title is passed, and the dialog gets its request ID through the typed parameters.
            var dialog = MudDialogService.Show<DialogRequestServiceDetail_Create>(null, parameters, options);
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                await GetDataFromServerAsync();
                StateHasChanged();
            }
        }
        bool _processingNextBtn = false;
        /// <summary>
        /// Moves the wizard to step 6 by setting ActiveStep and notifying the parent, without
        /// saving anything. The button stays disabled only while the parent's callback is running.
        /// </summary>
        public async Task GoNextStep()
        {
            _processingNextBtn = true;
            ActiveStep = 6;
            await ActiveStepChanged.InvokeAsync(ActiveStep);
            _processingNextBtn = false;
        }
    }
}
