/*
 * A Blazor page at /paymentInfo, gated by a custom permission attribute, that lists payment-info
 * records in a MudTable built by hand in BuildRenderTree rather than in markup. On initialization
 * it fetches every record through the injected repository into PaymentInfoViewModelIEnumerable.
 * The table then filters that list in memory with the search box text, sorts it by any column, and
 * pages it through a separate MudPagination that reaches the table through the captured _table
 * reference. The create, edit and delete buttons each open a MudBlazor dialog, and any result that
 * is not a cancel reloads the whole list from the server and re-renders. The shared _loading flag
 * drives the table's progress indicator while a load runs.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MudBlazor;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.DTOs;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Utilities;
using System.Net.Http;
using System.Security.Cryptography;
using System.Dynamic;
using MudBlazor.Extensions;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository.Interfaces;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo
{
    [CustomAuthorize(PermissionEnum.PaymentInfoManagement)]
    [Route("/paymentInfo")]
    
    public class MubBlazorPaymentInfoIndex : ComponentBase
    {

        #region" --------------- [ پراپرتی های مورد نیاز ] ---------------"

        /// <summary>
        /// Data source for the page; LoadDataFromServer is the only place it is called, and it
        /// always fetches the full list, never a single record.
        /// </summary>
        [Inject]
        private IPaymentInfoRepository _IPaymentInfoRepository { get; set; }
        /// <summary>
        /// Used only to report a failed load, so an unsuccessful repository result shows as a toast
        /// rather than in the Error block.
        /// </summary>
        [Inject] 
        private MudBlazor.ISnackbar Snackbar { get; set; }
        /// <summary>
        /// Opens the create, edit and delete dialogs; each caller awaits the dialog's Result, so
        /// the method resumes only after the dialog closes.
        /// </summary>
        [Inject]
        private IDialogService MudDialogService { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }

        private IEnumerable<string> options { get; set; } = new HashSet<string>();
        /// <summary>
        /// Full server list that the table filters, sorts and pages in memory. It is replaced
        /// wholesale on each successful load and starts as an empty list, so the table can render
        /// before data arrives.
        /// </summary>
        public IEnumerable<PaymentInfoViewModel> PaymentInfoViewModelIEnumerable = new List<PaymentInfoViewModel>();
        /// <summary>
        /// Current search box text, written by the text field's ValueChanged callback and read by
        /// FilterFunc1 for every row on every filter pass.
        /// </summary>
        private string searchString1 = "";

        /// <summary>
        /// The resource label is joined with MudBlazor's {all_items} placeholder, which the pager
        /// replaces with the total item count, so the pager shows the label followed by the number.
        /// </summary>
        private string infoFormat = Resources.Resource.CountOfAllRecord + "{all_items}";

        public HashSet<PaymentInfoViewModel> selectedItems = new HashSet<PaymentInfoViewModel>();

        /// <summary>
        /// True while a load is running; it is passed to the table's Loading parameter, so the
        /// table shows its progress bar until the flag is cleared.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Filled with the exception message when the initial load throws; BuildRenderTree prints
        /// it in bold above the add button.
        /// </summary>
        public string Error { get; set; } = ""; // اگر خطایی باشد، نمایش داده می شود

        #endregion

        #region" --------------- [ توابع نیاز ] ---------------"

        /// <summary>
        /// Set by the component reference capture on the table; PageChanged and the pagination
        /// Count both read it.
        /// </summary>
        MudTable<PaymentInfoViewModel> _table;

        /// <summary>
        /// MudPagination reports pages starting at 1, while NavigateTo takes a zero-based index, so
        /// selecting page 3 moves the table to index 2.
        /// </summary>
        private void PageChanged(int i)
        {
            _table.NavigateTo(i - 1);
        }
        // quick filter
        private bool FilterFunc1(PaymentInfoViewModel element) => FilterFunc(element, searchString1, options);

        /// <summary>
        /// Matching rule for one row: a null, empty or whitespace search shows every row; otherwise
        /// the row stays only if its name contains the search text, ignoring case. For example,
        /// "ca" matches "Card" and "Cash".
        /// </summary>
        private bool FilterFunc(PaymentInfoViewModel element, string searchString, IEnumerable<string> options)
        {

            if (string.IsNullOrWhiteSpace(searchString))
                return true;

            // ToString lets the name value be compared as text whatever its type.
            if (element.PaymentInfoName.PaymentInfoName_Value.ToString().Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            
            return false;
        }

            #endregion

        #region" --------------- [ کد های اجرایی ] ---------------"
        /// <summary>
        /// Builds the page by hand: the page title, the error text, the add button under
        /// AuthorizeView, then the table with toolbar, headers, rows and pager. Each sequence
        /// number is fixed for its source position so Blazor's diff can match frames between
        /// renders. The numbers must not be generated at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Resources.Resource.PaymentInfoManagement)));
            builder.CloseComponent();

            if (Error != null)
            {
                builder.OpenElement(3, "b");
                builder.AddContent(4, Error);
                builder.CloseElement();
            }

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-5");
            builder.OpenComponent<AuthorizeView>(7);
            // AuthorizeView renders its Authorized content only for users in the given role. The
            // role is the string form of the PaymentInfoCreate permission, so only users holding
            // that permission see the add button.
            builder.AddComponentParameter(8, "Roles", PermissionEnum.PaymentInfoCreate.ToIntAsString());
            builder.AddAttribute(9, "Authorized", (RenderFragment<AuthenticationState>)(authState => addButton =>
            {
                addButton.OpenComponent<MudIconButton>(10);
                addButton.AddComponentParameter(11, "Color", Color.Primary);
                addButton.AddComponentParameter(12, "Icon", Icons.Material.Filled.Add);
                // The add button opens the create dialog; a confirmed create reloads the list.
                addButton.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialogPaymentInfoViewModel_Create));
                addButton.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // When a load returns null Data, the table is left out of the page entirely instead of
            // being rendered empty.
            if (PaymentInfoViewModelIEnumerable != null)
            {
                builder.OpenComponent<MudTable<PaymentInfoViewModel>>(14);
                builder.AddComponentParameter(15, "Loading", _loading);
                builder.AddComponentParameter(16, "Items", PaymentInfoViewModelIEnumerable);
                // The table calls FilterFunc1 for each item whenever it renders, so a change to
                // searchString1 filters the rows again without another server call.
                builder.AddComponentParameter(17, "Filter", new Func<PaymentInfoViewModel, bool>(FilterFunc1));
                builder.AddComponentParameter(18, "SelectOnRowClick", true);
                builder.AddComponentParameter(19, "SortLabel", Resources.Resource.OrderByPlaceHolder);
                builder.AddComponentParameter(20, "Hover", true);
                builder.AddComponentParameter(21, "Striped", true);
                builder.AddComponentParameter(22, "Style", "font-family: Samim-FD !important");
                builder.AddComponentParameter(23, "Breakpoint", Breakpoint.Sm);
                builder.AddComponentParameter(24, "LoadingProgressColor", Color.Info);

                builder.AddAttribute(25, "ToolBarContent", (RenderFragment)(toolBar =>
                {
                    toolBar.OpenComponent<MudText>(26);
                    toolBar.AddComponentParameter(27, "Style", "font-family: Samim-FD !important");
                    toolBar.AddComponentParameter(28, "Typo", Typo.h6);
                    toolBar.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, Resources.Resource.PaymentInfoManagement)));
                    toolBar.CloseComponent();

                    toolBar.OpenComponent<MudSpacer>(32);
                    toolBar.CloseComponent();

                    toolBar.OpenComponent<MudTextField<string>>(34);
                    toolBar.AddComponentParameter(35, "Placeholder", Resources.Resource.SearchPlaceHolder);
                    toolBar.AddComponentParameter(36, "Adornment", Adornment.Start);
                    toolBar.AddComponentParameter(37, "AdornmentIcon", Icons.Material.Filled.Search);
                    toolBar.AddComponentParameter(38, "IconSize", Size.Medium);
                    toolBar.AddComponentParameter(39, "Class", "mt-0");
                    // Value and ValueChanged together form a two-way binding. The callback is
                    // created with this as receiver, so assigning searchString1 also re-renders
                    // the page and the new filter takes effect.
                    toolBar.AddComponentParameter(40, "Value", searchString1);
                    toolBar.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString1 = value));
                    toolBar.CloseComponent();
                }));

                builder.AddAttribute(42, "HeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudTh>(43);
                    header.AddAttribute(44, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<PaymentInfoViewModel>>(45);
                        th.AddComponentParameter(46, "Enabled", true);
                        // The ID column can be sorted but has no initial direction; the other
                        // sortable columns start ascending when first clicked.
                        th.AddComponentParameter(47, "SortBy", new Func<PaymentInfoViewModel, object>(x => x.PaymentInfoID));
                        th.AddAttribute(48, "ChildContent", (RenderFragment)(label => label.AddContent(49, Resources.Resource.PrimaryKey)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(51);
                    header.AddAttribute(52, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<PaymentInfoViewModel>>(53);
                        th.AddComponentParameter(54, "InitialDirection", SortDirection.Ascending);
                        // Sorts by the same name value that the search filter matches on.
                        th.AddComponentParameter(55, "SortBy", new Func<PaymentInfoViewModel, object>(x => x.PaymentInfoName.PaymentInfoName_Value));
                        th.AddAttribute(56, "ChildContent", (RenderFragment)(label => label.AddContent(57, Resources.Resource.PaymentInfoName)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(59);
                    header.AddAttribute(60, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<PaymentInfoViewModel>>(61);
                        th.AddComponentParameter(62, "InitialDirection", SortDirection.Ascending);
                        th.AddComponentParameter(63, "SortBy", new Func<PaymentInfoViewModel, object>(x => x.UpdateDate));
                        th.AddAttribute(64, "ChildContent", (RenderFragment)(label => label.AddContent(65, Resources.Resource.UpdateDate)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(67);
                    header.AddAttribute(68, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<PaymentInfoViewModel>>(69);
                        th.AddComponentParameter(70, "InitialDirection", SortDirection.Ascending);
                        th.AddComponentParameter(71, "SortBy", new Func<PaymentInfoViewModel, object>(x => x.CreateDate));
                        th.AddAttribute(72, "ChildContent", (RenderFragment)(label => label.AddContent(73, Resources.Resource.CreateDate)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(75);
                    header.AddAttribute(76, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<PaymentInfoViewModel>>(77);
                        th.AddComponentParameter(78, "InitialDirection", SortDirection.Ascending);
                        // Sorting by a bool puts false before true in ascending order, so enabled
                        // records come before disabled ones.
                        th.AddComponentParameter(79, "SortBy", new Func<PaymentInfoViewModel, object>(x => x.IsDisable));
                        th.AddAttribute(80, "ChildContent", (RenderFragment)(label => label.AddContent(81, Resources.Resource.Disabled)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(83);
                    header.AddAttribute(84, "ChildContent", (RenderFragment)(th =>
                    {
                        th.OpenComponent<MudTableSortLabel<PaymentInfoViewModel>>(85);
                        th.AddComponentParameter(86, "InitialDirection", SortDirection.Ascending);
                        th.AddComponentParameter(87, "SortBy", new Func<PaymentInfoViewModel, object>(x => x.IsThispaymentTheDefaultOne));
                        th.AddAttribute(88, "ChildContent", (RenderFragment)(label => label.AddContent(89, Resources.Resource.IsThispaymentTheDefaultOne)));
                        th.CloseComponent();
                    }));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(91);
                    // The control column has a plain header with no sort label because its cells
                    // hold only buttons.
                    header.AddAttribute(92, "ChildContent", (RenderFragment)(th => th.AddContent(93, Resources.Resource.ControlPanel)));
                    header.CloseComponent();
                }));

                // The template runs once per visible item, with context as that row's record. Each
                // cell's DataLabel is the caption shown beside the value when the table stacks its
                // cells below the Sm breakpoint.
                builder.AddAttribute(94, "RowTemplate", (RenderFragment<PaymentInfoViewModel>)(context => row =>
                {
                    row.OpenComponent<MudTd>(95);
                    row.AddComponentParameter(96, "DataLabel", Resources.Resource.PrimaryKey);
                    row.AddAttribute(97, "ChildContent", (RenderFragment)(td => td.AddContent(98, context.PaymentInfoID)));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(100);
                    row.AddComponentParameter(101, "DataLabel", Resources.Resource.PaymentInfoName);
                    row.AddAttribute(102, "ChildContent", (RenderFragment)(td => td.AddContent(103, context.PaymentInfoName.PaymentInfoName_Value)));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(105);
                    row.AddComponentParameter(106, "DataLabel", Resources.Resource.UpdateDate);
                    row.AddAttribute(107, "ChildContent", (RenderFragment)(td => td.AddContent(108, context.UpdateDate)));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(110);
                    row.AddComponentParameter(111, "DataLabel", Resources.Resource.CreateDate);
                    row.AddAttribute(112, "ChildContent", (RenderFragment)(td => td.AddContent(113, context.CreateDate)));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(115);
                    row.AddComponentParameter(116, "DataLabel", Resources.Resource.Disabled);
                    row.AddAttribute(117, "ChildContent", (RenderFragment)(td =>
                    {
                        // Shows the disabled or enabled resource text instead of the raw bool.
                        if (context.IsDisable)
                        {
                            td.AddContent(118, Resources.Resource.IsDisabled);
                        }
                        else
                        {
                            td.AddContent(119, Resources.Resource.IsEnabaled);
                        }
                    }));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(121);
                    row.AddComponentParameter(122, "DataLabel", Resources.Resource.IsThispaymentTheDefaultOne);
                    row.AddAttribute(123, "ChildContent", (RenderFragment)(td =>
                    {
                        // Default payments get a green check icon; all others get a red remove
                        // icon.
                        if (context.IsThispaymentTheDefaultOne)
                        {
                            td.OpenComponent<MudIcon>(124);
                            td.AddComponentParameter(125, "Icon", Icons.Material.Filled.CheckCircle);
                            td.AddComponentParameter(126, "Color", Color.Success);
                            td.CloseComponent();
                        }
                        else
                        {
                            td.OpenComponent<MudIcon>(127);
                            td.AddComponentParameter(128, "Icon", Icons.Material.Filled.RemoveCircle);
                            td.AddComponentParameter(129, "Color", Color.Error);
                            td.CloseComponent();
                        }
                    }));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(131);
                    row.AddComponentParameter(132, "DataLabel", Resources.Resource.ControlPanel);
                    row.AddAttribute(133, "ChildContent", (RenderFragment)(td =>
                    {
                        td.OpenComponent<MudStack>(134);
                        td.AddComponentParameter(135, "Row", true);
                        td.AddAttribute(136, "ChildContent", (RenderFragment)(stack =>
                        {
                            stack.OpenComponent<MudButton>(137);
                            // The lambda captures this row's context, so each row's Edit button
                            // opens the dialog for its own PaymentInfoID.
                            stack.AddComponentParameter(138, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs args) => OpenDialogPaymentInfoViewModel_Edit(context.PaymentInfoID)));
                            stack.AddComponentParameter(139, "Color", Color.Primary);
                            stack.AddComponentParameter(140, "Variant", Variant.Filled);
                            stack.AddAttribute(141, "ChildContent", (RenderFragment)(button => button.AddContent(142, Resources.Resource.Edit)));
                            stack.CloseComponent();
                            // The Delete button's sequence numbers come after the pager's numbers,
                            // which is valid because the numbers only need to stay the same for
                            // each source position.
                            stack.OpenComponent<MudButton>(164);
                            // Like Edit, the lambda passes the row's own ID to the delete dialog.
                            stack.AddComponentParameter(165, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogPaymentInfoViewModel_Delete(context.PaymentInfoID)));
                            stack.AddComponentParameter(166, "Color", Color.Error);
                            stack.AddAttribute(167, "ChildContent", (RenderFragment)(button => button.AddContent(168, Resources.Resource.Delete)));
                            stack.CloseComponent();
                        }));
                        td.CloseComponent();
                    }));
                    row.CloseComponent();
                }));

                // The MudTablePager has its own page buttons hidden, so it supplies only the
                // rows-per-page selector and the count text. The MudPagination below supplies the
                // page buttons.
                builder.AddAttribute(143, "PagerContent", (RenderFragment)(pager =>
                {
                    pager.OpenComponent<MudTablePager>(144);
                    pager.AddComponentParameter(145, "Style", "font-family: Samim-FD !important");
                    pager.AddComponentParameter(146, "HidePagination", true);
                    pager.AddComponentParameter(147, "RowsPerPageString", Resources.Resource.RowsPerPageString);
                    // These are the page sizes offered in the selector; changing the size changes
                    // RowsPerPage, which the page count below depends on.
                    pager.AddComponentParameter(148, "PageSizeOptions", new int[] { 10, 25, 50, 100 });
                    pager.AddComponentParameter(149, "InfoFormat", infoFormat ?? "");
                    pager.AddComponentParameter(150, "HorizontalAlignment", HorizontalAlignment.Left);
                    pager.CloseComponent();

                    pager.OpenElement(152, "div");
                    pager.AddAttribute(153, "class", "d-flex flex-column align-center ");
                    pager.AddAttribute(154, "dir", "ltr");
                    pager.AddAttribute(155, "style", "font-family: Samim-FD");
                    pager.OpenComponent<MudPagination>(156);
                    pager.AddComponentParameter(157, "Style", "font-family: Samim-FD");
                    pager.AddComponentParameter(158, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
                    pager.AddComponentParameter(159, "ShowNextButton", false);
                    pager.AddComponentParameter(160, "ShowPreviousButton", false);
                    // This is a ceiling division of filtered rows by rows per page. For 23
                    // filtered items at 10 per page, (23 + 9) / 10 = 3 pages; for 0 items it gives
                    // 0 pages. Because it counts filtered items, a search shrinks the page count.
                    pager.AddComponentParameter(161, "Count", (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
                    pager.AddComponentParameter(162, "Class", "pa-4");
                    pager.CloseComponent();
                    pager.CloseElement();
                }));

                // Captures the table instance into _table so code outside the table's own render
                // can navigate it and read its counts.
                builder.AddComponentReferenceCapture(163, value => _table = (MudTable<PaymentInfoViewModel>)value);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Runs the first load. Any exception is turned into the Error text instead of breaking the
        /// page, and _loading is cleared on both paths so the progress bar stops.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                _loading = true;

                await base.OnInitializedAsync();

                await LoadDataFromServer();

                _loading = false;
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                _loading = false;
            }

        }

        /// <summary>
        /// Reloads the whole list. On success the list field is replaced. On a failed result the
        /// previous list stays as it is and an error toast is shown. Exceptions go up to the
        /// caller: OnInitializedAsync catches them, while the dialog handlers do not.
        /// </summary>
        private async Task LoadDataFromServer()
        {
            try
            {
                _loading = true;

                var result = await _IPaymentInfoRepository.GetAllPaymentInfoAsync();

                if (result.Success)
                {
                    PaymentInfoViewModelIEnumerable = result.Data;
                }
                else
                {
                    // Clears existing toasts so that repeated failures do not stack up messages.
                    Snackbar.Clear();
                    // Sets the position on the snackbar service's configuration before adding the
                    // message, so this toast appears at the bottom start.
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(Resources.Resource.Failed, Severity.Error);
                }

                _loading = false;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private async Task OpenDialogPaymentInfoViewModel_Create()
        {
            // The create dialog takes no parameters and is shown with a null title.
            var parameters = new DialogParameters<DialogPaymentInfo_Create> { };
            var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Large };

            var MudDialogServiceResult = await MudDialogService.Show<DialogPaymentInfo_Create>(null, parameters, options).Result;

            // A closed dialog that was not canceled means something may have changed, so the list
            // is fetched again before re-rendering.
            if (!MudDialogServiceResult.Canceled)
            {
                await LoadDataFromServer();
                // Re-renders so the rows from the reload appear once the awaited fetch has
                // finished.
                StateHasChanged();
            }


        }

        private async Task OpenDialogPaymentInfoViewModel_Edit(int paymentInfoID)
        {
            // Typed dialog parameters bind the record's ID to the edit dialog's PaymentInfoID
            // property by expression, so a renamed property fails at compile time instead of at
            // run time.
            var parameters = new DialogParameters<DialogPaymentInfo_Edit>
            {
                { x => x.PaymentInfoID, paymentInfoID },
            };

            // The options match the create dialog: a close button, Escape closes it, and it can
            // grow to Large width.
            var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Large };
            
            var MudDialogServiceResult = await MudDialogService.Show<DialogPaymentInfo_Edit>(null, parameters, options).Result;

            if (!MudDialogServiceResult.Canceled)
            {
                await LoadDataFromServer();
                StateHasChanged();
            }

        }

        /// <summary>
        /// Opens the delete confirmation for one record in a Small-width dialog; a non-canceled
        /// close reloads the list so the deleted row drops out.
        /// </summary>
        private async Task OpenDialogPaymentInfoViewModel_Delete(int paymentInfoID)
        {
            var parameters = new DialogParameters<DialogPaymentInfo_Delete>
            {
                { x => x.PaymentInfoID, paymentInfoID },
            };

            var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Small };
            var MudDialogServiceResult = await MudDialogService.Show<DialogPaymentInfo_Delete>(null, parameters, options).Result;

            if (!MudDialogServiceResult.Canceled)
            {
                // A full reload, not a local removal, keeps the list and page count in line with
                // the server after a delete.
                await LoadDataFromServer();
                StateHasChanged();
            }

        }

        #endregion
    }

}
