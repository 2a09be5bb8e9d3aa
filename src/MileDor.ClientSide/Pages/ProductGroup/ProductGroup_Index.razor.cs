/*
 * Shows product groups as a tree under three tabs and lets users add and edit groups through
 * dialogs. On start and on each tab click, LoadDataFromServer asks the repository for the list
 * matching activeIndex. CreatingTreeAtOnInitioalized then turns productGroupList into the
 * TreeItems set, and the hand-written render methods feed that set into a MudTreeView placed
 * inside every tab panel. Each node's level flags decide which buttons BuildTreeItemBody draws. A
 * dialog that closes without being cancelled reloads the current tab, so the tree shows the
 * change.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.ProductGroup.DTOs;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.ProductGroup.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using System.Net.Http.Headers;

namespace MileDor.ClientSide.Pages.ProductGroup;

/// <summary>
/// The component has no markup; all output comes from BuildRenderTree and the Build* helpers below.
/// </summary>
[Route("/productgroup")]
public class ProductGroup_Index : ComponentBase
{
    private MudTable<ProductGroupViewModel> _table = default!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;
    [Inject]
    private IProductGroupRepository _IProductGroupRepository { get; set; } = default!;
    [Inject]
    private IDialogService MudDialogService { get; set; } = default!;
    /// <summary>
    /// Flat list from the last successful load. A failed load leaves the previous list in place,
    /// and the tree is rebuilt from whatever this holds.
    /// </summary>
    public List<ProductGroupViewModel> productGroupList = new List<ProductGroupViewModel>();

    /// <summary>
    /// Root nodes only; deeper nodes hang off each root's Children list. Every tab panel renders
    /// this same set.
    /// </summary>
    private HashSet<TreeItemData> TreeItems { get; set; } = new HashSet<TreeItemData>();
    /// <summary>
    /// Builds at most three levels (root, level one, level two) by repeated ParentId lookups over
    /// productGroupList, tagging each node with exactly one level flag for BuildTreeItemBody.
    /// </summary>
    public void CreatingTreeAtOnInitioalized()
    {
        // A new set on each call, so nodes from the previous load or tab do not linger.
        TreeItems = new HashSet<TreeItemData>();
        // When no group lacks a ParentId, including the empty list, the else branch below lays
        // every group out flat; an empty list gives an empty tree.
        if (productGroupList.Any(p => !p.ParentId.HasValue))
        {
            // سطح اول
            foreach (var group in productGroupList.Where(p => !p.ParentId.HasValue || !productGroupList.Any(g => g.ProductGroupID == p.ParentId)))
            {
                var childLVL0 = new List<MudBlazor.TreeItemData<string>>();
                // سطح دوم
                if (productGroupList.Any(g => g.ParentId == group.ProductGroupID))
                {
                    foreach (var subGroup1 in productGroupList.Where(g => g.ParentId == group.ProductGroupID).OrderByDescending(g => g.ParentId))
                    {
                        var childLVL1 = new List<MudBlazor.TreeItemData<string>>();
                        // سطح سوم
                        if (productGroupList.Any(g => g.ParentId == subGroup1.ProductGroupID))
                        foreach (var subGroup2 in productGroupList.Where(g => g.ParentId == subGroup1.ProductGroupID).OrderByDescending(g => g.ParentId))
                        {
                                // Level-two nodes get no children, so a group whose parent is a
                                // level-two group is not added anywhere in the tree.
                                childLVL1.Add(new TreeItemData($"سطح دو     :{subGroup2.GroupTitle}",Icons.Material.Filled.HorizontalRule, subGroup2.ProductGroupID, false, false, true));
                        }
                        // Level-one nodes carry IsChildLVL1 and own the level-two list built just
                        // above.
                        childLVL0.Add(new TreeItemData($"سطح یک     :{subGroup1.GroupTitle}",Icons.Material.Filled.PanoramaFishEye, subGroup1.ProductGroupID, false, true, false) { Children = childLVL1 });
                    }
                }

                // Root nodes carry IsParent, which gives them both the edit and the add-subgroup
                // buttons.
                TreeItems.Add(new TreeItemData($"سطح صفر     :{group.GroupTitle}",Icons.Material.Filled.Circle, group.ProductGroupID, true, false, false) { Children = childLVL0 });
            }
        }
        else
        {
            // Fallback layout: each group becomes a childless root with no level label, flagged
            // IsParent.
            foreach (var group in productGroupList)
            {
                var childLVL0 = new List<MudBlazor.TreeItemData<string>>();
                TreeItems.Add(new TreeItemData(group.GroupTitle,
                    Icons.Material.Filled.Circle, group.ProductGroupID, true, false, false)
                { Children = childLVL0 });
            }
        }
    }
    private IEnumerable<string> options { get; set; } = new HashSet<string>();
    public IEnumerable<ProductGroupViewModel> ProductGroupIEnumerable = new List<ProductGroupViewModel>();

    private string searchString1 = "";
    public HashSet<ProductGroupViewModel> selectedItems = new HashSet<ProductGroupViewModel>();

    /// <summary>
    /// The doubled braces leave a literal {all_items} placeholder after the resource text, for the
    /// table pager to fill in.
    /// </summary>
    private string infoFormat = $"{Resource.CountOfRecord}{{all_items}}";

    private void PageChanged(int i)
    {
        // The pager reports pages starting at 1 while NavigateTo takes a zero-based index, so page
        // 1 maps to index 0.
        _table.NavigateTo(i - 1);
    }

    private bool FilterFunc1(ProductGroupViewModel element) => FilterFunc(element, searchString1, options);

    /// <summary>
    /// A blank search matches everything. Otherwise an element matches only when its ImageAlt
    /// contains the text, ignoring case; the options argument plays no part.
    /// </summary>
    private bool FilterFunc(ProductGroupViewModel element, string searchString, IEnumerable<string> options)
    {
        if (string.IsNullOrWhiteSpace(searchString))
            return true;
        if (element.ImageAlt.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        return false;
    }


    /// <summary>
    /// True only while OnInitializedAsync runs the first load; BuildTabs shows a progress bar while
    /// it is set.
    /// </summary>
    private bool _loading;

    public string Error { get; set; } = "";

    /// <summary>
    /// The second crumb has no link and is disabled, so it marks the current page rather than
    /// acting as a link.
    /// </summary>
    private List<BreadcrumbItem> _itemsBreadCrumb = new List<BreadcrumbItem>
    {
        new BreadcrumbItem(Resource.AdminIndex, href: "/admin", icon: Icons.Material.Filled.Home),
        new BreadcrumbItem(text: Resource.ProductGroup, href: null, disabled: true, icon: Icons.Material.Filled.Article)
    };

    /// <summary>
    /// Sequence numbers here are fixed constants, as the renderer needs to diff frames between
    /// renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBreadcrumbs>(0);
        builder.AddComponentParameter(1, "Items", _itemsBreadCrumb);
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(2);
        builder.AddComponentParameter(3, "Class", "p-5");
        // The paper's body is built lazily by BuildPaperContent each time the paper renders.
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildPaperContent);
        builder.CloseComponent();
    }

    private void BuildPaperContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-5");
        builder.OpenComponent<AuthorizeView>(2);
        // The role string is the permission's integer value as text, so only users holding that
        // role see the add button.
        builder.AddComponentParameter(3, "Roles", RolePermissionExtensions.ToIntAsString(PermissionEnum.CreateProductGroup));
        // The authentication state is not used; authorized users get the same button.
        builder.AddComponentParameter(4, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildAddMainGroupButton));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<MudTabs>(5);
        builder.AddComponentParameter(6, "Elevation", 5);
        builder.AddComponentParameter(7, "Rounded", true);
        builder.AddComponentParameter(8, "ApplyEffectsToContainer", true);
        builder.AddComponentParameter(9, "Position", Position.Bottom);
        builder.AddComponentParameter(10, "PanelClass", "pa-6");
        // activeIndex is passed in and written back by the callback below, keeping it equal to the
        // selected tab for TabChangedAsync and for reloads after dialogs.
        builder.AddComponentParameter(11, "ActivePanelIndex", activeIndex);
        builder.AddComponentParameter(12, "ActivePanelIndexChanged", EventCallback.Factory.Create<int>(this, value => { activeIndex = value; }));
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment)BuildTabs);
        builder.CloseComponent();
    }

    private void BuildAddMainGroupButton(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "tag", true);
        // A null parent makes the create dialog add a top-level group.
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogProductGroup_Create(null)));
        builder.AddComponentParameter(3, "Icon", Icons.Material.Filled.Add);
        builder.AddComponentParameter(4, "Size", Size.Medium);
        builder.AddComponentParameter(5, "Color", Color.Inherit);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.AddMainGroup)));
        builder.CloseComponent();
    }

    private void BuildTabs(RenderTreeBuilder builder)
    {
        if (_loading)
        {
            builder.OpenComponent<MudProgressLinear>(0);
            builder.AddComponentParameter(1, "Color", Color.Primary);
            builder.AddComponentParameter(2, "Indeterminate", true);
            builder.AddComponentParameter(3, "Class", "my-7");
            builder.CloseComponent();
        }

        // Tab order must match ActiveIndexEnum (all, disabled, deleted), because the selected
        // tab's position is passed to the repository as the load filter.
        BuildTabPanel(builder, 4, Resource.AllProductGroup, null);
        BuildTabPanel(builder, 5, Resource.DisabaledProductGroup, Icons.Material.Filled.DisabledByDefault);
        BuildTabPanel(builder, 6, Resource.IsDeletedProductGroup, Icons.Material.Filled.DeleteForever);
    }

    private void BuildTabPanel(RenderTreeBuilder builder, int sequence, string title, string? icon)
    {
        // The region scopes the inner sequence numbers, so every panel can reuse 0 to 5 without
        // clashing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTabPanel>(0);
        // Clicking a panel reloads data for the value activeIndex holds at that moment.
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TabChangedAsync()));
        builder.AddComponentParameter(2, "ToolTip", title);
        builder.AddComponentParameter(3, "Text", title);
        // The "All" tab passes no icon, so parameter 4 is simply left out for it.
        if (icon != null)
        {
            builder.AddComponentParameter(4, "Icon", icon);
        }
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(panel =>
        {
            // Sets the browser tab's title to the panel title.
            panel.OpenComponent<PageTitle>(0);
            panel.AddComponentParameter(1, "ChildContent", (RenderFragment)(pageTitle => pageTitle.AddContent(0, title)));
            panel.CloseComponent();

            panel.OpenComponent<MudGrid>(2);
            panel.AddComponentParameter(3, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                // Every panel shows the same tree; only the loaded data differs between tabs.
                grid.AddComponentParameter(1, "ChildContent", (RenderFragment)BuildTreeView);
                grid.CloseComponent();
            }));
            panel.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void BuildTreeView(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTreeView<string>>(0);
        // HashSet of the derived node type converts to the read-only collection of the base type
        // through the interface's covariance.
        builder.AddComponentParameter(1, "Items", (IReadOnlyCollection<MudBlazor.TreeItemData<string>>)TreeItems);
        builder.AddComponentParameter(2, "Hover", true);
        builder.AddComponentParameter(3, "Width", "100%");
        // Each item is rendered through BuildTreeViewItem, which keeps the custom body with
        // buttons on every level.
        builder.AddComponentParameter(4, "ItemTemplate", (RenderFragment<MudBlazor.TreeItemData<string>>)(item => itemBuilder => BuildTreeViewItem(itemBuilder, item)));
        builder.CloseComponent();
    }

    private void BuildTreeViewItem(RenderTreeBuilder builder, MudBlazor.TreeItemData<string> item)
    {
        builder.OpenComponent<MudTreeViewItem<string>>(0);
        // Passing Children lets the tree view render the nested levels through the same template.
        builder.AddComponentParameter(1, "Items", item.Children);
        builder.AddComponentParameter(2, "Icon", item.Icon);
        builder.AddComponentParameter(3, "BodyContent", (RenderFragment<MudTreeViewItem<string>>)(context => body => BuildTreeItemBody(body, item)));
        builder.CloseComponent();
    }

    private void BuildTreeItemBody(RenderTreeBuilder builder, MudBlazor.TreeItemData<string> item)
    {
        // Every node built in this component is the derived TreeItemData, so the cast gives access
        // to GroupID and the level flags.
        var groupItem = item as TreeItemData;

        builder.OpenElement(0, "div");
        // Two-column grid: the title stretches on the left and the buttons sit at the right edge.
        builder.AddAttribute(1, "style", "display: grid; grid-template-columns: 1fr auto; align-items: center; width: 100%");
        builder.OpenComponent<MudText>(2);
        builder.AddComponentParameter(3, "Style", "justify-self: start;");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(text => text.AddContent(0, item.Text)));
        builder.CloseComponent();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "style", "justify-self: end;");
        // Roots and level-one nodes get edit and add-subgroup buttons. Level-two nodes get only
        // edit, so the UI offers no way to add a fourth level.
        if (groupItem!.IsParent)
        {
            BuildGroupButton(builder, 7, Resource.Edit, EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogProductGroup_Edit(groupItem.GroupID)), Icons.Material.Filled.Edit);
            BuildGroupButton(builder, 8, Resource.CreateSubGroup, EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogProductGroup_Create(groupItem.GroupID)), Icons.Material.Filled.Add);
        }
        else if (groupItem.IsChildLVL1)
        {
            BuildGroupButton(builder, 9, Resource.Edit, EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogProductGroup_Edit(groupItem.GroupID)), Icons.Material.Filled.Edit);
            BuildGroupButton(builder, 10, Resource.CreateSubGroup, EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogProductGroup_Create(groupItem.GroupID)), Icons.Material.Filled.Add);
        }
        else if (groupItem.IsChildLVL2)
        {
            BuildGroupButton(builder, 11, Resource.Edit, EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialogProductGroup_Edit(groupItem.GroupID)), Icons.Material.Filled.Edit);
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildGroupButton(RenderTreeBuilder builder, int sequence, string tooltip, EventCallback<MouseEventArgs> onClick, string icon)
    {
        // Each button sits in its own region, so 7 to 11 stay unique across branches and the inner
        // numbers can repeat.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTooltip>(0);
        builder.AddComponentParameter(1, "Text", tooltip);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudIconButton>(0);
            content.AddComponentParameter(1, "OnClick", onClick);
            content.AddComponentParameter(2, "Icon", icon);
            content.AddComponentParameter(3, "Size", Size.Medium);
            content.AddComponentParameter(4, "Color", Color.Inherit);
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Loads the "All" tab first. The StateHasChanged inside the load still renders with the
    /// progress bar, and Blazor renders again once this method finishes with _loading cleared.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        try
        {
            _loading = true;
            await LoadDataFromServer((int)ActiveIndexEnum.AllProductGroup);
            _loading = false;
        }
        catch (Exception ex)
        {
            Error = ex.Message;
        }
    }

    /// <summary>
    /// Values 0, 1 and 2 serve both as tab positions and as the filter code sent to the repository.
    /// </summary>
    public enum ActiveIndexEnum
    {
        AllProductGroup,
        DisabaledProductGroup,
        IsDeletedProductGroup
    }

    /// <summary>
    /// Zero selects the "All" tab at start, matching the first load in OnInitializedAsync.
    /// </summary>
    private int activeIndex = 0;

    private async Task TabChangedAsync()
    {
        // Each case passes the same number it matches; any other value loads nothing.
        switch (activeIndex)
        {
            case ((int)ActiveIndexEnum.AllProductGroup):
                await LoadDataFromServer((int)ActiveIndexEnum.AllProductGroup);
                break;
            case ((int)ActiveIndexEnum.DisabaledProductGroup):
                await LoadDataFromServer((int)ActiveIndexEnum.DisabaledProductGroup);
                break;
            case ((int)ActiveIndexEnum.IsDeletedProductGroup):
                await LoadDataFromServer((int)ActiveIndexEnum.IsDeletedProductGroup);
                break;
        }
    }

    private async Task LoadDataFromServer(int activeIndexEnum)
    {
        try
        {
            // The int picks which set of groups the server returns.
            var ApiResponseProductGroup = await _IProductGroupRepository.GetAllProductGroupAsync(activeIndexEnum);

            if (ApiResponseProductGroup.Success)
            {
                // The list is replaced only on success; on failure the previous tab's groups stay
                // in place and are rebuilt into the tree below.
                productGroupList = ApiResponseProductGroup.Data;
            }
            else
            {
                // Clearing first means only the newest error is on screen; it is shown at the
                // bottom start corner.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(ApiResponseProductGroup.Message, Severity.Error);
            }


            // ایجاد درختواره
            CreatingTreeAtOnInitioalized();
            StateHasChanged();
        }
        catch (Exception ex)
        {
            // Load failures are shown as a snackbar instead of propagating, so callers keep
            // running after an error.
            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            Snackbar.Add(ex.Message, Severity.Error);
        }
    }

    /// <summary>
    /// parentID becomes the dialog's ParentID: null from the top button, a root or level-one
    /// GroupID from a tree node.
    /// </summary>
    private async void OpenDialogProductGroup_Create(Guid? parentID)
    {
        DialogParameters parameters = new DialogParameters();
        parameters.Add(nameof(DialogProductGroup_Create.ParentID), parentID);

        var options = new DialogOptions()
        {
            CloseButton = true,
            CloseOnEscapeKey = true,
            MaxWidth = MaxWidth.ExtraExtraLarge
        };

        // Waits until the dialog closes; the title argument is null.
        var result = await MudDialogService.Show<DialogProductGroup_Create>(null,parameters,options).Result;

        // Only a confirmed dialog triggers a reload, and it reloads the tab that is open now
        // rather than always the "All" tab.
        if (!result.Canceled)
        {
            await LoadDataFromServer(this.activeIndex);
            CreatingTreeAtOnInitioalized();
            StateHasChanged();
        }
    }

    /// <summary>
    /// Opens the edit dialog for one group and, unless the dialog is cancelled, reloads the current
    /// tab.
    /// </summary>
    private async Task OpenDialogProductGroup_Edit(Guid groupID)
    {
        DialogParameters parameters = new DialogParameters();
        parameters.Add(nameof(DialogProductGroup_Edit.GroupID), groupID);

        var options = new DialogOptions()
        {
            CloseButton = true,
            CloseOnEscapeKey = true,
            MaxWidth = MaxWidth.ExtraExtraLarge
        };
        var result = await MudDialogService.Show<DialogProductGroup_Edit>(null, parameters, options).Result;

        if (!result.Canceled)
        {
            await LoadDataFromServer(this.activeIndex);
            CreatingTreeAtOnInitioalized();
            StateHasChanged();
        }


    }

    /// <summary>
    /// برای کنترل ویرایش آیتم های در گره ها
    /// </summary>
    public class TreeItemData : TreeItemData<string>
    {
        /// <summary>
        /// Read by the edit and add buttons to say which group they act on.
        /// </summary>
        public Guid GroupID { get; set; }
        /// <summary>
        /// Exactly one of these three flags is true for each node built in
        /// CreatingTreeAtOnInitioalized; BuildTreeItemBody checks them in this order.
        /// </summary>
        public bool IsParent { get; set; }
        public bool IsChildLVL1 { get; set; }
        public bool IsChildLVL2 { get; set; }

        /// <summary>
        /// Sets the base Text, Icon and Value along with the group id and level flags; children are
        /// attached afterwards through the Children initializer.
        /// </summary>
        public TreeItemData(string text,string icon, Guid groupID,bool isParent, bool isChildLVL1, bool isChildLVL2)
        {
            this.Text = text;
            this.Icon = icon;
            this.GroupID = groupID;
            this.Value = groupID.ToString(); // TreeItemData<T> is equal by Value: without it the HashSet keeps one group
            this.IsParent = isParent;
            this.IsChildLVL1 = isChildLVL1;
            this.IsChildLVL2 = isChildLVL2;
        }
    }
}
