/*
 * Loads the current user's service requests through the request-service repository and shows them
 * in a MudBlazor table, which BuildRenderTree builds by hand instead of from markup. On
 * initialization, a true SuccessRequest route value first opens RequestService_Create_Final and
 * waits for it to close, and only then loads the data, with _loading set around the call. Any
 * exception ends up as text in Error, which is rendered above the table. Rows are filtered against
 * the toolbar search text through FilterFunc1 and sorted through SortableHeader labels. A
 * MudPagination pages the table, and its page count reads the _table reference captured during
 * rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using MudBlazor;
using Blazored.LocalStorage;
using MileDor.ClientSide.Utilities;
using System;
using static MileDor.ClientSide.Utilities.FormatNumberWithCommas;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using static System.Net.Mime.MediaTypeNames;
using IDialogService = MudBlazor.IDialogService;
using MileDor.ClientSide.Pages.Product.DTOs;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;

namespace MileDor.ClientSide.Pages.ClientSide_RequestService
{
    /// <summary>
    /// The optional bool segment lets both URLs reach this component; when the segment is left out,
    /// SuccessRequest stays null and no dialog is opened.
    /// </summary>
    [Route("/clientside_requestservice/{SuccessRequest:bool?}")]
    [Route("/clientside_requestservice")]

    public class RequestService_Index : ComponentBase
    {
        #region injects
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService MudDialogService { get; set; }
        [Inject] private IRequestServiceRepository _IRequestServiceRepository { get; set; }
        [Inject] private IProductRepository _IProductRepository { get; set; }
        #endregion
        [Parameter]
        public bool? SuccessRequest { get; set; }
        #region Properties
        /// <summary>
        /// Passed to the table's Loading parameter, so the table shows its progress indicator while
        /// the value is true at render time.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Assigned by the reference capture at the end of the table block and read inside
        /// PagerContent, both to compute the page count and to navigate between pages.
        /// </summary>
        private MudTable<RequestServiceViewModel> _table;
        private IEnumerable<string> options { get; set; } = new HashSet<string>() { };
        /// <summary>
        /// Starts empty rather than null, so the b element below is always emitted, holding an
        /// empty string until an exception message replaces it.
        /// </summary>
        public string Error { get; set; } = "";
        #endregion

        #region Datas
        /// <summary>
        /// Starts as an empty list, so the table renders with no rows before loading finishes;
        /// LoadDataFromServer replaces it with the repository's Data on success.
        /// </summary>
        public IEnumerable<RequestServiceViewModel> RequestServiceIEnumerable = new List<RequestServiceViewModel>();
        /// <summary>
        /// Bound two-way to the toolbar search field; FilterFunc1 reads its current value each time
        /// the table applies its filter.
        /// </summary>
        private string searchString1 = "";
        #endregion

        #region Render
        /// <summary>
        /// Sequence numbers are fixed literals per source position so the renderer can match frames
        /// between renders; each nested RenderFragment gets its own builder, which is why the row
        /// template and SortableHeader restart their numbering at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // The page title is three content pieces: the localized management word, a space, and
            // the page's localized name.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, Resource.Management);
                title.AddContent(3, " ");
                title.AddContent(4, Resource.RequestServiceManagement);
            }));
            builder.CloseComponent();

            if (Error != null)
            {
                builder.OpenElement(5, "b");
                builder.AddContent(6, Error);
                builder.CloseElement();
            }

            // The table, and with it the toolbar, headers and pager, is emitted only while the
            // list is non-null; a null Data from a successful response would therefore hide the
            // whole table.
            if (RequestServiceIEnumerable != null)
            {
                builder.OpenComponent<MudTable<RequestServiceViewModel>>(7);
                builder.AddComponentParameter(8, "Loading", _loading);
                builder.AddComponentParameter(9, "Items", RequestServiceIEnumerable);
                // MudTable calls this delegate for every row when it filters; because FilterFunc1
                // reads searchString1 on each call, the latest search text applies on the next
                // render.
                builder.AddComponentParameter(10, "Filter", new Func<RequestServiceViewModel, bool>(FilterFunc1));
                builder.AddComponentParameter(11, "SelectOnRowClick", true);
                builder.AddComponentParameter(12, "SortLabel", Resource.OrderByPlaceHolder);
                builder.AddComponentParameter(13, "Hover", true);
                builder.AddComponentParameter(14, "Striped", true);
                builder.AddComponentParameter(15, "Style", "font-family: Samim-FD !important");
                builder.AddComponentParameter(16, "Breakpoint", Breakpoint.Sm);
                builder.AddComponentParameter(17, "LoadingProgressColor", Color.Info);

                builder.AddAttribute(18, "ToolBarContent", (RenderFragment)(toolbar =>
                {
                    toolbar.OpenComponent<MudText>(19);
                    toolbar.AddComponentParameter(20, "Style", "font-family: Samim-FD !important");
                    toolbar.AddComponentParameter(21, "Typo", Typo.h6);
                    toolbar.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23, Resource.RequestServiceManagement)));
                    toolbar.CloseComponent();

                    toolbar.OpenComponent<MudSpacer>(24);
                    toolbar.CloseComponent();

                    toolbar.OpenComponent<MudTextField<string>>(25);
                    toolbar.AddComponentParameter(26, "Placeholder", Resource.SearchPlaceHolder);
                    toolbar.AddComponentParameter(27, "Adornment", Adornment.Start);
                    toolbar.AddComponentParameter(28, "AdornmentIcon", Icons.Material.Filled.Search);
                    toolbar.AddComponentParameter(29, "Size", Size.Medium);
                    toolbar.AddComponentParameter(30, "Class", "mt-0");
                    toolbar.AddComponentParameter(31, "Value", searchString1);
                    // Creating the callback with this as the receiver makes the component
                    // re-render after the assignment, which in turn re-applies the filter to the
                    // rows.
                    toolbar.AddComponentParameter(32, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString1 = value));
                    toolbar.CloseComponent();
                }));

                // Five columns get sortable labels; the State and Reward columns are plain text
                // and cannot be sorted.
                builder.AddAttribute(33, "HeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudTh>(34);
                    header.AddAttribute(35, "ChildContent", SortableHeader(x => x.Customer.FirstNameAndLastName, Resource.Customer_FirstNameAndLastName));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(36);
                    header.AddAttribute(37, "ChildContent", SortableHeader(x => x.Customer.PhoneNumber, Resource.PhoneNumber));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(38);
                    header.AddAttribute(39, "ChildContent", (RenderFragment)(cell => cell.AddContent(40, Resource.State)));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(41);
                    header.AddAttribute(42, "ChildContent", SortableHeader(x => x.Total_Service, Resource.Total_Service));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(43);
                    header.AddAttribute(44, "ChildContent", (RenderFragment)(cell => cell.AddContent(45, Resource.Reward)));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(46);
                    header.AddAttribute(47, "ChildContent", SortableHeader(x => x.UpdateDate, Resource.UpdateDate));
                    header.CloseComponent();

                    header.OpenComponent<MudTh>(48);
                    header.AddAttribute(49, "ChildContent", SortableHeader(x => x.RequestServiceDateTIme, Resource.CreateDate));
                    header.CloseComponent();
                }));

                // The row template takes the current RequestServiceViewModel as context and
                // returns the fragment that draws that row's cells.
                builder.AddAttribute(50, "RowTemplate", (RenderFragment<RequestServiceViewModel>)(context => row =>
                {
                    row.OpenComponent<MudTd>(0);
                    row.AddComponentParameter(1, "DataLabel", Resource.FirstNameAndLastName);
                    row.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(3, context.Customer.FirstNameAndLastName)));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(4);
                    row.AddComponentParameter(5, "DataLabel", Resource.PhoneNumber);
                    row.AddAttribute(6, "ChildContent", (RenderFragment)(cell => cell.AddContent(7, context.Customer.PhoneNumber)));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(8);
                    row.AddComponentParameter(9, "DataLabel", Resource.State);
                    row.AddAttribute(10, "ChildContent", (RenderFragment)(cell =>
                    {
                        // IsDone takes precedence: a done request shows the success text even if
                        // the confirmation flag is also set. Otherwise the confirmation flag shows
                        // the waiting text, and every other case shows not-confirmed in the error
                        // color.
                        if (context.IsDone)
                        {
                            cell.OpenComponent<MudText>(11);
                            cell.AddComponentParameter(12, "Color", Color.Success);
                            cell.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, Resource.IsDone)));
                            cell.CloseComponent();
                        }
                        else if (context.IsFinalyAndCheckedByCustomerThenCheckedByMainCustomer)
                        {
                            cell.OpenComponent<MudText>(15);
                            cell.AddComponentParameter(16, "Color", Color.Warning);
                            cell.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, Resource.Waiting)));
                            cell.CloseComponent();
                        }
                        else
                        {
                            cell.OpenComponent<MudText>(19);
                            cell.AddComponentParameter(20, "Color", Color.Error);
                            cell.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, Resource.NotConfirmed)));
                            cell.CloseComponent();
                        }
                    }));
                    row.CloseComponent();

                    // Both branches format Total_Service with thousands separators; the not-done
                    // branch also appends a space and the localized pre-order label to that
                    // amount.
                    if (context.IsDone)
                    {
                        row.OpenComponent<MudTd>(23);
                        row.AddComponentParameter(24, "DataLabel", Resource.Total_Service);
                        row.AddAttribute(25, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudText>(26);
                            cell.AddAttribute(27, "ChildContent", (RenderFragment)(text =>
                                text.AddContent(28, context.Total_Service.ToString().FormatNumberWithCommasByString())));
                            cell.CloseComponent();
                        }));
                        row.CloseComponent();
                    }
                    else
                    {
                        row.OpenComponent<MudTd>(29);
                        row.AddComponentParameter(30, "DataLabel", Resource.Total_Service);
                        row.AddAttribute(31, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudText>(32);
                            cell.AddAttribute(33, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(34, context.Total_Service.ToString().FormatNumberWithCommasByString());
                                text.AddContent(35, " ");
                                text.AddContent(36, Resource.PreOrder);
                            }));
                            cell.CloseComponent();
                        }));
                        row.CloseComponent();
                    }

                    row.OpenComponent<MudTd>(37);
                    row.AddComponentParameter(38, "DataLabel", Resource.Reward);
                    row.AddAttribute(39, "ChildContent", (RenderFragment)(cell =>
                    {
                        // A reward is shown only for done requests; every other state shows a
                        // literal 0 in the default color.
                        if (context.IsDone)
                        {
                            cell.OpenComponent<MudText>(40);
                            cell.AddComponentParameter(41, "Color", Color.Success);
                            cell.AddAttribute(42, "ChildContent", (RenderFragment)(text =>
                                text.AddContent(43, ((context.CommissionPercent_Copy / 100) * context.Total_Service).ToString().FormatNumberWithCommasByString())));
                            cell.CloseComponent();
                        }
                        else
                        {
                            cell.OpenComponent<MudText>(44);
                            cell.AddComponentParameter(45, "Color", Color.Default);
                            cell.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, "0")));
                            cell.CloseComponent();
                        }
                    }));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(48);
                    row.AddComponentParameter(49, "DataLabel", Resource.UpdateDate);
                    // The UpdateDate and CreateDate values are added as content directly, so they
                    // appear in their default string form.
                    row.AddAttribute(50, "ChildContent", (RenderFragment)(cell => cell.AddContent(51, context.UpdateDate)));
                    row.CloseComponent();

                    row.OpenComponent<MudTd>(52);
                    row.AddComponentParameter(53, "DataLabel", Resource.CreateDate);
                    row.AddAttribute(54, "ChildContent", (RenderFragment)(cell => cell.AddContent(55, context.CreateDate)));
                    row.CloseComponent();
                }));

                // MudTablePager is kept for its rows-per-page selector and record-count text, with
                // its own pagination hidden; the MudPagination below provides the numbered page
                // buttons instead.
                builder.AddAttribute(51, "PagerContent", (RenderFragment)(pager =>
                {
                    pager.OpenComponent<MudTablePager>(52);
                    pager.AddComponentParameter(53, "Style", "font-family: Samim-FD !important");
                    pager.AddComponentParameter(54, "HidePagination", true);
                    pager.AddComponentParameter(55, "RowsPerPageString", Resource.RowsPerPageString);
                    pager.AddComponentParameter(56, "PageSizeOptions", new int[] { 10, 25, 50, 100 });
                    pager.AddComponentParameter(57, "InfoFormat", infoFormat);
                    pager.AddComponentParameter(58, "HorizontalAlignment", HorizontalAlignment.Left);
                    pager.CloseComponent();

                    pager.OpenElement(59, "div");
                    pager.AddAttribute(60, "class", "d-flex flex-column align-center ");
                    // The wrapper forces left-to-right direction, so the page buttons run left to
                    // right whatever the page's own direction is.
                    pager.AddAttribute(61, "dir", "ltr");
                    pager.AddAttribute(62, "style", "font-family: Samim-FD");
                    pager.OpenComponent<MudPagination>(63);
                    pager.AddComponentParameter(64, "Style", "font-family: Samim-FD");
                    // The pagination reports a 1-based selected page, which PageChanged converts
                    // before navigating the table.
                    pager.AddComponentParameter(65, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
                    pager.AddComponentParameter(66, "ShowNextButton", false);
                    pager.AddComponentParameter(67, "ShowPreviousButton", false);
                    // This is ceiling division of the filtered row count by the page size. For
                    // example, 23 matching rows at 10 per page gives (23 + 9) / 10 = 3 pages, and
                    // 0 matching rows gives 0 pages.
                    pager.AddComponentParameter(68, "Count", (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
                    pager.AddComponentParameter(69, "Class", "pa-4");
                    pager.CloseComponent();
                    pager.CloseElement();
                }));

                // Stores the created MudTable instance in _table, which the pager fragment and
                // PageChanged rely on.
                builder.AddComponentReferenceCapture(70, value => _table = (MudTable<RequestServiceViewModel>)value);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Builds a header cell whose sort label uses the given selector and whose visible text is
        /// the given title. Every label is given Ascending as its SortDirection; because the
        /// selector returns object, the sort works on boxed values.
        /// </summary>
        private RenderFragment SortableHeader(Func<RequestServiceViewModel, object> sortBy, string title) => header =>
        {
            header.OpenComponent<MudTableSortLabel<RequestServiceViewModel>>(0);
            header.AddComponentParameter(1, "SortDirection", SortDirection.Ascending);
            header.AddComponentParameter(2, "SortBy", sortBy);
            header.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(4, title)));
            header.CloseComponent();
        };
        #endregion

        #region Methods
        /// <summary>
        /// Converts the 1-based page from MudPagination to the 0-based index that NavigateTo
        /// expects; for example, page 3 becomes index 2.
        /// </summary>
        private void PageChanged(int i)
        {
            _table.NavigateTo(i - 1);
        }

        #region RowsPerPage

        /// <summary>
        /// The doubled braces keep a literal {all_items} token after the localized text, and
        /// MudTablePager replaces that token with the record count. The resource string is read
        /// once, when the field is initialized as the component is constructed.
        /// </summary>
        private string infoFormat = $"{Resource.CountOfAllRecord}{{all_items}}";
        #endregion
        #region FAbout Search and Filter
        /// <summary>
        /// Matches the single-argument Func signature the table's Filter parameter needs, passing
        /// in the current search text.
        /// </summary>
        private bool FilterFunc1(RequestServiceViewModel element) => FilterFunc(element, searchString1, options);
        /// <summary>
        /// A blank or whitespace-only search matches every row. Any other search matches when the
        /// customer's name or phone number contains the text, ignoring case, so searching "ali"
        /// matches a name containing "Ali".
        /// </summary>
        bool FilterFunc(RequestServiceViewModel element, string searchString, IEnumerable<string> options)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if (element.Customer.FirstNameAndLastName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            if (element.Customer.PhoneNumber.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }

        #endregion

        public HashSet<RequestServiceViewModel> selectedItems = new HashSet<RequestServiceViewModel>();
        /// <summary>
        /// The success dialog is awaited before loading, so the table data is not requested until
        /// the user closes that dialog. Any exception from the dialog or the load is caught here,
        /// its message goes to Error, and _loading is reset so the table does not stay in its
        /// loading state.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                if (SuccessRequest != null)
                {

                    // The cast cannot fail because null was ruled out just above; only a true
                    // value opens the dialog, and false behaves like a missing value.
                    if ((bool)SuccessRequest)
                    {
                        await OpenDialogRequestService_Create_Final();
                    }
                }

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
        /// Requests all service requests with a null argument. On success it replaces the bound
        /// list; on failure it clears any existing snackbars, moves them to the bottom-start
        /// position and shows a localized failure message, leaving the previous list in place.
        /// </summary>
        private async Task LoadDataFromServer()
        {

            try
            {
                _loading = true;
                var apiResponseRequestServiceViewModel = await _IRequestServiceRepository.GetAllRequestServiceByUserIDAsync(null);
                if (apiResponseRequestServiceViewModel.Success)
                {
                    RequestServiceIEnumerable = apiResponseRequestServiceViewModel.Data;
                }
                else
                {
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(Resource.Failed, Severity.Error);

                }
                _loading = false;
            }
            catch (Exception)
            {

                // The rethrow leaves both the error handling and the reset of _loading to
                // OnInitializedAsync, which catches the exception.
                throw;
            }
        }
        /// <summary>
        /// Opens RequestService_Create_Final with empty parameters and a null title, in a centered,
        /// closable, small full-width dialog.
        /// </summary>
        private async Task OpenDialogRequestService_Create_Final()
        {
            var parameters = new DialogParameters<RequestService_Create_Final>();
            var options = new DialogOptions
            {
                CloseButton = true,
                CloseOnEscapeKey = true,
                MaxWidth = MaxWidth.Small,
                NoHeader = false,
                FullScreen = false,
                Position = DialogPosition.Center,
                 FullWidth = true
            };
            // Awaiting Result keeps this method, and so the caller's data load, waiting until the
            // dialog is closed or cancelled.
            await MudDialogService.Show<RequestService_Create_Final>(null, parameters, options).Result;

        }
        #endregion
    }
}
