/*
 * Renders a customer-address picker in code through BuildRenderTree and lets the user choose one
 * of the customer's saved addresses, add one, or edit one. OnInitializedAsync loads the capital
 * list and the customer's addresses from the request-service repository. BuildRenderTree then
 * shows a create form, an edit form or a list of address cards, depending on whether any addresses
 * exist and on the tri-state editingModeEnabaled. Both autocompletes write to shared selection
 * fields, and CapitalOrCityChangedAsync turns those selections into city lists and into IDs on the
 * create and edit models. A successful submit reloads the data and returns to the list. Choosing a
 * card sends the address and step 4 back to the parent through the bound callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using System.Threading.Tasks;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using MudBlazor;

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create
{
    public class RequestService_Create_Step3 : ComponentBase
    {
        #region Parameter

        /// <summary>
        /// Must be set before initialization, because OnInitializedAsync reads its CustomerID to
        /// load addresses. The add button and the create submit also read it.
        /// </summary>
        [Parameter]
        public CustomerViewModel Step1_ResponsecustomerViewModel { get; set; }

        [Parameter]
        public EventCallback<CustomerViewModel> Step1_ResponsecustomerViewModelChanged { get; set; }
        /// <summary>
        /// Raises the changed callback with the current value, so a parent bound to this parameter
        /// receives it.
        /// </summary>
        private async Task OnStep1_ResponsecustomerViewModelChanged()
        {
            await Step1_ResponsecustomerViewModelChanged.InvokeAsync(Step1_ResponsecustomerViewModel);
        }

        /// <summary>
        /// GoNextStep overwrites this with 4 and reports it through ActiveStepChanged.
        /// </summary>
        [Parameter]
        public int ActiveStep { get; set; }

        [Parameter]
        public EventCallback<int> ActiveStepChanged { get; set; }
        private async Task OnActiveStepChanged()
        {
            await ActiveStepChanged.InvokeAsync(ActiveStep);
        }

        /// <summary>
        /// Set by GoNextStep to the address the user selected, then pushed to the parent through
        /// CustomerAddressViewModelChanged.
        /// </summary>
        [Parameter]
        public CustomerAddressViewModel CustomerAddressViewModel { get; set; }

        [Parameter]
        public EventCallback<CustomerAddressViewModel> CustomerAddressViewModelChanged { get; set; }
        private async Task OnCustomerAddressViewModelChanged()
        {
            await CustomerAddressViewModelChanged.InvokeAsync(CustomerAddressViewModel);
        }

        #endregion

        #region Injections

        /// <summary>
        /// Each submit clears any visible messages, moves the snackbar to the bottom start and then
        /// shows the server's result message.
        /// </summary>
        [Inject]
        private ISnackbar Snackbar { get; set; }

        /// <summary>
        /// Supplies the capitals, the cities for a capital name, the customer's addresses, and the
        /// create and edit calls used below.
        /// </summary>
        [Inject]
        private IRequestServiceRepository _IRequestServiceRepository { get; set; }

        [Inject]
        private IProductRepository _IProductRepository { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Tri-state view switch: null shows the address list, true the edit form and false the
        /// create form. It is only consulted once the customer has at least one address.
        /// </summary>
        private bool? editingModeEnabaled = null;
        /// <summary>
        /// Loaded once per OnInitializedAsync call and filtered in memory by Search_capitalAsync.
        /// It stays at its previous contents if the load fails.
        /// </summary>
        private List<CapitalViewModel> CapitalViewModels = new List<CapitalViewModel>();
        private CapitalViewModel _capitalViewModelSelected;
        /// <summary>
        /// Holds the cities of the capital that was last looked up. Search_cityAsync filters its
        /// Cities.
        /// </summary>
        private Capital_CityViewModel Capital_CityViewModel = new Capital_CityViewModel();
        private CityViewModel _cityViewModel_Selected;
        /// <summary>
        /// True while a submit awaits the repository. RenderSubmitButton reads it to disable the
        /// button and show a spinner.
        /// </summary>
        private bool _processing = false;

        /// <summary>
        /// Both form models persist across renders. The create model is replaced by a new instance
        /// whenever the add button is clicked.
        /// </summary>
        private CustomerAddressViewModel_EditAction customerAddressViewModel_EditModel = new CustomerAddressViewModel_EditAction();
        private CustomerAddressViewModel_CreateAction customerAddressViewModel_CreateModel = new CustomerAddressViewModel_CreateAction();
        private List<CustomerAddressViewModel> AllCustomerAddressViewModels = new List<CustomerAddressViewModel>();

        /// <summary>
        /// Half width from the lg breakpoint up and full width below it. FullColumnClass is full
        /// width at every size.
        /// </summary>
        private const string HalfColumnClass = "col-xxl-6 col-xl-6 col-lg-6 col-md-12 col-sm-12 col-xs-12 ";
        private const string FullColumnClass = "col-xxl-12 col-xl-12 col-lg-12 col-md-12 col-sm-12 col-xs-12 ";

        #endregion

        #region Render

        /// <summary>
        /// The checks run in a fixed order. With zero addresses the create form (labelled Save)
        /// wins regardless of editingModeEnabaled. With addresses, true gives the edit form, false
        /// the create form (labelled Create) and null the card list.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (AllCustomerAddressViewModels.Count() < 1)
            {
                RenderAddressForm(builder, customerAddressViewModel_CreateModel, OnValidSubmit_CreateActionAsync, RenderCreateModelFields, Resource.Save);
                return;
            }

            if (editingModeEnabaled == true)
            {
                RenderAddressForm(builder, customerAddressViewModel_EditModel, OnValidSubmit_EditActionAsync, RenderEditModelFields, Resource.Edit);
                return;
            }

            if (editingModeEnabaled == false)
            {
                RenderAddressForm(builder, customerAddressViewModel_CreateModel, OnValidSubmit_CreateActionAsync, RenderCreateModelFields, Resource.Create);
                return;
            }

            if (editingModeEnabaled is null)
            {
                RenderAddressList(builder);
            }
        }

        /// <summary>
        /// Shared form layout for create and edit. Only the model instance, the submit handler, the
        /// field fragment and the button text differ. The DataAnnotationsValidator inside the
        /// EditForm checks the model's annotations, so the submit handler runs only when they all
        /// pass.
        /// </summary>
        private void RenderAddressForm(RenderTreeBuilder builder, object model, Func<Task> onValidSubmit, RenderFragment addressFields, string submitText)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddComponentParameter(1, "Model", model);
            // Passing this as the receiver makes the component re-render when the submit handler
            // yields and again when it finishes.
            builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, onValidSubmit));
            // The fields bind through their own For expressions, so the EditContext handed to this
            // fragment is not read here.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => gridBuilder =>
            {
                gridBuilder.OpenComponent<MudGrid>(4);
                gridBuilder.AddComponentParameter(5, "Justify", Justify.Center);
                gridBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<DataAnnotationsValidator>(7);
                    itemBuilder.CloseComponent();

                    itemBuilder.OpenComponent<MudItem>(8);
                    itemBuilder.AddComponentParameter(9, "xl", 12);
                    itemBuilder.AddComponentParameter(10, "xxl", 12);
                    itemBuilder.AddComponentParameter(11, "lg", 12);
                    itemBuilder.AddComponentParameter(12, "md", 12);
                    itemBuilder.AddComponentParameter(13, "sm", 12);
                    itemBuilder.AddComponentParameter(14, "xs", 12);
                    itemBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(cardBuilder =>
                    {
                        cardBuilder.OpenComponent<MudCard>(16);
                        cardBuilder.AddComponentParameter(17, "Elevation", 0);
                        cardBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(contentBuilder =>
                        {
                            contentBuilder.OpenComponent<MudCardContent>(19);
                            contentBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(fieldsBuilder =>
                            {
                                fieldsBuilder.OpenElement(21, "div");
                                fieldsBuilder.AddAttribute(22, "class", "row g-5");
                                // The two autocompletes and the field fragment take the distinct
                                // sequence numbers 23, 24 and 25. The helpers open regions, so
                                // their internal numbers can restart at 0 without clashing with
                                // this method's numbers.
                                RenderCapitalAutocomplete(fieldsBuilder, 23);
                                RenderCityAutocomplete(fieldsBuilder, 24);
                                // Inserts the output of RenderCreateModelFields or
                                // RenderEditModelFields, whichever the caller passed.
                                fieldsBuilder.AddContent(25, addressFields);
                                fieldsBuilder.CloseElement();
                            }));
                            contentBuilder.CloseComponent();

                            contentBuilder.OpenComponent<MudCardContent>(26);
                            contentBuilder.AddComponentParameter(27, "Class", "d-flex justify-center flex-grow-1 gap-4");
                            contentBuilder.AddComponentParameter(28, "Elevation", "0");
                            contentBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(buttonBuilder => RenderSubmitButton(buttonBuilder, submitText)));
                            contentBuilder.CloseComponent();
                        }));
                        cardBuilder.CloseComponent();
                    }));
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Reads _processing at render time. While it is true the button is disabled, which blocks
        /// a second submit, and a spinner with the Processing text replaces submitText.
        /// </summary>
        private void RenderSubmitButton(RenderTreeBuilder builder, string submitText)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddComponentParameter(1, "Disabled", _processing);
            builder.AddComponentParameter(2, "ButtonType", ButtonType.Submit);
            builder.AddComponentParameter(3, "Width", "64px");
            builder.AddComponentParameter(4, "Height", "64px");
            builder.AddComponentParameter(5, "Variant", Variant.Filled);
            builder.AddComponentParameter(6, "Color", Color.Primary);
            builder.AddComponentParameter(7, "Class", "ml-auto");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(textBuilder =>
            {
                if (_processing)
                {
                    textBuilder.OpenComponent<MudProgressCircular>(9);
                    textBuilder.AddComponentParameter(10, "Class", "ms-n1");
                    textBuilder.AddComponentParameter(11, "Size", Size.Small);
                    textBuilder.AddComponentParameter(12, "Indeterminate", true);
                    textBuilder.CloseComponent();

                    textBuilder.OpenComponent<MudText>(13);
                    textBuilder.AddComponentParameter(14, "Class", "ms-2");
                    textBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(b => b.AddContent(16, Resource.Processing)));
                    textBuilder.CloseComponent();
                    return;
                }

                textBuilder.OpenComponent<MudText>(17);
                textBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(b => b.AddContent(19, submitText)));
                textBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Binds the selection to _capitalViewModelSelected through the Value and ValueChanged
        /// pair. ToStringFunc shows Capital_Value, or nothing for a null selection.
        /// ResetValueOnEmptyText false keeps the selection when the typed text is cleared.
        /// </summary>
        private void RenderCapitalAutocomplete(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", HalfColumnClass);
            builder.OpenComponent<MudAutocomplete<CapitalViewModel>>(2);
            builder.AddComponentParameter(3, "SelectValueOnTab", true);
            // ValueChanged only stores the selection. The city lookup and the ID copying run
            // through OpenChanged, which fires on both opening and closing the dropdown and
            // ignores the bool it receives.
            builder.AddComponentParameter(4, "OpenChanged", EventCallback.Factory.Create<bool>(this, CapitalOrCityChangedAsync));
            builder.AddComponentParameter(5, "Variant", Variant.Outlined);
            builder.AddComponentParameter(6, "Label", Resource.SelectCapital);
            builder.AddComponentParameter(7, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CapitalViewModel>>>(Search_capitalAsync));
            builder.AddComponentParameter(8, "ToStringFunc", new Func<CapitalViewModel, string>(e => e == null ? null : $"{e.Capital_Value}"));
            builder.AddComponentParameter(9, "Required", true);
            builder.AddComponentParameter(10, "ResetValueOnEmptyText", false);
            builder.AddComponentParameter(11, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddComponentParameter(12, "AdornmentColor", Color.Primary);
            builder.AddComponentParameter(13, "Value", _capitalViewModelSelected);
            builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<CapitalViewModel>(this, value => _capitalViewModelSelected = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same shape as the capital autocomplete, bound to _cityViewModel_Selected. Its search
        /// works only on the city list from the last capital lookup.
        /// </summary>
        private void RenderCityAutocomplete(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", HalfColumnClass);
            builder.OpenComponent<MudAutocomplete<CityViewModel>>(2);
            builder.AddComponentParameter(3, "SelectValueOnTab", true);
            builder.AddComponentParameter(4, "OpenChanged", EventCallback.Factory.Create<bool>(this, CapitalOrCityChangedAsync));
            builder.AddComponentParameter(5, "Variant", Variant.Outlined);
            builder.AddComponentParameter(6, "Label", Resource.SelectCity);
            builder.AddComponentParameter(7, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CityViewModel>>>(Search_cityAsync));
            builder.AddComponentParameter(8, "ToStringFunc", new Func<CityViewModel, string>(e => e == null ? null : $"{e.City_Value}"));
            builder.AddComponentParameter(9, "Required", true);
            builder.AddComponentParameter(10, "ResetValueOnEmptyText", false);
            builder.AddComponentParameter(11, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddComponentParameter(12, "AdornmentColor", Color.Primary);
            builder.AddComponentParameter(13, "Value", _cityViewModel_Selected);
            builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<CityViewModel>(this, value => _cityViewModel_Selected = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Each field gets the property twice: as an expression, so validation messages attach to
        /// it, and as its current value, plus a setter that writes edits back to the create model.
        /// </summary>
        private void RenderCreateModelFields(RenderTreeBuilder builder)
        {
            RenderNumericField(builder, 0, Resource.HouseNumber, () => customerAddressViewModel_CreateModel.HouseNumber, customerAddressViewModel_CreateModel.HouseNumber, value => customerAddressViewModel_CreateModel.HouseNumber = value);
            RenderNumericField(builder, 1, Resource.Unit, () => customerAddressViewModel_CreateModel.Unit, customerAddressViewModel_CreateModel.Unit, value => customerAddressViewModel_CreateModel.Unit = value);
            RenderTextField(builder, 2, Resource.MainAddress_Title, () => customerAddressViewModel_CreateModel.MainAddress_Title, customerAddressViewModel_CreateModel.MainAddress_Title, value => customerAddressViewModel_CreateModel.MainAddress_Title = value);
            RenderTextField(builder, 3, Resource.MainAddress, () => customerAddressViewModel_CreateModel.MainAddress, customerAddressViewModel_CreateModel.MainAddress, value => customerAddressViewModel_CreateModel.MainAddress = value, 3);
        }

        /// <summary>
        /// Mirrors RenderCreateModelFields, but reads and writes the edit model that
        /// EnableEditModeByAddressIDSetAsync fills.
        /// </summary>
        private void RenderEditModelFields(RenderTreeBuilder builder)
        {
            RenderNumericField(builder, 0, Resource.HouseNumber, () => customerAddressViewModel_EditModel.HouseNumber, customerAddressViewModel_EditModel.HouseNumber, value => customerAddressViewModel_EditModel.HouseNumber = value, "InputType.Text");
            RenderNumericField(builder, 1, Resource.Unit, () => customerAddressViewModel_EditModel.Unit, customerAddressViewModel_EditModel.Unit, value => customerAddressViewModel_EditModel.Unit = value);
            RenderTextField(builder, 2, Resource.MainAddress_Title, () => customerAddressViewModel_EditModel.MainAddress_Title, customerAddressViewModel_EditModel.MainAddress_Title, value => customerAddressViewModel_EditModel.MainAddress_Title = value);
            RenderTextField(builder, 3, Resource.MainAddress, () => customerAddressViewModel_EditModel.MainAddress, customerAddressViewModel_EditModel.MainAddress, value => customerAddressViewModel_EditModel.MainAddress = value, 3);
        }

        /// <summary>
        /// Renders a required numeric input whose value is a string. The InputType parameter is
        /// added only when one is given, so otherwise the component's default applies. Skipping
        /// sequence 8 in that case is allowed, because the numbers only need to stay fixed per call
        /// site.
        /// </summary>
        private void RenderNumericField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> forExpression, string value, Action<string> valueChanged, string inputType = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", HalfColumnClass);
            builder.OpenComponent<MudNumericField<string>>(2);
            builder.AddComponentParameter(3, "Label", label);
            builder.AddComponentParameter(4, "ReadOnly", false);
            builder.AddComponentParameter(5, "Variant", Variant.Outlined);
            builder.AddComponentParameter(6, "Required", true);
            builder.AddComponentParameter(7, "For", forExpression);
            if (inputType != null)
            {
                builder.AddComponentParameter(8, "InputType", inputType);
            }
            builder.AddComponentParameter(9, "Value", value);
            builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a full-width text input that is not marked required. Passing lines sets Lines
        /// and MaxLines to the same count, so 3 gives MainAddress a fixed three-line box. Passing
        /// null leaves both at the component's defaults.
        /// </summary>
        private void RenderTextField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> forExpression, string value, Action<string> valueChanged, int? lines = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", FullColumnClass);
            builder.OpenComponent<MudTextField<string>>(2);
            if (lines.HasValue)
            {
                builder.AddComponentParameter(3, "Lines", lines.Value);
                builder.AddComponentParameter(4, "MaxLines", lines.Value);
            }
            builder.AddComponentParameter(5, "Label", label);
            builder.AddComponentParameter(6, "ReadOnly", false);
            builder.AddComponentParameter(7, "Variant", Variant.Outlined);
            builder.AddComponentParameter(8, "For", forExpression);
            builder.AddComponentParameter(9, "InputType", InputType.Text);
            builder.AddComponentParameter(10, "Value", value);
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the add button followed by one card per address. Every card reuses the same
        /// sequence numbers, so the diff matches cards by position in the list.
        /// </summary>
        private void RenderAddressList(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudIconButton>(0);
            builder.AddComponentParameter(1, "Icon", Icons.Material.Filled.Add);
            // The click sets editingModeEnabaled to false, and the event's re-render then swaps
            // this list for the create form.
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CreateAddressByCustomerID(Step1_ResponsecustomerViewModel.CustomerID)));
            builder.CloseComponent();

            if (AllCustomerAddressViewModels == null)
                return;

            // Each iteration has its own item_address variable, so each card's edit and select
            // lambdas act on that card's address.
            foreach (CustomerAddressViewModel item_address in AllCustomerAddressViewModels)
            {
                builder.OpenComponent<MudCard>(3);
                builder.AddComponentParameter(4, "Class", "p-5 m-5");
                builder.AddComponentParameter(5, "Elevation", 15);
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<MudCardHeader>(7);
                    cardBuilder.AddAttribute(8, "CardHeaderContent", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<MudText>(9);
                        headerBuilder.AddComponentParameter(10, "Typo", Typo.h6);
                        headerBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(b => b.AddContent(12, item_address.MainAddress_Title)));
                        headerBuilder.CloseComponent();
                    }));
                    cardBuilder.AddAttribute(13, "CardHeaderActions", (RenderFragment)(actionsBuilder =>
                    {
                        actionsBuilder.OpenComponent<MudIconButton>(14);
                        // Fills the edit model from this address and switches to the edit form.
                        actionsBuilder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EnableEditModeByAddressIDSetAsync(item_address.CustomerAddressID)));
                        actionsBuilder.AddComponentParameter(16, "Icon", Icons.Material.Filled.Edit);
                        actionsBuilder.AddComponentParameter(17, "Color", Color.Default);
                        actionsBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<MudCardContent>(18);
                    cardBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenComponent<MudText>(20);
                        contentBuilder.AddComponentParameter(21, "Class", "text-wrap");
                        contentBuilder.AddComponentParameter(22, "Typo", Typo.body2);
                        contentBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(b => b.AddContent(24, item_address.MainAddress)));
                        contentBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<MudCardActions>(25);
                    cardBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(actionsBuilder =>
                    {
                        actionsBuilder.OpenComponent<MudButton>(27);
                        // Pushes this address and step 4 to the parent.
                        actionsBuilder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoNextStep(item_address.CustomerAddressID)));
                        actionsBuilder.AddComponentParameter(29, "Variant", Variant.Text);
                        actionsBuilder.AddComponentParameter(30, "Color", Color.Primary);
                        actionsBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(b => b.AddContent(32, Resource.SelectThisAddress)));
                        actionsBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        #endregion

        #region OnInitializedAsync

        /// <summary>
        /// Also called again after each successful submit, so both lists are refreshed. A failed
        /// response leaves the matching list at its previous contents.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            ApiResponse<List<CapitalViewModel>> result_capital = await _IRequestServiceRepository.GetCapitals_Step3Async();
            if (result_capital.Success)
            {
                CapitalViewModels = result_capital.Data;
            }

            // Whether this returns any addresses decides between the create form and the card list
            // in BuildRenderTree.
            ApiResponse<List<CustomerAddressViewModel>> result_addresses = await _IRequestServiceRepository.GetAllCustomerAddressByCustomerID_Step6Async(Step1_ResponsecustomerViewModel.CustomerID);
            if (result_addresses.Success)
            {
                AllCustomerAddressViewModels = result_addresses.Data;
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Does nothing until a capital is selected. The placeholder set by
        /// CreateAddressByCustomerID is not null, so it passes this check and its Capital_Value is
        /// sent as it stands. Both models always get the same CapitalID and CityID, so switching
        /// between create and edit keeps the latest selection.
        /// </summary>
        public async Task CapitalOrCityChangedAsync()
        {
            if (_capitalViewModelSelected != null)
            {
                // If the lookup fails, the previous city list stays, but the IDs below are still
                // updated.
                ApiResponse<Capital_CityViewModel> result = await _IRequestServiceRepository.GetCityByCapitalName_Step4Async(_capitalViewModelSelected.Capital_Value);
                if (result.Success)
                {
                    Capital_CityViewModel = result.Data;
                }

                #region UPDATE EDIT MODEL

                customerAddressViewModel_EditModel.CapitalID = _capitalViewModelSelected.CapitalID;

                #endregion

                #region UPDATE CREATE MODEL

                customerAddressViewModel_CreateModel.CapitalID = _capitalViewModelSelected.CapitalID;

                // For example, picking a new capital runs Search_capitalAsync, which clears the
                // city. Both models then get CityID 0 until a city is chosen and a dropdown opens
                // or closes again.
                if (_cityViewModel_Selected != null)
                {
                    customerAddressViewModel_EditModel.CityID = _cityViewModel_Selected.CityID;
                    customerAddressViewModel_CreateModel.CityID = _cityViewModel_Selected.CityID;
                }
                else
                {
                    customerAddressViewModel_EditModel.CityID = 0;
                    customerAddressViewModel_CreateModel.CityID = 0;
                }

                #endregion
            }
        }

        /// <summary>
        /// The one-millisecond delay makes the method yield, as an async search function. Each
        /// capital search clears the chosen city, because a city from another capital would no
        /// longer match. Null text returns every capital. Otherwise the match is a case-insensitive
        /// substring, so typing te matches any Capital_Value containing te, TE or Te.
        /// </summary>
        private async Task<IEnumerable<CapitalViewModel>> Search_capitalAsync(string capital_Value, CancellationToken token)
        {
            await Task.Delay(1);

            _cityViewModel_Selected = null;

            if (capital_Value is null)
                return CapitalViewModels;

            return CapitalViewModels.Where(x => x.Capital_Value.Contains(capital_Value, StringComparison.InvariantCultureIgnoreCase));

        }

        /// <summary>
        /// Null text returns every city of the last looked-up capital. Otherwise it applies the
        /// same case-insensitive substring match to City_Value.
        /// </summary>
        private async Task<IEnumerable<CityViewModel>> Search_cityAsync(string city_Value, CancellationToken token)
        {
            await Task.Delay(1);

            if (city_Value is null)
                return Capital_CityViewModel.Cities;

            return Capital_CityViewModel.Cities.Where(x => x.City_Value.Contains(city_Value, StringComparison.InvariantCultureIgnoreCase));

        }

        #endregion

        #region EditMode

        /// <summary>
        /// Sets the flag before the first await, so the event's first re-render already shows the
        /// edit form. It copies every field of the chosen address into the edit model. Then it
        /// restores the capital selection by ID, fetches that capital's cities by name and
        /// preselects the city by ID.
        /// </summary>
        private async Task EnableEditModeByAddressIDSetAsync(Guid customerAddressID)
        {
            editingModeEnabaled = true;

            // SingleOrDefault throws InvalidOperationException if more than one loaded address
            // shares the ID.
            CustomerAddressViewModel editmodel = AllCustomerAddressViewModels.SingleOrDefault(a => a.CustomerAddressID == customerAddressID)!;

            #region EDIT MODEL

            customerAddressViewModel_EditModel.MainAddress_Title = editmodel.MainAddress_Title;
            customerAddressViewModel_EditModel.MainAddress = editmodel.MainAddress;
            customerAddressViewModel_EditModel.CustomerAddressID = editmodel.CustomerAddressID;
            customerAddressViewModel_EditModel.CapitalID = editmodel.CapitalID;
            customerAddressViewModel_EditModel.CityID = editmodel.CityID;
            customerAddressViewModel_EditModel.HouseNumber = editmodel.HouseNumber;
            customerAddressViewModel_EditModel.Unit = editmodel.Unit;
            customerAddressViewModel_EditModel.Longitude = editmodel.Longitude;
            customerAddressViewModel_EditModel.Latitude = editmodel.Latitude;

            #endregion

            // The capital is found in the already loaded CapitalViewModels, so the autocomplete
            // can show it without a search.
            _capitalViewModelSelected = CapitalViewModels.SingleOrDefault(x => x.CapitalID == editmodel.CapitalID)!;
            ApiResponse<Capital_CityViewModel> result = await _IRequestServiceRepository.GetCityByCapitalName_Step4Async(_capitalViewModelSelected.Capital_Value);
            if (result.Success)
            {
                Capital_CityViewModel = result.Data;
                // Runs only on a successful lookup. On failure the city list and the city
                // selection keep their earlier values.
                _cityViewModel_Selected = Capital_CityViewModel.Cities.SingleOrDefault(x => x.CityID == editmodel.CityID)!;
            }
        }

        #endregion

        #region CreateMode

        /// <summary>
        /// Starts from a fresh model, so input left from an earlier create is discarded. The
        /// customer ID is copied from Step1_ResponsecustomerViewModel.
        /// </summary>
        private void CreateAddressByCustomerID(Guid customerID)
        {
            customerAddressViewModel_CreateModel = new CustomerAddressViewModel_CreateAction();

            editingModeEnabaled = false;

            customerAddressViewModel_CreateModel.CustomerID = Step1_ResponsecustomerViewModel.CustomerID;

            // Replaces any earlier selection with empty instances rather than null.
            _capitalViewModelSelected = new CapitalViewModel();
            _cityViewModel_Selected = new CityViewModel();
        }

        #endregion

        #region GoNextStep

        /// <summary>
        /// Takes the first address with the given ID. It reports the address before the step, so
        /// the parent already has the address when the step changes to 4.
        /// </summary>
        public async Task GoNextStep(Guid select_customerAddressID)
        {
            CustomerAddressViewModel = AllCustomerAddressViewModels.FirstOrDefault(ad => ad.CustomerAddressID == select_customerAddressID)!;

            await CustomerAddressViewModelChanged.InvokeAsync(CustomerAddressViewModel);

            ActiveStep = 4;
            await ActiveStepChanged.InvokeAsync(ActiveStep);
        }

        #endregion

        #region Edit - Create

        /// <summary>
        /// Setting _processing before the await lets the yield-time re-render show the spinner. On
        /// success it shows the message, reloads both lists and clears the flag, so the render
        /// after the handler completes shows the card list. On failure the form stays open with the
        /// error message and the user's input intact.
        /// </summary>
        public async Task OnValidSubmit_EditActionAsync()
        {
            _processing = true;

            ApiResponse<CustomerAddressViewModel> result = await _IRequestServiceRepository.EditCustomerAddress_Step5_1Async(customerAddressViewModel_EditModel);

            if (result.Success)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Success);

                await OnInitializedAsync();
                StateHasChanged();

                // Cleared after the reload, so the list that is shown next already contains the
                // edited address.
                editingModeEnabaled = null;
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Error);
            }

            _processing = false;
        }

        /// <summary>
        /// Same flow as the edit submit. The customer ID is re-copied from the parameter just
        /// before sending, so the request carries the current customer even if the model was filled
        /// earlier.
        /// </summary>
        public async Task OnValidSubmit_CreateActionAsync()
        {
            _processing = true;

            customerAddressViewModel_CreateModel.CustomerID = Step1_ResponsecustomerViewModel.CustomerID;

            ApiResponse<CustomerAddressViewModel> result = await _IRequestServiceRepository.CreateCustomerAddress_Step5Async(customerAddressViewModel_CreateModel);

            if (result.Success)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Success);

                await OnInitializedAsync();
                StateHasChanged();

                editingModeEnabaled = null;
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result.Message, Severity.Error);
            }

            _processing = false;
        }

        #endregion


    }
}
