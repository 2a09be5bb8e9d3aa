/*
 * Shows the inactivated user accounts in a searchable, sortable, paged MudTable and lets the
 * operator restore any of them. The page is built by hand in BuildRenderTree, which hands the
 * table its toolbar, header, row and pager fragments and captures a reference to the table in
 * _table. OnInitializedAsync loads the list once through IUsersRepository, and the search box
 * feeds searchString1, which the table's filter reads on each render. Restoring goes through the
 * Restore_User dialog, and a confirmed result removes that user from the local list without
 * reloading from the server.
 */
using MudBlazor;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Pages.Users.Repository.DTOs;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;


namespace MileDor.ClientSide.Pages.Users.InactivatedUsers;

[Microsoft.AspNetCore.Components.Route("/users/InactivatedUsers")]
[CustomAuthorize(Solvalix_Shared_FrontAndBack.RolesEnum.PermissionEnum.ShowInactivatedUsers)]
public class Index_InactivatedUsers : ComponentBase
{
    private const string SamimFontStyle = "font-family: Samim-FD";

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IDialogService MudDialogService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private HttpClient httpClient { get; set; }
    [Inject] private IUsersRepository IUserRepository { get; set; }
    /// <summary>
    /// Passed to FilterFunc as its options argument by FilterFunc1.
    /// </summary>
    IEnumerable<string> options { get; set; } = new HashSet<string>();
    /// <summary>
    /// The table's item source; replaced wholesale after loading and after each restore rather than
    /// mutated in place.
    /// </summary>
    public IEnumerable<User_ViewModel> UserIEnumerable = new List<User_ViewModel>();
    private string searchString1 = "";
    /// <summary>
    /// The localized prefix plus MudBlazor's {all_items} placeholder, which the pager replaces with
    /// the total record count.
    /// </summary>
    private string infoFormat = Resources.Resource.CountOfAllRecord + "{all_items}";
    public HashSet<User_ViewModel> selectedItems = new HashSet<User_ViewModel>();
    public string Error { get; set; } = "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Resources.Resource.InactivatedUsers)));
        builder.CloseComponent();

        // Displays the message of an exception caught during initialization, in bold above the
        // table.
        if (Error != null)
        {
            builder.OpenElement(3, "b");
            builder.AddContent(4, Error);
            builder.CloseElement();
        }

        // If the repository reports success with null Data, the whole table is left out of the
        // render.
        if (UserIEnumerable != null)
        {
            builder.OpenComponent<MudTable<User_ViewModel>>(5);
            builder.AddComponentParameter(6, "Loading", _loading);
            builder.AddComponentParameter(7, "Items", UserIEnumerable);
            // Re-evaluated by the table against the current searchString1, so typing in the
            // toolbar search box narrows the rows.
            builder.AddComponentParameter(8, "Filter", new Func<User_ViewModel, bool>(FilterFunc1));
            builder.AddComponentParameter(9, "SelectOnRowClick", true);
            builder.AddComponentParameter(10, "SortLabel", Resources.Resource.OrderByPlaceHolder);
            builder.AddComponentParameter(11, "Hover", true);
            builder.AddComponentParameter(12, "Striped", true);
            builder.AddComponentParameter(13, "Style", SamimFontStyle + " !important");
            builder.AddComponentParameter(14, "Breakpoint", Breakpoint.Sm);
            builder.AddComponentParameter(15, "LoadingProgressColor", Color.Info);
            builder.AddAttribute(16, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddAttribute(17, "HeaderContent", (RenderFragment)BuildHeader);
            // The row template receives each user and returns a fragment that BuildRow fills for
            // that user.
            builder.AddAttribute(18, "RowTemplate", (RenderFragment<User_ViewModel>)(user => row => BuildRow(row, user)));
            builder.AddAttribute(19, "PagerContent", (RenderFragment)BuildPager);
            // Keeps the rendered table instance so BuildPager can read its filtered count and page
            // size and PageChanged can move it to another page.
            builder.AddComponentReferenceCapture(20, table => _table = (MudTable<User_ViewModel>)table);
            builder.CloseComponent();
        }
    }

