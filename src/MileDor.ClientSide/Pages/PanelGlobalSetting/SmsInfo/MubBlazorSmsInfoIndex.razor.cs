/*
 * A Blazor page at /smsInfo lists SMS panel settings in a MudBlazor table whose markup is built by
 * hand in BuildRenderTree. On initialization the injected repository loads every record into
 * SmsInfoViewModelIEnumerable, and the table filters that list in the browser by the search box
 * text through FilterFunc1. The add button, the per-row Edit button and the per-row Disable menu
 * item each open a MudBlazor dialog; when the dialog closes without being canceled, the list is
 * fetched again and the page re-renders. The table reference captured during rendering (_table)
 * feeds the custom page-count calculation and PageChanged, while _loading and Error carry fetch
 * state into the render.
 */
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.DTOs;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Utilities;
using Solvalix_Shared_FrontAndBack.RolesEnum;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo;

[CustomAuthorize(PermissionEnum.Platform_PanelSettings_Create)]
[Route("/smsInfo")]
public class MubBlazorSmsInfoIndex : ComponentBase
{
    [Inject]
    private ISmsInfoRepository _ISmsInfoRepository { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IDialogService MudDialogService { get; set; }

    [Inject]
    private HttpClient httpClient { get; set; }

    private IEnumerable<string> options { get; set; } = new HashSet<string>();
    /// <summary>
    /// Set to true while the repository call is running and passed to the table's Loading
    /// parameter, so the table shows its progress bar during a fetch.
    /// </summary>
    private bool _loading = false;

    /// <summary>
    /// Starts as an empty string rather than null, so the null check in BuildRenderTree passes and
    /// an empty bold element is rendered until a failed initialization stores an exception message
    /// here.
    /// </summary>
    public string Error { get; set; } = "";

    /// <summary>
    /// Replaced as a whole by the repository's Data after each successful fetch; if that Data is
    /// null, BuildRenderTree stops after the add button and renders no table.
    /// </summary>
    public IEnumerable<SmsInfoViewModel> SmsInfoViewModelIEnumerable = new List<SmsInfoViewModel>();

    /// <summary>
    /// Assigned by the reference capture at the end of the table's render frames; it is read by
    /// PageChanged and by the pager's page-count expression.
    /// </summary>
    private MudTable<SmsInfoViewModel> _table;

    /// <summary>
    /// MudPagination reports 1-based page numbers, while MudTable.NavigateTo takes a zero-based
    /// page index, so selecting page 3 navigates to index 2.
    /// </summary>
    private void PageChanged(int i)
    {
        _table.NavigateTo(i - 1);
    }

    private string searchString1 = "";
    /// <summary>
    /// The localized label is followed by the literal {all_items} token, which MudTablePager
    /// replaces with the total item count when it renders its info text.
    /// </summary>
    private string infoFormat = $"{Resource.CountOfAllRecord}" + "{all_items}";
    public HashSet<SmsInfoViewModel> selectedItems = new HashSet<SmsInfoViewModel>();

    /// <summary>
    /// Adapts FilterFunc to the single-argument delegate that MudTable expects, reading the current
    /// search text each time the table evaluates a row.
    /// </summary>
    private bool FilterFunc1(SmsInfoViewModel element) => FilterFunc(element, searchString1, options);

    /// <summary>
    /// Returns true for every row when the search text is null, empty or whitespace; otherwise it
    /// matches only against the string form of SMSPanelName, ignoring case. For example, the search
    /// "abc" keeps a row named "XABCY" and drops a row with no such substring. No other column is
    /// searched.
    /// </summary>
    private bool FilterFunc(SmsInfoViewModel element, string searchString, IEnumerable<string> options)
    {
        if (string.IsNullOrWhiteSpace(searchString))
            return true;

        if (element.SmsInfoName.SMSPanelName.ToString().Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;

        return false;
    }

    /// <summary>
    /// Each frame gets a fixed literal sequence number so Blazor's diff can match frames between
    /// renders; these numbers must stay constant and must not be computed at runtime. The render
    /// order is page title, error text, the add button, and then the table only when the list is
    /// not null.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent",
            (RenderFragment)(title => title.AddContent(2, Resource.SmsInfoManagement)));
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
        // The permission's value, converted by ToIntAsString, is passed as the role name that
        // AuthorizeView checks before it shows the add button.
        builder.AddComponentParameter(8, "Roles", PermissionEnum.Platform_PanelSettings_View.ToIntAsString());
        builder.AddAttribute(9, "Authorized", (RenderFragment<AuthenticationState>)(state => authorized =>
        {
            authorized.OpenComponent<MudIconButton>(10);
            authorized.AddComponentParameter(11, "Color", Color.Primary);
            authorized.AddComponentParameter(12, "Icon", Icons.Material.Filled.Add);
            // Because the callback is created with this component as its receiver, the component
            // re-renders after the create dialog's handler finishes.
            authorized.AddComponentParameter(13, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialogSmsInfoViewModel_Create));
            authorized.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Returning here leaves the table unrendered; _table keeps whatever reference it last
        // held.
        if (SmsInfoViewModelIEnumerable == null)
            return;

        builder.OpenComponent<MudTable<SmsInfoViewModel>>(14);
        builder.AddComponentParameter(15, "Loading", _loading);
        builder.AddComponentParameter(16, "Items", SmsInfoViewModelIEnumerable);
        // MudTable applies this predicate to Items when it renders, so a change to searchString1
        // narrows the rows on the next render.
        builder.AddComponentParameter(17, "Filter", new Func<SmsInfoViewModel, bool>(FilterFunc1));
        builder.AddComponentParameter(18, "SelectOnRowClick", true);
        builder.AddComponentParameter(19, "SortLabel", Resource.OrderByPlaceHolder);
        builder.AddComponentParameter(20, "Hover", true);
        builder.AddComponentParameter(21, "Striped", true);
        builder.AddComponentParameter(22, "Style", "font-family: Samim-FD !important");
        builder.AddComponentParameter(23, "Breakpoint", Breakpoint.Sm);
        builder.AddComponentParameter(24, "LoadingProgressColor", Color.Info);

        builder.AddAttribute(25, "ToolBarContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudText>(26);
            toolbar.AddComponentParameter(27, "Style", "font-family: Samim-FD !important");
            toolbar.AddComponentParameter(28, "Typo", Typo.h6);
            toolbar.AddAttribute(29, "ChildContent",
                (RenderFragment)(text => text.AddContent(30, Resource.SmsInfoManagement)));
            toolbar.CloseComponent();

            toolbar.OpenComponent<MudSpacer>(32);
            toolbar.CloseComponent();

            toolbar.OpenComponent<MudTextField<string>>(34);
            toolbar.AddComponentParameter(35, "Placeholder", Resource.SearchPlaceHolder);
            toolbar.AddComponentParameter(36, "Adornment", Adornment.Start);
            toolbar.AddComponentParameter(37, "AdornmentIcon", Icons.Material.Filled.Search);
            toolbar.AddComponentParameter(38, "IconSize", Size.Medium);
            toolbar.AddComponentParameter(39, "Class", "mt-0");
            toolbar.AddComponentParameter(40, "Value", searchString1);
            // The callback targets this component, so assigning the new search text also triggers
            // a re-render, and the table is filtered again with that text.
            toolbar.AddComponentParameter(41, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => searchString1 = value));
            toolbar.CloseComponent();
        }));

