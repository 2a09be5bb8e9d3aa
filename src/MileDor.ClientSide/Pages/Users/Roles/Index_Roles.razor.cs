/*
 * Shows the roles returned by a role repository in a MudBlazor table, with a search box, sortable
 * columns, custom paging and dialogs to create, edit, delete roles or set their permissions. The
 * whole render tree is written by hand in BuildRenderTree, which splits into helper methods for
 * the create button, toolbar, header, rows, row buttons and pager. OnInitializedAsync loads the
 * list into RoleViewModelIEnumerable, the collection bound to the table's Items. The table
 * instance is captured into _table, which the pager reads. After a dialog closes without being
 * cancelled, create reloads from the server, edit and delete change the local list, and the
 * permission dialog only triggers a re-render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.Users.Roles.DTOs;
using MileDor.ClientSide.Pages.Users.Roles.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.ClientSide.Pages.Users.Roles
{
    /// <summary>
    /// Reading this page is tied to the RolesRead permission through CustomAuthorize; creating a
    /// role is gated separately inside the markup.
    /// </summary>
    [CustomAuthorize(PermissionEnum.RolesRead)]
    [Route("/users/Roles")]
    [Route("/users/Roles/Index")]
    public class Index_Roles : ComponentBase
    {
        #region Layout

        /// <summary>
        /// Assigned by the reference capture on the table. BuildPager and PageChanged dereference
        /// it, so both depend on the table component having been created.
        /// </summary>
        private MudTable<RoleViewModel> _table;

        /// <summary>
        /// Every sequence number is a constant tied to its call site, so the renderer can match
        /// frames between renders. Changing one to a computed value or reusing one inside the same
        /// builder can make the diff misplace content. Nested fragments run on their own builders,
        /// so the numbering continues across methods only for readability.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Resource.Roles)));
            builder.CloseComponent();

            // Error starts as an empty string rather than null, so this branch runs on every
            // render and emits an empty bold element until a load failure puts a message in it.
            if (Error != null)
            {
                builder.OpenElement(3, "b");
                builder.AddContent(4, Error);
                builder.CloseElement();
            }

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-5");
            builder.OpenComponent<AuthorizeView>(7);
            // AuthorizeView treats this string as the role name to check. It is the value that
            // RolePermissionExtensions.ToIntAsString produces for RolesCreate, so the create
            // button appears only for users holding that value as a role.
            builder.AddComponentParameter(8, "Roles", RolePermissionExtensions.ToIntAsString(PermissionEnum.RolesCreate));
            // The authentication state passed in is not used; an authorized user just gets the
            // create button.
            builder.AddAttribute(9, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildCreateButton));
            builder.CloseComponent();
            builder.CloseElement();

            // The list becomes null only if the repository returns null Data. In that case the
            // table and its pager are skipped, while the title, error and create button still
            // render.
            if (RoleViewModelIEnumerable == null)
                return;

            builder.OpenComponent<MudTable<RoleViewModel>>(14);
            builder.AddComponentParameter(15, "Items", RoleViewModelIEnumerable);
            // The delegate reads searchString1 each time the table filters, so a new search value
            // takes effect on the next render without any further wiring.
            builder.AddComponentParameter(16, "Filter", new Func<RoleViewModel, bool>(FilterFunc1));
            builder.AddComponentParameter(17, "SortLabel", Resource.OrderByPlaceHolder);
            builder.AddComponentParameter(18, "Hover", true);
            builder.AddComponentParameter(19, "Striped", false);
            builder.AddComponentParameter(20, "Style", "font-family: Samim-FD !important");
            builder.AddComponentParameter(21, "Breakpoint", Breakpoint.Sm);
            builder.AddComponentParameter(22, "LoadingProgressColor", Color.Info);
            builder.AddAttribute(23, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddAttribute(40, "HeaderContent", (RenderFragment)BuildHeader);
            // Invoked once per visible item. It forwards the item to BuildRow, which closes over
            // it for the row's cells and buttons.
            builder.AddAttribute(59, "RowTemplate", (RenderFragment<RoleViewModel>)(role => rowBuilder => BuildRow(rowBuilder, role)));
            builder.AddAttribute(97, "PagerContent", (RenderFragment)BuildPager);
            builder.AddAttribute(117, "FooterContent", (RenderFragment)(footer => { }));
            // Stores the live table so the pager can read its filtered count and page size and
            // PageChanged can navigate it.
            builder.AddComponentReferenceCapture(118, value => _table = (MudTable<RoleViewModel>)value);
            builder.CloseComponent();
        }

        private void BuildCreateButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudIconButton>(10);
            builder.AddComponentParameter(11, "Icon", Icons.Material.Filled.Add);
            builder.AddComponentParameter(12, "Color", Color.Primary);
            // Passing this as the receiver makes the component re-render after the handler's task
            // completes, which shows any changes made in the dialog handler.
            builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialogCreate_Dialog));
            builder.CloseComponent();
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(24);
            builder.AddComponentParameter(25, "Style", "font-family: Samim-FD !important");
            builder.AddComponentParameter(26, "Typo", Typo.h6);
            builder.AddAttribute(27, "ChildContent", (RenderFragment)(text => text.AddContent(28, Resource.Roles)));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(30);
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(32);
            builder.AddComponentParameter(33, "Placeholder", Resource.SearchPlaceHolder);
            builder.AddComponentParameter(34, "Adornment", Adornment.Start);
            builder.AddComponentParameter(35, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddComponentParameter(36, "IconSize", Size.Medium);
            builder.AddComponentParameter(37, "Class", "mt-0");
            builder.AddComponentParameter(38, "Value", searchString1);
            // Storing the new text re-renders the component through the callback receiver, and the
            // table then filters again through FilterFunc1.
            builder.AddComponentParameter(39, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString1 = value));
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(41);
            builder.AddAttribute(42, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<RoleViewModel>>(43);
                // Sorting uses Id boxed as object, so ordering follows the Id type's own
                // comparison.
                cell.AddComponentParameter(44, "SortBy", new Func<RoleViewModel, object>(x => x.Id));
                cell.AddAttribute(45, "ChildContent", (RenderFragment)(label => label.AddContent(46, Resource.PrimaryKey)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(48);
            builder.AddAttribute(49, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<RoleViewModel>>(50);
                // This is the only column with an initial direction, so the table opens sorted by
                // name in ascending order.
                cell.AddComponentParameter(51, "InitialDirection", SortDirection.Ascending);
                cell.AddComponentParameter(52, "SortBy", new Func<RoleViewModel, object>(x => x.Name));
                cell.AddAttribute(53, "ChildContent", (RenderFragment)(label => label.AddContent(54, Resource.RoleName)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(56);
            builder.AddAttribute(57, "ChildContent", (RenderFragment)(cell => cell.AddContent(58, Resource.ControlPanel)));
            builder.CloseComponent();
        }

        private void BuildRow(RenderTreeBuilder builder, RoleViewModel role)
        {
            builder.OpenComponent<MudTd>(60);
            builder.AddComponentParameter(61, "DataLabel", Resource.PrimaryKey);
            builder.AddAttribute(62, "ChildContent", (RenderFragment)(cell => cell.AddContent(63, role.Id)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(65);
            builder.AddComponentParameter(66, "DataLabel", Resource.RoleName);
            builder.AddAttribute(67, "ChildContent", (RenderFragment)(cell => cell.AddContent(68, role.Name)));
            builder.CloseComponent();

            // A role named exactly "Admin" (ordinal, case-sensitive) gets no control cell, so it
            // has no edit, delete or permission buttons and its row has one cell fewer than the
            // header.
            if (role.Name == "Admin")
                return;

            builder.OpenComponent<MudTd>(69);
            builder.AddComponentParameter(70, "DataLabel", Resource.ControlPanel);
            builder.AddAttribute(71, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudStack>(72);
                cell.AddComponentParameter(73, "Row", true);
                cell.AddAttribute(74, "ChildContent", (RenderFragment)(stack => BuildRowButtons(stack, role)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildRowButtons(RenderTreeBuilder builder, RoleViewModel role)
        {
            builder.OpenComponent<MudButtonGroup>(75);
            builder.AddComponentParameter(76, "Color", Color.Primary);
            builder.AddComponentParameter(77, "Variant", Variant.Filled);
            builder.AddAttribute(78, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudButton>(79);
                // The lambda captures this row's role, so each button opens the dialog for its own
                // Id.
                group.AddComponentParameter(80, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogEdit_Dialog(role.Id)));
                group.AddComponentParameter(81, "StartIcon", Icons.Material.Filled.Edit);
                group.AddAttribute(82, "ChildContent", (RenderFragment)(text => text.AddContent(83, Resource.Edit)));
                group.CloseComponent();

                group.OpenComponent<MudMenu>(85);
                group.AddComponentParameter(86, "Icon", Icons.Material.Filled.ArrowDropDown);
                group.AddAttribute(87, "ChildContent", (RenderFragment)(menu =>
                {
                    menu.OpenComponent<MudMenuItem>(88);
                    menu.AddComponentParameter(89, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogDelete_Dialog(role.Id)));
                    menu.AddAttribute(90, "ChildContent", (RenderFragment)(text => text.AddContent(91, Resource.Delete)));
                    menu.CloseComponent();

                    menu.OpenComponent<MudMenuItem>(93);
                    menu.AddComponentParameter(94, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogSelectRolePermissions_Dialog(role.Id)));
                    menu.AddAttribute(95, "ChildContent", (RenderFragment)(text => text.AddContent(96, Resource.SetRolePermission)));
                    menu.CloseComponent();
                }));
                group.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildPager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(98);
            builder.AddComponentParameter(99, "Style", "font-family: Samim-FD !important");
            // The pager's built-in navigation is hidden. It still shows the rows-per-page choice
            // and the count text, and paging itself goes through the MudPagination below.
            builder.AddComponentParameter(100, "HidePagination", true);
            builder.AddComponentParameter(101, "RowsPerPageString", Resource.RowsPerPageString);
            builder.AddComponentParameter(102, "PageSizeOptions", new[] { 10, 25, 50, 100 });
            // MudTablePager replaces {all_items} in this text with the total item count.
            builder.AddComponentParameter(103, "InfoFormat", infoFormat ?? "");
            builder.AddComponentParameter(104, "HorizontalAlignment", HorizontalAlignment.Left);
            builder.CloseComponent();

            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "class", "d-flex flex-column align-center ");
            builder.AddAttribute(108, "dir", "ltr");
            builder.AddAttribute(109, "style", "font-family: Samim-FD");
            builder.OpenComponent<MudPagination>(110);
            builder.AddComponentParameter(111, "Style", "font-family: Samim-FD");
            builder.AddComponentParameter(112, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
            builder.AddComponentParameter(113, "ShowNextButton", false);
            builder.AddComponentParameter(114, "ShowPreviousButton", false);
            // Ceiling division gives the page count from the filtered rows. For example, 23
            // matches at 10 rows per page gives (23 + 9) / 10 = 3 pages, and 0 matches gives 0.
            builder.AddComponentParameter(115, "Count", (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
            builder.AddComponentParameter(116, "Class", "pa-4");
            builder.CloseComponent();
            builder.CloseElement();
        }

        #endregion Layout

        #region Route

        /// <summary>
        /// Opens the create, edit, delete and permission dialogs and returns their results.
        /// </summary>
        [Inject] private IDialogService MudDialogService { get; set; }

        [Inject] private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Source of the role list for the initial load and for the reload after a create.
        /// </summary>
        [Inject] private IRoleRepository IRoleRepository { get; set; }

        #endregion Route

        #region DTO_Variables

        /// <summary>
        /// Starts as an empty list, so the first render, which happens while OnInitializedAsync is
        /// still awaiting, shows an empty table instead of skipping it. The dialog handlers replace
        /// this reference rather than changing the list, so the table receives a new Items value.
        /// </summary>
        public IEnumerable<RoleViewModel> RoleViewModelIEnumerable = new List<RoleViewModel>();

        #endregion DTO_Variables

        #region DTO_Functions

        #region Filter

        private string searchString1 = "";

        private IEnumerable<string> options { get; set; } = new HashSet<string>();

        /// <summary>
        /// MudPagination counts pages from 1 and NavigateTo counts from 0, so selecting page 3
        /// moves the table to index 2.
        /// </summary>
        private void PageChanged(int i)
        {
            _table.NavigateTo(i - 1);
        }


        private string infoFormat = Resource.CountOfAllRecord + "{all_items}";

        #endregion Filter

        #endregion DTO_Functions

        #region Main

        public HashSet<RoleViewModel> selectedItems = new HashSet<RoleViewModel>();

        private void OnRowClick(TableRowClickEventArgs<RoleViewModel> args)
        {
            _selectedItemText = args.Item.Name + " (" + args.Item.Id + ")";
        }

        private string? _selectedItemText = "هیچ رکوردی انتخاب نشده است";

        #endregion Main

        private bool FilterFunc1(RoleViewModel element) => FilterFunc(element, searchString1, options);

        /// <summary>
        /// A blank or whitespace search matches every role. Otherwise a role matches when its Id
        /// text or its Name contains the search, ignoring case. For example, "adm" matches a role
        /// named "Admin", and "7" matches any Id containing a 7.
        /// </summary>
        private bool FilterFunc(RoleViewModel element, string searchString, IEnumerable<string> options)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if (element.Id.ToString().Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            if (element.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        public string? Error { get; set; } = "";

        #region Local_Storag_GetList

        /// <summary>
        /// Any failure during the load ends up here. Its message is shown in the bold error
        /// element, and the list keeps its initial empty value.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                await base.OnInitializedAsync();
                await LoadDataFromServer();
            }
            catch (Exception ex)
            {
                Error = ex.Message;
            }
        }

        /// <summary>
        /// Replaces the whole list with the repository's Data. Exceptions go back to the caller:
        /// OnInitializedAsync turns them into Error, while OpenDialogCreate_Dialog lets them
        /// propagate out of the click callback.
        /// </summary>
        private async Task LoadDataFromServer()
        {
            try
            {
                RoleViewModelIEnumerable = (await IRoleRepository.GetListRoleAsync()).Data;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion Local_Storag_GetList

        #region Dialog

        /// <summary>
        /// Waits for the create dialog to close. Unless it was cancelled, the full list is fetched
        /// from the server again, so the new role appears with its values as the server returns
        /// them.
        /// </summary>
        private async Task OpenDialogCreate_Dialog()
        {
            var parameters = new DialogParameters<Create_Roles>();
            DialogOptions options = new DialogOptions
            {
                CloseButton = true,
                CloseOnEscapeKey = true,
                NoHeader = false,
                MaxWidth = MaxWidth.Medium,
            };
            var dialog = await MudDialogService.Show<Create_Roles>(null, parameters, options).Result;

            if (!dialog.Canceled)
                if (RoleViewModelIEnumerable != null)
                {
                    await LoadDataFromServer();
                    StateHasChanged();
                }
        }

        /// <summary>
        /// On confirmation, the returned dialog Data is converted with ToString and written as the
        /// role's new name. ToList copies only the references, so the matching item object itself
        /// is changed. If no entry has the Id (FindIndex returns -1), the list is reassigned
        /// unchanged.
        /// </summary>
        private async Task OpenDialogEdit_Dialog(string? roleID)
        {
            var parameters = new DialogParameters<Edit_Roles>();
            parameters.Add(x => x.RoleID, roleID);

            DialogOptions options = new DialogOptions
            {
                CloseButton = true,
                CloseOnEscapeKey = true,
                MaxWidth = MaxWidth.Medium
            };

            DialogResult dialog = await MudDialogService.Show<Edit_Roles>(null, parameters, options).Result;

            if (!dialog.Canceled)
                if (RoleViewModelIEnumerable != null)
                {
                    List<RoleViewModel> newList = RoleViewModelIEnumerable.ToList();

                    var indexToChange = newList.FindIndex(p => p.Id == roleID);

                    if (indexToChange != -1)
                    {
                        newList[indexToChange].Name = dialog.Data.ToString();
                    }

                    RoleViewModelIEnumerable = newList;

                    StateHasChanged();
                }
        }

        /// <summary>
        /// The dialog Data must be the boolean true for any removal to happen. Only the local list
        /// changes; the deletion itself is not sent from here. SingleOrDefault throws
        /// InvalidOperationException if more than one entry has the same Id, and nothing changes if
        /// no entry matches.
        /// </summary>
        private async Task OpenDialogDelete_Dialog(string roleID)
        {
            var parameters = new DialogParameters<Delete_Roles>();
            parameters.Add(x => x.RoleID, roleID);

            DialogOptions options = new DialogOptions
            {
                CloseButton = true,
                CloseOnEscapeKey = true,
                NoHeader = false,
                MaxWidth = MaxWidth.Medium
            };

            DialogResult dialog = await MudDialogService.Show<Delete_Roles>(null, parameters, options).Result;

            if (!dialog.Canceled)
            {
                if (RoleViewModelIEnumerable != null && (bool)dialog.Data)
                {
                    List<RoleViewModel> newList = RoleViewModelIEnumerable.ToList();
                    RoleViewModel? roleToRemove = newList.SingleOrDefault(f => f.Id == roleID);
                    if (roleToRemove != null)
                    {
                        newList.Remove(roleToRemove);
                        RoleViewModelIEnumerable = newList;
                        StateHasChanged();
                    }
                }
            }
        }

        #endregion Dialog

        #region 

        /// <summary>
        /// The permission dialog's result does not change any data on this page. A confirmed close
        /// only calls StateHasChanged, because role permissions are not among the table's columns.
        /// </summary>
        private async Task OpenDialogSelectRolePermissions_Dialog(string roleID)
        {
            var parameters = new DialogParameters<SelectRolePermissions_Dialog>();
            parameters.Add(x => x.RoleID, roleID);

            DialogOptions options = new DialogOptions
            {
                CloseButton = true,
                CloseOnEscapeKey = true,
                MaxWidth = MaxWidth.Medium
            };

            DialogResult dialog = await MudDialogService.Show<SelectRolePermissions_Dialog>(null, parameters, options).Result;

            if (!dialog.Canceled)
                if (RoleViewModelIEnumerable != null)
                {
                    StateHasChanged();
                }
        }

        #endregion

    }
}
