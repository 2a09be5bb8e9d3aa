/*
 * Renders a product management page by building its render tree in code: a page title, a bold
 * error line, an add button shown only to holders of the create permission, and a MudTable of
 * products with search, sortable headers, per-row edit buttons and a custom pager. On
 * initialization it loads every product through the repository into ProductIEnumerable, which the
 * table uses as its item source and filters in the browser by the toolbar search text. The create
 * and edit dialogs return a ProductViewModel that is appended to, or swapped into, a fresh copy of
 * that list before re-rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.Product.DTOs;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.ClientSide.Pages.Product
{
    /// <summary>
    /// Viewing the page is gated by the Product_Index permission, while the add button inside the
    /// render tree is gated separately by Product_Create.
    /// </summary>
    [CustomAuthorize(PermissionEnum.Product_Index)]
    [Route("/product")]
    public class Product_Index : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService MudDialogService { get; set; }
        #region Properties
        [Inject]
        private IProductRepository _IProductRepository { get; set; }

        private IEnumerable<string> options { get; set; } = new HashSet<string>();
        /// <summary>
        /// Starts as an empty list so the table renders with no rows before loading finishes; it is
        /// only ever replaced as a whole, never changed in place.
        /// </summary>
        public IEnumerable<ProductViewModel> ProductIEnumerable = new List<ProductViewModel>();
        private string searchString1 = "";
        /// <summary>
        /// {all_items} is the MudTablePager placeholder for the total item count, so the pager
        /// shows the resource label followed by that count.
        /// </summary>
        private string infoFormat = Resource.CountOfAllRecord + "{all_items}";
        private bool _loading = false;
        /// <summary>
        /// Set by the reference capture in BuildRenderTree; BuildPager reads it to size the
        /// pagination and PageChanged uses it to move between pages.
        /// </summary>
        private MudTable<ProductViewModel> _table;
        public HashSet<ProductViewModel> selectedItems = new HashSet<ProductViewModel>();
        /// <summary>
        /// Starts empty and is set to an exception message by OnInitializedAsync; BuildRenderTree
        /// shows it in bold above the table.
        /// </summary>
        public String Error { get; set; } = "";
        #endregion

        #region Layout
        /// <summary>
        /// Each builder call has a fixed sequence number, because Blazor's diffing matches output
        /// across renders by these numbers. The table is emitted only while ProductIEnumerable is
        /// not null.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Resource.ProductManagement)));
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
            // AuthorizeView receives the string produced from Product_Create by
            // RolePermissionExtensions as its role name.
            builder.AddAttribute(8, "Roles", RolePermissionExtensions.ToIntAsString(PermissionEnum.Product_Create));
            // The authentication state passed in is not used; the fragment only emits the add
            // button, which opens the create dialog.
            builder.AddAttribute(9, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenComponent<MudIconButton>(10);
                authorized.AddAttribute(11, "Color", Color.Primary);
                authorized.AddAttribute(12, "Icon", Icons.Material.Filled.Add);
                authorized.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialogProduct_Create));
                authorized.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            if (ProductIEnumerable != null)
            {
                builder.OpenComponent<MudTable<ProductViewModel>>(14);
                builder.AddAttribute(15, "Loading", _loading);
                builder.AddAttribute(16, "Items", ProductIEnumerable);
                // The table calls this predicate for each item whenever it renders, so it always
                // filters with the current value of searchString1.
                builder.AddAttribute(17, "Filter", new Func<ProductViewModel, bool>(FilterFunc1));
                builder.AddAttribute(18, "SelectOnRowClick", true);
                builder.AddAttribute(19, "SortLabel", Resource.OrderByPlaceHolder);
                builder.AddAttribute(20, "Hover", true);
                builder.AddAttribute(21, "Striped", true);
                builder.AddAttribute(22, "Style", "font-family: Samim-FD !important");
                builder.AddAttribute(23, "Breakpoint", Breakpoint.Sm);
                builder.AddAttribute(24, "LoadingProgressColor", Color.Info);
                builder.AddAttribute(25, "ToolBarContent", (RenderFragment)BuildToolBar);
                builder.AddAttribute(26, "HeaderContent", (RenderFragment)BuildHeader);
                // Every product gets its own fragment, which hands that product to BuildRow to
                // emit its cells.
                builder.AddAttribute(27, "RowTemplate", (RenderFragment<ProductViewModel>)(product => row => BuildRow(row, product)));
                builder.AddAttribute(28, "PagerContent", (RenderFragment)BuildPager);
                builder.AddComponentReferenceCapture(29, table => _table = (MudTable<ProductViewModel>)table);
                builder.CloseComponent();
            }
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Style", "font-family: Samim-FD !important");
            builder.AddAttribute(2, "Typo", Typo.h6);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, Resource.ProductManagement)));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(5);
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(6);
            builder.AddAttribute(7, "Placeholder", Resource.SearchPlaceHolder);
            builder.AddAttribute(8, "Adornment", Adornment.Start);
            builder.AddAttribute(9, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddAttribute(10, "IconSize", Size.Medium);
            builder.AddAttribute(11, "Class", "mt-0");
            builder.AddAttribute(12, "Value", searchString1);
            // The callback is created with this component as its receiver, so after searchString1
            // changes the page re-renders and the table filters again.
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { searchString1 = value; }));
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<ProductViewModel>>(2);
                cell.AddAttribute(3, "Enabled", true);
                // The ID column sorts by ProductID; unlike the columns from AddSortableHeader, it
                // sets no InitialDirection.
                cell.AddAttribute(4, "SortBy", new Func<ProductViewModel, object>(x => x.ProductID));
                cell.AddAttribute(5, "ChildContent", (RenderFragment)(label => label.AddContent(6, Resource.PrimaryKey)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            // The five data columns share one helper, each with its own sort key selector and a
            // localized title.
            AddSortableHeader(builder, x => x.ProductTitle, Resource.Title);
            AddSortableHeader(builder, x => x.ProductPrice, Resource.Price);
            AddSortableHeader(builder, x => x.IsDisabaled, Resource.Disabled);
            AddSortableHeader(builder, x => x.UpdateDate, Resource.UpdateDate);
            AddSortableHeader(builder, x => x.CreateDate, Resource.CreateDate);

            builder.OpenComponent<MudTh>(20);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(cell => cell.AddContent(22, Resource.ControlPanel)));
            builder.CloseComponent();
        }

        private void AddSortableHeader(RenderTreeBuilder builder, Func<ProductViewModel, object> sortBy, string title)
        {
            builder.OpenComponent<MudTh>(10);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<ProductViewModel>>(12);
                cell.AddAttribute(13, "InitialDirection", SortDirection.Ascending);
                cell.AddAttribute(14, "SortBy", sortBy);
                cell.AddAttribute(15, "ChildContent", (RenderFragment)(label => label.AddContent(16, title)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits seven cells in the same order as BuildHeader's columns; each DataLabel is the
        /// label MudBlazor shows beside the value when the table stacks below Breakpoint.Sm.
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, ProductViewModel product)
        {
            AddCell(builder, Resource.PrimaryKey, cell => cell.AddContent(0, product.ProductID));
            AddCell(builder, Resource.Title, cell => cell.AddContent(0, product.ProductTitle));
            AddCell(builder, Resource.Price, cell => AddColoredText(cell, Color.Success, product.ProductPrice));
            AddCell(builder, Resource.Disabled, cell =>
            {
                // A disabled product shows the Disabled text in the error colour; any other shows
                // Active in the success colour.
                if (product.IsDisabaled)
                    AddColoredText(cell, Color.Error, Resource.Disabled);
                else
                    AddColoredText(cell, Color.Success, Resource.Active);
            });
            AddCell(builder, Resource.UpdateDate, cell => cell.AddContent(0, product.UpdateDate));
            AddCell(builder, Resource.CreateDate, cell => cell.AddContent(0, product.CreateDate));
            AddCell(builder, Resource.ControlPanel, cell =>
            {
                cell.OpenComponent<MudStack>(0);
                cell.AddAttribute(1, "Row", true);
                cell.AddAttribute(2, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudIconButton>(3);
                    // The lambda captures this row's product, so each Edit button opens the dialog
                    // for its own ProductID.
                    stack.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogProduct_Edit(product.ProductID)));
                    stack.AddAttribute(5, "Color", Color.Primary);
                    stack.AddAttribute(6, "Variant", Variant.Filled);
                    stack.AddAttribute(7, "ChildContent", (RenderFragment)(button => button.AddContent(8, Resource.Edit)));
                    stack.CloseComponent();
                }));
                cell.CloseComponent();
            });
        }

        private static void AddCell(RenderTreeBuilder builder, string dataLabel, RenderFragment content)
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "DataLabel", dataLabel);
            builder.AddAttribute(2, "ChildContent", content);
            builder.CloseComponent();
        }

        /// <summary>
        /// Takes object so both the numeric price and resource strings fit; AddContent renders the
        /// value's string form.
        /// </summary>
        private static void AddColoredText(RenderTreeBuilder builder, Color color, object text)
        {
            builder.OpenComponent<MudText>(10);
            builder.AddAttribute(11, "Color", color);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content => content.AddContent(13, text)));
            builder.CloseComponent();
        }

        private void BuildPager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(0);
            builder.AddAttribute(1, "Style", "font-family: Samim-FD !important");
            // The built-in page buttons are hidden, leaving the rows-per-page selector and count
            // text; the MudPagination below does the page switching.
            builder.AddAttribute(2, "HidePagination", true);
            builder.AddAttribute(3, "RowsPerPageString", Resource.RowsPerPageString);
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
            // MudPagination reports the newly selected page number, which PageChanged converts for
            // the table.
            builder.AddAttribute(13, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
            builder.AddAttribute(14, "ShowNextButton", false);
            builder.AddAttribute(15, "ShowPreviousButton", false);
            // Ceiling division of filtered rows by page size: 23 filtered items at 10 per page
            // gives (23 + 9) / 10 = 3 pages, and 0 items gives 0.
            builder.AddAttribute(16, "Count", (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
            builder.AddAttribute(17, "Class", "pa-4");
            builder.CloseComponent();
            builder.CloseElement();
        }
        #endregion

        #region Methods
        private void PageChanged(int i)
        {
            // Pagination pages count from 1 and NavigateTo takes a zero-based index, so selecting
            // page 3 moves to index 2.
            _table.NavigateTo(i - 1);
        }

        private bool FilterFunc1(ProductViewModel element) => FilterFunc(element, searchString1, options);
        /// <summary>
        /// A blank or whitespace search matches every product. Otherwise a product matches when its
        /// price's string form or its title contains the text, ignoring case; searching "12"
        /// matches a price of 1200.
        /// </summary>
        private bool FilterFunc(ProductViewModel element, string searchString, IEnumerable<string> options)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if ((element.ProductPrice).ToString().Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            if (element.ProductTitle.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        } 
        /// <summary>
        /// An exception from loading, which LoadDataFromServer passes on, is caught here; its
        /// message goes into Error and _loading is cleared so the table stops showing its progress
        /// bar.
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
        /// On success the fetched data replaces the whole list. On failure the previous list stays,
        /// initially empty, and an error snackbar appears. The catch rethrows the exception
        /// unchanged, leaving _loading true for the caller to reset.
        /// </summary>
        private async Task LoadDataFromServer()
        {
            try
            {
                _loading = true;
                var response = await _IProductRepository.GetAllProductAsync();
                if (response.Success)
                {
                    ProductIEnumerable = response.Data;

                }
                else
                {
                    // Removes earlier snackbars so only this failure message is shown.
                    Snackbar.Clear();
                    // Position is set on the shared snackbar configuration, so it also applies to
                    // snackbars shown later through this service.
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(Resource.Failed, Severity.Error);
                }
                _loading = false;
            }
            catch (Exception)
            {
                throw;
            }
            
        }
        private async Task OpenDialogProduct_Create()
        {
            var parameters = new DialogParameters<DialogProduct_Create>();
            
            var options = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.Large,
                CloseOnEscapeKey = true
            };

            // Waits until the dialog closes; null means no title, and the close button or Escape
            // key cancel it.
            var result = await MudDialogService.Show<DialogProduct_Create>(null, parameters, options).Result;

            if (!result.Canceled)
            {             
                if (ProductIEnumerable != null)
                {
                    var productlist = ProductIEnumerable.ToList();
                    // The dialog must close with a ProductViewModel as its data; data of another
                    // type makes this cast throw InvalidCastException.
                    var newproduct = (ProductViewModel)result.Data;
                    productlist.Add(newproduct);

                    // Assigning a new list gives the table a new Items reference that includes the
                    // added product.
                    ProductIEnumerable = productlist;

                    StateHasChanged();
                }
            }
        }
        private async Task OpenDialogProduct_Edit(Guid productID)
        {
            // The dialog receives the ID of the row whose Edit button was clicked.
            var parameters = new DialogParameters<DialogProduct_Edit>
            {
                { x => x.ProductID, productID }
            };

            var options = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.Large,
                CloseOnEscapeKey = true
            };

            var result = await MudDialogService.Show<DialogProduct_Edit>(null, parameters, options).Result;

            if (!result.Canceled)
            {
                if (ProductIEnumerable != null)
                {
                    var productlist = ProductIEnumerable.ToList();
                    // Finds the row by ID; if no row has that ID the list is left unchanged, but
                    // the page still re-renders.
                    var productIndex = productlist.FindIndex(p => p.ProductID == productID);
                    if (productIndex != -1)
                    {
                        var edited = (ProductViewModel)result.Data;
                        // The edited object replaces the old one at the same position, so the row
                        // keeps its place in unsorted order.
                        productlist[productIndex] = edited;

                        ProductIEnumerable = productlist;
                    }

                    StateHasChanged();
                }
            }
        }
        #endregion
    }
}
