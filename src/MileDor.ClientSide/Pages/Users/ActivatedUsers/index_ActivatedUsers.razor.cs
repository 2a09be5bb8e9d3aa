/*
 * Shows administrators a searchable, sortable, paged MudBlazor table of activated users, with
 * dialogs to create, edit, disable a user or change a user's password. The render tree is built by
 * hand in BuildRenderTree, which hands toolbar, header, row and pager fragments to the table. The
 * table reads its rows from UserIEnumerable, which is first loaded from IUserRepository during
 * initialization. Create reloads that list from the server, while edit and disable patch a copy of
 * it locally and then rerender. The captured _table reference is what the pager uses to compute
 * its page count and to navigate.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.Users.Repository.DTOs;
using MileDor.ClientSide.Pages.Users.Repository.Interfaces;
using MileDor.ClientSide.Utilities;
using System.Net.Http.Headers;


namespace MileDor.ClientSide.Pages.Users.ActivatedUsers
{
    /// <summary>
    /// Route and permission guard for the page; the attribute is given the Admin permission value.
    /// </summary>
    [CustomAuthorize(PermissionEnum.Admin)]
    [Route("/users/ActivatedUsers")]
    public class Index_ActivatedUsers : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService MudDialogService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private IUsersRepository IUserRepository { get; set; }


        /// <summary>
        /// Passed to FilterFunc as its options argument, but FilterFunc's matching never reads it.
        /// </summary>
        IEnumerable<string> options { get; set; } = new HashSet<string>();

        /// <summary>
        /// Bound to the table's Loading flag, so it is set around server loads and reset on success
        /// and on failure.
        /// </summary>
        private bool _loading = false;

        /// <summary>
        /// Row source for the table; the edit and disable handlers replace it with a new list so
        /// the table receives a new Items reference.
        /// </summary>
        public IEnumerable<User_ViewModel> UserIEnumerable = new List<User_ViewModel>();

        /// <summary>
        /// Set by the component reference capture in BuildRenderTree and read by BuildPager and
        /// PageChanged.
        /// </summary>
        private MudTable<User_ViewModel> _table;

        /// <summary>
        /// Search text, two-way bound through the toolbar text field and read by FilterFunc1 on
        /// every filter pass.
        /// </summary>
        private string searchString1 = "";
        /// <summary>
        /// The localized prefix is joined to the {all_items} token, which MudTablePager replaces
        /// with the total item count.
        /// </summary>
        private string infoFormat = Resources.Resource.CountOfAllRecord + "{all_items}";

        public HashSet<User_ViewModel> selectedItems = new HashSet<User_ViewModel>();

        /// <summary>
        /// Holds the message of any exception thrown during initialization, rendered in bold above
        /// the table.
        /// </summary>
        public string Error { get; set; } = "";

        /// <summary>
        /// Sequence numbers are fixed constants so Blazor's diffing can match frames between
        /// renders; nested fragments restart their own numbering at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, Resources.Resource.Users)));
            builder.CloseComponent();

            // Error starts as an empty string, so the bold element is emitted even when no error
            // has happened.
            if (Error != null)
            {
                builder.OpenElement(2, "b");
                builder.AddContent(3, Error);
                builder.CloseElement();
            }

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mb-5");
            // The add button sits inside an AuthorizeView whose Roles string is built from the
            // CreateUser permission by ToIntAsString.
            builder.OpenComponent<AuthorizeView>(6);
            builder.AddAttribute(7, "Roles", RolePermissionExtensions.ToIntAsString(PermissionEnum.CreateUser));
            // The Authorized fragment ignores the authentication state and only renders the icon
            // button that opens the create dialog.
            builder.AddAttribute(8, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenComponent<MudIconButton>(0);
                authorized.AddAttribute(1, "Color", Color.Primary);
                authorized.AddAttribute(2, "Icon", Icons.Material.Filled.Add);
                authorized.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialogUser_Create));
                authorized.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // The table is skipped entirely when the list is null; an empty list still renders it
            // with no rows.
            if (UserIEnumerable != null)
            {
                builder.OpenComponent<MudTable<User_ViewModel>>(9);
                builder.AddAttribute(10, "Loading", _loading);
                builder.AddAttribute(11, "Items", UserIEnumerable);
                builder.AddAttribute(12, "Filter", new Func<User_ViewModel, bool>(FilterFunc1));
                builder.AddAttribute(13, "SelectOnRowClick", true);
                builder.AddAttribute(14, "SortLabel", Resources.Resource.OrderByPlaceHolder);
                builder.AddAttribute(15, "Hover", true);
                builder.AddAttribute(16, "Striped", true);
                builder.AddAttribute(17, "Style", "font-family: Samim-FD !important");
                builder.AddAttribute(18, "Breakpoint", Breakpoint.Sm);
                builder.AddAttribute(19, "LoadingProgressColor", Color.Info);
                builder.AddAttribute(20, "ToolBarContent", (RenderFragment)BuildToolBar);
                builder.AddAttribute(21, "HeaderContent", (RenderFragment)BuildHeader);
                // Each user is turned into one row by BuildRow, which receives the row's own
                // builder.
                builder.AddAttribute(22, "RowTemplate", (RenderFragment<User_ViewModel>)(user => row => BuildRow(row, user)));
                builder.AddAttribute(23, "PagerContent", (RenderFragment)BuildPager);
                // The captured instance gives BuildPager and PageChanged access to the table's
                // filtered count, page size and navigation.
                builder.AddComponentReferenceCapture(24, value => _table = (MudTable<User_ViewModel>)value);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Fills the table toolbar with a title, a spacer that pushes the search box to the far
        /// side, and the search field.
        /// </summary>
        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Style", "font-family: Samim-FD !important");
            builder.AddAttribute(2, "Typo", Typo.h6);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, Resources.Resource.Users)));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(4);
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(5);
            builder.AddAttribute(6, "Placeholder", Resources.Resource.SearchPlaceHolder);
            builder.AddAttribute(7, "Adornment", Adornment.Start);
            builder.AddAttribute(8, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddAttribute(9, "IconSize", Size.Medium);
            builder.AddAttribute(10, "Class", "mt-0");
            builder.AddAttribute(11, "Value", searchString1);
            // Writing searchString1 inside an EventCallback created on this component makes it
            // rerender, so the table filters again as the text changes.
            builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => searchString1 = value));
            builder.CloseComponent();
        }

        /// <summary>
        /// The id column is written inline with Enabled set and no initial direction; the other
        /// five sortable columns go through AddSortHeader.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<User_ViewModel>>(0);
                header.AddAttribute(1, "Enabled", true);
                header.AddAttribute(2, "SortBy", new Func<User_ViewModel, object>(x => x.id));
                header.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(0, Resources.Resource.PrimaryKey)));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            // Sequences 2 to 6 are the region numbers, which keep each helper's inner numbering
            // separate from the rest of this method.
            AddSortHeader(builder, 2, x => x.phoneNumber, Resources.Resource.PhoneNumber);
            AddSortHeader(builder, 3, x => x.userName, Resources.Resource.UserName);
            AddSortHeader(builder, 4, x => x.email, Resources.Resource.Email);
            AddSortHeader(builder, 5, x => x.updateDate, Resources.Resource.UpdateDate);
            AddSortHeader(builder, 6, x => x.firstNameAndLastName, Resources.Resource.FirstNameAndLastName);

            builder.OpenComponent<MudTh>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(header => header.AddContent(0, Resources.Resource.ControlPanel)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wrapping the cell in a region lets every call reuse inner sequences 0 to 3 without
        /// clashing with its siblings in the parent builder.
        /// </summary>
        private static void AddSortHeader(RenderTreeBuilder builder, int sequence, Func<User_ViewModel, object> sortBy, string title)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTableSortLabel<User_ViewModel>>(0);
                // Each column added here is declared with an ascending initial sort direction.
                header.AddAttribute(1, "InitialDirection", SortDirection.Ascending);
                header.AddAttribute(2, "SortBy", sortBy);
                header.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(0, title)));
                header.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The DataLabel values repeat the header captions, so the columns keep their labels in
        /// MudTable's stacked layout below the Sm breakpoint.
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, User_ViewModel user)
        {
            AddCell(builder, 0, Resources.Resource.PrimaryKey, user.id);
            AddCell(builder, 1, Resources.Resource.PhoneNumber, user.phoneNumber);
            AddCell(builder, 2, Resources.Resource.UserName, user.userName);
            AddCell(builder, 3, Resources.Resource.Email, user.email);
            AddCell(builder, 4, Resources.Resource.UpdateDate, user.updateDate);
            AddCell(builder, 5, Resources.Resource.FirstNameAndLastName, user.firstNameAndLastName);

            builder.OpenComponent<MudTd>(6);
            builder.AddAttribute(7, "DataLabel", Resources.Resource.ControlPanel);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(cell => BuildControlPanel(cell, user)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Works like AddSortHeader: the region isolates sequences 0 to 2 so the same numbers can
        /// be reused for each cell in the row.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "DataLabel", label);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds the per-row actions: an Edit button plus a dropdown menu whose items pass the
        /// row's id to the disable and change-password dialogs.
        /// </summary>
        private void BuildControlPanel(RenderTreeBuilder builder, User_ViewModel user)
        {
            builder.OpenComponent<MudStack>(0);
            builder.AddAttribute(1, "Row", true);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudButtonGroup>(0);
                stack.AddAttribute(1, "Color", Color.Primary);
                stack.AddAttribute(2, "Variant", Variant.Filled);
                stack.AddAttribute(3, "ChildContent", (RenderFragment)(group =>
                {
                    group.OpenComponent<MudButton>(0);
                    // The lambda captures this row's user, so every button edits its own record.
                    group.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, args => OpenDialogUser_Edit(user.id)));
                    group.AddAttribute(2, "ChildContent", (RenderFragment)(button => button.AddContent(0, Resources.Resource.Edit)));
                    group.CloseComponent();

                    group.OpenComponent<MudMenu>(3);
                    group.AddAttribute(4, "Icon", Icons.Material.Filled.ArrowDropDown);
                    group.AddAttribute(5, "ChildContent", (RenderFragment)(menu =>
                    {
                        menu.OpenComponent<MudMenuItem>(0);
                        // The item labeled Disable opens the Delete_ActivatedUsers dialog.
                        menu.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogUser_Delete(user.id)));
                        menu.AddAttribute(2, "ChildContent", (RenderFragment)(item => item.AddContent(0, Resources.Resource.Disable)));
                        menu.CloseComponent();

                        menu.OpenComponent<MudMenuItem>(3);
                        menu.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogChangePasswordByCurrentPassword(user.id)));
                        menu.AddAttribute(5, "ChildContent", (RenderFragment)(item => item.AddContent(0, Resources.Resource.ChangePasswordByCurrentPassword)));
                        menu.CloseComponent();
                    }));
                    group.CloseComponent();
                }));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders MudTablePager for the page-size choice and record-count text, with pagination
        /// hidden, plus a separate MudPagination below it that drives page changes.
        /// </summary>
        private void BuildPager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(0);
            builder.AddAttribute(1, "Style", "font-family: Samim-FD !important");
            builder.AddAttribute(2, "HidePagination", true);
            builder.AddAttribute(3, "RowsPerPageString", Resources.Resource.RowsPerPageString);
            builder.AddAttribute(4, "PageSizeOptions", new int[] { 10, 25, 50, 100 });
            builder.AddAttribute(5, "InfoFormat", infoFormat ?? "");
            builder.AddAttribute(6, "HorizontalAlignment", HorizontalAlignment.Left);
            builder.CloseComponent();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "d-flex flex-column align-center ");
            builder.AddAttribute(9, "dir", "ltr");
            builder.AddAttribute(10, "style", "font-family: Samim-FD");
            builder.OpenComponent<MudPagination>(11);
            builder.AddAttribute(12, "Style", "font-family: Samim-FD");
            builder.AddAttribute(13, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
            builder.AddAttribute(14, "ShowNextButton", false);
            builder.AddAttribute(15, "ShowPreviousButton", false);
            // This is ceiling division of the filtered count by the page size; for example 23
            // filtered rows at 10 per page gives (23 + 9) / 10 = 3 pages, and 0 rows gives 0.
            builder.AddAttribute(16, "Count", (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
            builder.AddAttribute(17, "Class", "pa-4");
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// MudPagination reports pages starting at 1 while NavigateTo expects a zero-based index,
        /// so selecting page 3 navigates to index 2.
        /// </summary>
        private void PageChanged(int i)
        {
            _table?.NavigateTo(i - 1);
        }

        private bool FilterFunc1(User_ViewModel element) => FilterFunc(element, searchString1, options);

        /// <summary>
        /// Whitespace-only or empty search shows every row; otherwise the row is kept if the text
        /// appears, ignoring case, in the user name, full name, email or phone number. For example
        /// "ali" matches a user name "Ali". The id column is not searched.
        /// </summary>
        private bool FilterFunc(User_ViewModel element, string searchString, IEnumerable<string> options)
        {
            if (string.IsNullOrWhiteSpace(searchString))
            {
                return true;
            }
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


        /// <summary>
        /// The loading flag is reset on both paths; any exception from the load ends up as Error
        /// instead of escaping the component lifecycle.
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
        /// On success the whole list is replaced with the server data; on a failed response the
        /// current list is kept and only an error snackbar is shown.
        /// </summary>
        private async Task LoadDataFromServer()
        {
            try
            {
                _loading = true;
                var response = await IUserRepository.GetListActivatedUsersAsync();
                if (response.Success)
                {
                    UserIEnumerable = response.Data;
                }
                else
                {
                    // Earlier snackbars are cleared and the position is set to bottom-start before
                    // the failure message is added.
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(Resources.Resource.Failed, Severity.Error);
                }
                _loading = false;
            }
            catch (Exception)
            {
                // Rethrowing sends the exception on to the caller; from OnInitializedAsync it
                // becomes the Error text.
                throw;
            }
        }

        /// <summary>
        /// No parameters are passed; after any result that is not a cancel, the full list is
        /// fetched again from the server.
        /// </summary>
        private async Task OpenDialogUser_Create()
        {

            var parameters = new DialogParameters<Create_ActivatedUsers>();

            var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.ExtraExtraLarge };

            var modal = MudDialogService.Show<Create_ActivatedUsers>(null, parameters, options);

            var result = await modal.Result;
            if (!result.Canceled)
            {
                await LoadDataFromServer();
                StateHasChanged();
            }
        }


        /// <summary>
        /// On a non-cancelled result, the dialog's data is cast to UserViewModel and copied onto
        /// the matching row. The row is found by id in a copied list.
        /// </summary>
        private async Task OpenDialogUser_Edit(string UserID)
        {
            var parameters = new DialogParameters<Edit_ActivatedUsers>();
            parameters.Add(x => x.UserId, UserID);

            var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.ExtraExtraLarge };

            var modal = MudDialogService.Show<Edit_ActivatedUsers>(null, parameters, options);

            var result = await modal.Result;
            if (!result.Canceled)
            {
                //Update record in grid after close dialog
                if(UserIEnumerable != null)
                {
                    // Copying into a new list and assigning it back gives the table a new Items
                    // reference, so it reflects the changed row.
                    List<User_ViewModel> newList = UserIEnumerable.ToList();
                    var index = newList.FindIndex(p => p.id == UserID);
                    if(index != -1)
                    {
                        // The row's update date is set to the client's local time rather than to
                        // any value returned by the dialog.
                        var editedUser = (UserViewModel)result.Data;
                        newList[index].phoneNumber = editedUser.PhoneNumber;
                        newList[index].email = editedUser.Email;
                        newList[index].firstNameAndLastName = editedUser.FirstNameAndLastName;
                        newList[index].userTellNumber = editedUser.UserTellNumber;
                        newList[index].updateDate = DateTime.Now;
                        newList[index].userName = editedUser.UserName;
                        UserIEnumerable = newList;
                    }
                    // Runs whether or not a matching row was found.
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// On a non-cancelled result, rows whose id equals the id returned by the dialog are
        /// removed locally, without a server reload.
        /// </summary>
        private async Task OpenDialogUser_Delete(string userID)
        {
            var parameters = new DialogParameters<Delete_ActivatedUsers>();
            parameters.Add(x => x.UserID, userID);

            var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Large };

            var modal = MudDialogService.Show<Delete_ActivatedUsers>(null, parameters, options);

            var result = await modal.Result;
            if (!result.Canceled)
            {
                //Update grid after close dialog
                if (UserIEnumerable != null)
                {
                    List<User_ViewModel> newList = UserIEnumerable.ToList();
                    // The id compared here comes from result.Data cast to string, not from the
                    // userID parameter; RemoveAll removes nothing if no id matches.
                    newList.RemoveAll(p => p.id == (string)result.Data);
                    UserIEnumerable = newList;
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Only waits for the dialog to close; its result is ignored and the table is not
        /// refreshed.
        /// </summary>
        private async Task OpenDialogChangePasswordByCurrentPassword(string UserID)
        {
            var parameters = new DialogParameters<DialogChangePasswordByCurrentPassword>();
            parameters.Add(x => x.UserID, UserID);

            var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Large };

            var modal = MudDialogService.Show<DialogChangePasswordByCurrentPassword>(null, parameters, options);

            await modal.Result;
        }
    }
}