        builder.AddAttribute(42, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(43);
            header.AddAttribute(44, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<SmsInfoViewModel>>(45);
                th.AddComponentParameter(46, "Enabled", true);
                th.AddComponentParameter(47, "SortBy", new Func<SmsInfoViewModel, object>(x => x.SmsInfoID));
                th.AddAttribute(48, "ChildContent",
                    (RenderFragment)(label => label.AddContent(49, Resource.PrimaryKey)));
                th.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(51);
            header.AddAttribute(52, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<SmsInfoViewModel>>(53);
                th.AddComponentParameter(54, "InitialDirection", SortDirection.Ascending);
                // The sort key is returned as object, so ordering depends on how the table
                // compares the boxed SMSPanelName values.
                th.AddComponentParameter(55, "SortBy",
                    new Func<SmsInfoViewModel, object>(x => x.SmsInfoName.SMSPanelName));
                th.AddAttribute(56, "ChildContent",
                    (RenderFragment)(label => label.AddContent(57, Resource.SMSPanelName)));
                th.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(59);
            header.AddAttribute(60, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<SmsInfoViewModel>>(61);
                th.AddComponentParameter(62, "InitialDirection", SortDirection.Ascending);
                th.AddComponentParameter(63, "SortBy", new Func<SmsInfoViewModel, object>(x => x.UpdateDate));
                th.AddAttribute(64, "ChildContent",
                    (RenderFragment)(label => label.AddContent(65, Resource.UpdateDate)));
                th.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(67);
            header.AddAttribute(68, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<SmsInfoViewModel>>(69);
                th.AddComponentParameter(70, "InitialDirection", SortDirection.Ascending);
                th.AddComponentParameter(71, "SortBy", new Func<SmsInfoViewModel, object>(x => x.CreateDate));
                th.AddAttribute(72, "ChildContent",
                    (RenderFragment)(label => label.AddContent(73, Resource.CreateDate)));
                th.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(75);
            header.AddAttribute(76, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<SmsInfoViewModel>>(77);
                th.AddComponentParameter(78, "InitialDirection", SortDirection.Ascending);
                th.AddComponentParameter(79, "SortBy", new Func<SmsInfoViewModel, object>(x => x.IsDisable));
                th.AddAttribute(80, "ChildContent",
                    (RenderFragment)(label => label.AddContent(81, Resource.Disabled)));
                th.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(83);
            header.AddAttribute(84, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<SmsInfoViewModel>>(85);
                th.AddComponentParameter(86, "InitialDirection", SortDirection.Ascending);
                th.AddComponentParameter(87, "SortBy",
                    new Func<SmsInfoViewModel, object>(x => x.IsThisPanelTheDefaultOne));
                th.AddAttribute(88, "ChildContent",
                    (RenderFragment)(label => label.AddContent(89, Resource.IsThisSMSPanelTheDefaultOne)));
                th.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(91);
            header.AddAttribute(92, "ChildContent",
                (RenderFragment)(th => th.AddContent(93, Resource.ControlPanel)));
            header.CloseComponent();
        }));

        // The fragment is invoked once per visible item, with context holding that row's view
        // model; every button closure below captures context, so each action applies only to its
        // own row's SmsInfoID.
        builder.AddAttribute(94, "RowTemplate", (RenderFragment<SmsInfoViewModel>)(context => row =>
        {
            row.OpenComponent<MudTd>(95);
            row.AddComponentParameter(96, "DataLabel", Resource.PrimaryKey);
            row.AddAttribute(97, "ChildContent", (RenderFragment)(td => td.AddContent(98, context.SmsInfoID)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(100);
            row.AddComponentParameter(101, "DataLabel", Resource.SMSPanelName);
            row.AddAttribute(102, "ChildContent",
                (RenderFragment)(td => td.AddContent(103, context.SmsInfoName.SMSPanelName)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(105);
            row.AddComponentParameter(106, "DataLabel", Resource.UpdateDate);
            row.AddAttribute(107, "ChildContent", (RenderFragment)(td => td.AddContent(108, context.UpdateDate)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(110);
            row.AddComponentParameter(111, "DataLabel", Resource.CreateDate);
            row.AddAttribute(112, "ChildContent", (RenderFragment)(td => td.AddContent(113, context.CreateDate)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(115);
            row.AddComponentParameter(116, "DataLabel", Resource.Disabled);
            row.AddAttribute(117, "ChildContent", (RenderFragment)(td =>
            {
                // The boolean chooses which of the two localized status texts is shown; the raw
                // value is not displayed.
                if (context.IsDisable)
                    td.AddContent(118, Resource.IsDisabled);
                else
                    td.AddContent(119, Resource.IsEnabaled);
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(121);
            row.AddComponentParameter(122, "DataLabel", Resource.IsThisSMSPanelTheDefaultOne);
            row.AddAttribute(123, "ChildContent", (RenderFragment)(td =>
            {
                // The default panel is shown with a green check icon, and every other panel with a
                // red remove icon.
                if (context.IsThisPanelTheDefaultOne)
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
            row.AddComponentParameter(132, "DataLabel", Resource.ControlPanel);
            row.AddAttribute(133, "ChildContent", (RenderFragment)(td =>
            {
                td.OpenComponent<MudStack>(134);
                td.AddComponentParameter(135, "Row", true);
                td.AddAttribute(136, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudButtonGroup>(137);
                    stack.AddComponentParameter(138, "Color", Color.Primary);
                    stack.AddComponentParameter(139, "Variant", Variant.Filled);
                    stack.AddAttribute(140, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudButton>(141);
                        // The row's SmsInfoID is captured here and handed to the edit dialog as
                        // its parameter.
                        group.AddComponentParameter(142, "onclick",
                            EventCallback.Factory.Create<MouseEventArgs>(this,
                                args => OpenDialogSmsInfoViewModel_Edit(context.SmsInfoID)));
                        group.AddAttribute(143, "ChildContent",
                            (RenderFragment)(button => button.AddContent(144, Resource.Edit)));
                        group.CloseComponent();

                        group.OpenComponent<MudMenu>(146);
                        group.AddComponentParameter(147, "Icon", Icons.Material.Filled.ArrowDropDown);
                        group.AddAttribute(148, "ChildContent", (RenderFragment)(menu =>
                        {
                            menu.OpenComponent<MudMenuItem>(149);
                            // Although the menu item is labelled with the Disable text, it opens
                            // the Delete dialog for this row's id.
                            menu.AddComponentParameter(150, "OnClick",
                                EventCallback.Factory.Create<MouseEventArgs>(this,
                                    () => OpenDialogSmsInfoViewModel_Delete(context.SmsInfoID)));
                            menu.AddAttribute(151, "ChildContent",
                                (RenderFragment)(item => item.AddContent(152, Resource.Disable)));
                            menu.CloseComponent();
                        }));
                        group.CloseComponent();
                    }));
                    stack.CloseComponent();
                }));
                td.CloseComponent();
            }));
            row.CloseComponent();
        }));

        builder.AddAttribute(153, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(154);
            pager.AddComponentParameter(155, "Style", "font-family: Samim-FD !important");
            // Hiding the pager's own navigation leaves page changes to the MudPagination below,
            // while the pager still shows the rows-per-page selector and the item count text.
            pager.AddComponentParameter(156, "HidePagination", true);
            pager.AddComponentParameter(157, "RowsPerPageString", Resource.RowsPerPageString);
            pager.AddComponentParameter(158, "PageSizeOptions", new int[] { 10, 25, 50, 100 });
            pager.AddComponentParameter(159, "InfoFormat", infoFormat ?? "");
            pager.AddComponentParameter(160, "HorizontalAlignment", HorizontalAlignment.Center);
            pager.CloseComponent();

            pager.OpenElement(162, "div");
            pager.AddAttribute(163, "class", "d-flex flex-column align-center ");
            // Forces left-to-right layout for the pagination block, whatever direction the
            // surrounding page uses.
            pager.AddAttribute(164, "dir", "ltr");
            pager.AddAttribute(165, "style", "font-family: Samim-FD");
            pager.OpenComponent<MudPagination>(166);
            pager.AddComponentParameter(167, "Style", "font-family: Samim-FD");
            pager.AddComponentParameter(168, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
            pager.AddComponentParameter(169, "ShowNextButton", false);
            pager.AddComponentParameter(170, "ShowPreviousButton", false);
            // The page count is integer ceiling division of the filtered count by the page size.
            // With 23 filtered rows at 10 per page this gives (23 + 9) / 10 = 3, with exactly 20
            // rows it gives 29 / 10 = 2, and with no rows it gives 0.
            pager.AddComponentParameter(171, "Count",
                (_table.GetFilteredItemsCount() + _table.RowsPerPage - 1) / _table.RowsPerPage);
            pager.AddComponentParameter(172, "Class", "pa-4");
            pager.CloseComponent();
            pager.CloseElement();
        }));

        // The reference is assigned again each time the table is rendered, and the pager count and
        // PageChanged both rely on it.
        builder.AddComponentReferenceCapture(173, table => _table = (MudTable<SmsInfoViewModel>)table);
        builder.CloseComponent();
    }

    /// <summary>
    /// Exceptions rethrown by LoadDataFromServer end up here: their message goes into Error and
    /// _loading is reset so the table leaves its loading state. While the fetch is awaited, Blazor
    /// can render the page with _loading still true.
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
    /// On success the whole list is replaced. On an unsuccessful response the previous list is
    /// kept, any snackbars on screen are cleared, and one localized failure message is shown.
    /// Exceptions pass unchanged to the caller, and only OnInitializedAsync catches them.
    /// </summary>
    private async Task LoadDataFromServer()
    {
        try
        {
            _loading = true;
            var responseFromServerSmsInfoService =
                await _ISmsInfoRepository.GetAllSmsInfoAsync();

            if (responseFromServerSmsInfoService.Success)
            {
                SmsInfoViewModelIEnumerable = responseFromServerSmsInfoService.Data;
            }
            else
            {
                Snackbar.Clear();
                // This changes the injected snackbar service's shared configuration, so the
                // bottom-start position also applies to any later snackbars shown through it.
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add($"{Resource.Failed}",
                    Severity.Error);
            }

            _loading = false;
        }
        catch (Exception)
        {
            throw;
        }
    }

    #region

    /// <summary>
    /// The create dialog gets an empty parameter set and no title. Awaiting Result waits until the
    /// user closes the dialog; the list is fetched again only when the dialog was not canceled, and
    /// StateHasChanged then re-renders with the new data.
    /// </summary>
    private async Task OpenDialogSmsInfoViewModel_Create()
    {
        DialogParameters<DialogSmsInfo_Create> parametersForCreate = new DialogParameters<DialogSmsInfo_Create>();


        DialogOptions maxWidthOption = new DialogOptions()
            { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.ExtraLarge };

        var dialogCreate =
            await MudDialogService.Show<DialogSmsInfo_Create>(null,
                parameters: parametersForCreate, options: maxWidthOption).Result;

        if (!dialogCreate.Canceled)
        {
            await LoadDataFromServer();
            StateHasChanged();
        }
    }

    /// <summary>
    /// The edit dialog receives the row id through its strongly typed SmsInfoID parameter. As with
    /// creation, a canceled dialog leaves the current list untouched, and any other close leads to
    /// a fresh fetch and a re-render.
    /// </summary>
    private async Task OpenDialogSmsInfoViewModel_Edit(int smsInfoID)
    {
        DialogParameters<DialogSmsInfo_Edit> parametersForEdit = new DialogParameters<DialogSmsInfo_Edit>();
        parametersForEdit.Add(x => x.SmsInfoID, smsInfoID);
        DialogOptions maxWidthOption = new DialogOptions()
            { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.ExtraLarge };
        var dialogEdit =
            await MudDialogService.Show<DialogSmsInfo_Edit>(null,
                parameters: parametersForEdit, options: maxWidthOption).Result;
        if (!dialogEdit.Canceled)
        {
            await LoadDataFromServer();
            StateHasChanged();
        }
    }

    /// <summary>
    /// This dialog uses a Large maximum width instead of ExtraLarge and receives the row id the
    /// same way. The list is fetched again only when the dialog closes without being canceled.
    /// </summary>
    private async Task OpenDialogSmsInfoViewModel_Delete(int smsInfoID)
    {
        DialogParameters<DialogSmsInfo_Delete> parametersForDelete = new DialogParameters<DialogSmsInfo_Delete>();
        parametersForDelete.Add(x => x.SmsInfoID, smsInfoID);
        DialogOptions maxWidthOption = new DialogOptions()
            { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Large };
        var dialogDelete =
            await MudDialogService.Show<DialogSmsInfo_Delete>(null,
                parameters: parametersForDelete, options: maxWidthOption).Result;
        if (!dialogDelete.Canceled)
        {
            await LoadDataFromServer();
            StateHasChanged();
        }
    }

    #endregion
}