    private void BuildToolBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Style", SamimFontStyle + " !important");
        builder.AddComponentParameter(2, "Typo", Typo.h6);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, Resources.Resource.InactivatedUsers)));
        builder.CloseComponent();

        builder.OpenComponent<MudSpacer>(5);
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(6);
        builder.AddComponentParameter(7, "Placeholder", Resources.Resource.SearchPlaceHolder);
        builder.AddComponentParameter(8, "Adornment", Adornment.Start);
        builder.AddComponentParameter(9, "AdornmentIcon", Icons.Material.Filled.Search);
        builder.AddComponentParameter(10, "IconSize", Size.Medium);
        builder.AddComponentParameter(11, "Class", "mt-0");
        builder.AddComponentParameter(12, "Value", searchString1);
        // Two-way binding by hand: each edit writes searchString1, and the re-render that follows
        // reapplies FilterFunc1.
        builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString1 = value));
        builder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        // The id column is sortable but has no initial direction; the other columns start
        // ascending.
        AddSortHeader(builder, Resources.Resource.PrimaryKey, x => x.id, null);
        AddSortHeader(builder, Resources.Resource.PhoneNumber, x => x.phoneNumber, SortDirection.Ascending);
        AddSortHeader(builder, Resources.Resource.UserName, x => x.userName, SortDirection.Ascending);
        AddSortHeader(builder, Resources.Resource.Email, x => x.email, SortDirection.Ascending);
        AddSortHeader(builder, Resources.Resource.UpdateDate, x => x.updateDate, SortDirection.Ascending);
        AddSortHeader(builder, Resources.Resource.FirstNameAndLastName, x => x.firstNameAndLastName, SortDirection.Ascending);

        builder.OpenComponent<MudTh>(10);
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(th => th.AddContent(12, Resources.Resource.ControlPanel)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds one sortable MudTh whose label sorts rows by the given key selector.
    /// </summary>
    private static void AddSortHeader(RenderTreeBuilder builder, string title, Func<User_ViewModel, object> sortBy, SortDirection? initialDirection)
    {
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(th =>
        {
            th.OpenComponent<MudTableSortLabel<User_ViewModel>>(2);
            // InitialDirection is set only when a direction is given; otherwise the label is just
            // marked Enabled, leaving its initial direction unset.
            if (initialDirection.HasValue)
                th.AddComponentParameter(3, "InitialDirection", initialDirection.Value);
            else
                th.AddComponentParameter(4, "Enabled", true);
            th.AddComponentParameter(5, "SortBy", sortBy);
            th.AddAttribute(6, "ChildContent", (RenderFragment)(label => label.AddContent(7, title)));
            th.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Cells follow the header order, and each DataLabel lets the row stack as labelled fields
    /// below the Sm breakpoint.
    /// </summary>
    private void BuildRow(RenderTreeBuilder builder, User_ViewModel user)
    {
        AddCell(builder, Resources.Resource.PrimaryKey, user.id);
        AddCell(builder, Resources.Resource.PhoneNumber, user.phoneNumber);
        AddCell(builder, Resources.Resource.UserName, user.userName);
        AddCell(builder, Resources.Resource.Email, user.email);
        AddCell(builder, Resources.Resource.UpdateDate, user.updateDate);
        AddCell(builder, Resources.Resource.FirstNameAndLastName, user.firstNameAndLastName);

        builder.OpenComponent<MudTd>(10);
        builder.AddComponentParameter(11, "DataLabel", Resources.Resource.ControlPanel);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(td =>
        {
            td.OpenComponent<MudStack>(13);
            td.AddComponentParameter(14, "Row", true);
            td.AddAttribute(15, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudButtonGroup>(16);
                stack.AddComponentParameter(17, "Color", Color.Primary);
                stack.AddComponentParameter(18, "Variant", Variant.Filled);
                stack.AddAttribute(19, "ChildContent", (RenderFragment)(group =>
                {
                    group.OpenComponent<MudButton>(20);
                    // The lambda captures this row's user.id, so each Restore button opens the
                    // dialog for its own user; the returned Task is awaited by the event callback.
                    group.AddComponentParameter(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, args => OpenDialogUser_Restore(user.id)));
                    group.AddAttribute(22, "ChildContent", (RenderFragment)(button => button.AddContent(23, Resources.Resource.Restore)));
                    group.CloseComponent();
                }));
                stack.CloseComponent();
            }));
            td.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// AddContent takes the value as an object and renders its text, so string and non-string
    /// fields share this helper.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, string dataLabel, object value)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "DataLabel", dataLabel);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(td => td.AddContent(3, value)));
        builder.CloseComponent();
    }

    private void BuildPager(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTablePager>(0);
        builder.AddComponentParameter(1, "Style", SamimFontStyle + " !important");
        // The pager shows page-size choices and record info, but its own pagination is hidden;
        // page switching goes through the MudPagination below.
        builder.AddComponentParameter(2, "HidePagination", true);
        builder.AddComponentParameter(3, "RowsPerPageString", Resources.Resource.RowsPerPageString);
        builder.AddComponentParameter(4, "PageSizeOptions", new int[] { 10, 25, 50, 100 });
        builder.AddComponentParameter(5, "InfoFormat", infoFormat ?? "");
        builder.AddComponentParameter(6, "HorizontalAlignment", HorizontalAlignment.Left);
        builder.CloseComponent();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex flex-column align-center ");
        builder.AddAttribute(9, "dir", "ltr");
        builder.AddAttribute(10, "style", SamimFontStyle);
        builder.OpenComponent<MudPagination>(11);
        builder.AddComponentParameter(12, "Style", SamimFontStyle);
        builder.AddComponentParameter(13, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
        builder.AddComponentParameter(14, "ShowNextButton", false);
        builder.AddComponentParameter(15, "ShowPreviousButton", false);
        // Ceiling division of filtered rows by page size, so the page count follows the search
        // filter: 23 filtered rows at 10 per page give (23 + 9) / 10 = 3 pages, and 0 rows give 0.
        builder.AddComponentParameter(16, "Count", (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
        builder.AddComponentParameter(17, "Class", "pa-4");
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void PageChanged(int i)
    {
        // MudPagination numbers pages from 1 while NavigateTo takes a zero-based index, so page 3
        // maps to index 2.
        _table.NavigateTo(i - 1);
    }
    bool _loading;


    private bool FilterFunc1(User_ViewModel element) => FilterFunc(element, searchString1, options);
    /// <summary>
    /// A blank or whitespace-only search matches every user. Otherwise a user matches when
    /// userName, firstNameAndLastName, email or phoneNumber contains the text, compared ordinally
    /// and ignoring case; the first field that matches returns true.
    /// </summary>
    private bool FilterFunc(User_ViewModel element, string searchString, IEnumerable<string> options)
    {
        if (string.IsNullOrWhiteSpace(searchString))
            return true;
        if (element.userName.ToString().Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        if (element.firstNameAndLastName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        if (element.email.ToString().Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        if (element.phoneNumber.ToString().Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        return false;
    }
    MudTable<User_ViewModel> _table;




    /// <summary>
    /// Any exception from loading ends up here: its message goes to Error and the loading indicator
    /// is switched off so the table does not stay in its loading state.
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
    /// Fetches the inactivated users once; on failure the list keeps its previous value, which on
    /// first load is the empty list set by the field initializer.
    /// </summary>
    async Task LoadDataFromServer()
    {
        try
        {

            _loading = true;
          
            ApiResponse<List<User_ViewModel>> response = await IUserRepository.GetListInactivatedUsersAsync();
            if (response.Success)
            {
                UserIEnumerable = response.Data;
            }
            else
            {
                // Clears any queued messages before showing the failure, and the position change
                // applies to later snackbars shown through this service as well.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(Resources.Resource.Failed, Severity.Error);
            }

            _loading = false;
        }
        catch (Exception)
        {
            // Rethrows so OnInitializedAsync's catch records the error; in that case _loading is
            // not reset here and is cleared by the caller.
            throw;
        }

    }

    /// <summary>
    /// Opens the restore dialog for one user and, if it closes without being cancelled, drops the
    /// user from the visible list.
    /// </summary>
    async Task OpenDialogUser_Restore(string userID)
    {
        // Passes the user's id to the dialog's UserID parameter.
        var parameters = new DialogParameters<Restore_User>
        {
            { x => x.UserID, userID },
        };

        var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Medium };
        var dialog = MudDialogService.Show<Restore_User>(null, parameters, options);


        // Waits until the dialog closes; result.Data is expected to be the id of the restored
        // user.
        var result = await dialog.Result;
        if (!result.Canceled && UserIEnumerable != null)
        {
            // Works on a copy and then assigns it back, so the table gets a new item source
            // instead of a list changed underneath it; every entry with a matching id is removed.
            var newList = UserIEnumerable.ToList();
            newList.RemoveAll(p => p.id == (string)result.Data);

            UserIEnumerable = newList;

            // Requests a re-render so the restored user disappears from the table and the pager
            // count is recomputed.
            StateHasChanged();
        }


    }
}
