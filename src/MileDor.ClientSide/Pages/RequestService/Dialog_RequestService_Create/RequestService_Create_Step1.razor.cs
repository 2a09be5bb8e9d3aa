/*
 * Checks a customer by phone number as step 1 of a request-service wizard. Its phone number,
 * customer and active step parameters are each bound two-way with the parent through a matching
 * Changed callback. On submit it asks the request-service repository for the customer with the
 * entered number, then pushes the number and step 2 to the parent. Only a successful lookup also
 * publishes the customer and shows a success snackbar.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create
{
    public partial class RequestService_Create_Step1
    {
        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject] IRequestServiceRepository _IRequestServiceRepository { get; set; } = null!;
        [Inject] IProductRepository _IProductRepository { get; set; } = null!;

        /// <summary>
        /// Customer from the lookup; it is replaced and sent to the parent only when the lookup
        /// succeeds.
        /// </summary>
        [Parameter]
        public CustomerViewModel Step1_ResponsecustomerViewModel { get; set; } = null!;

        [Parameter]
        public EventCallback<CustomerViewModel> Step1_ResponsecustomerViewModelChanged { get; set; }

        async Task OnStep1_ResponsecustomerViewModelChanged() =>
            await Step1_ResponsecustomerViewModelChanged.InvokeAsync(Step1_ResponsecustomerViewModel);

        /// <summary>
        /// Wizard step index shared with the parent; a finished lookup sets it to 2 on either
        /// branch.
        /// </summary>
        [Parameter]
        public int ActiveStep { get; set; } = 0;

        [Parameter]
        public EventCallback<int> ActiveStepChanged { get; set; } = new EventCallback<int>();

        async Task OnActiveStepChanged() =>
            await ActiveStepChanged.InvokeAsync(ActiveStep);

        [Parameter]
        public string PhoneNumber { get; set; } = null!;

        [Parameter]
        public EventCallback<string> PhoneNumberChanged { get; set; }

        async Task OnPhoneNumberChanged() =>
            await PhoneNumberChanged.InvokeAsync(PhoneNumber);

        /// <summary>
        /// Form model edited by the user; its number reaches the PhoneNumber parameter only on
        /// submit.
        /// </summary>
        CustomerViewModel_MobileCheck model = new();

        /// <summary>
        /// Set to true before the lookup and back to false after it.
        /// </summary>
        bool _processing = false;

        protected override void OnInitialized()
        {
            // Seeds the form with the parent's number, so a number the parent already holds
            // appears in the field.
            model.PhoneNumber = PhoneNumber;
        }

        public async Task OnValidSubmitAsync()
        {
            _processing = true;

            
               ApiResponse<CustomerViewModel?> response_GetThisCustomerByPhoneNumber_Step1Async = await _IRequestServiceRepository.GetThisCustomerByPhoneNumber_Step1Async(model.PhoneNumber);

                if (response_GetThisCustomerByPhoneNumber_Step1Async.Success)
                {
                    Step1_ResponsecustomerViewModel = response_GetThisCustomerByPhoneNumber_Step1Async.Data!;
                    await Step1_ResponsecustomerViewModelChanged.InvokeAsync(Step1_ResponsecustomerViewModel);

                    PhoneNumber = model.PhoneNumber;
                    await PhoneNumberChanged.InvokeAsync(PhoneNumber);

                    ActiveStep = 2;
                    await ActiveStepChanged.InvokeAsync(ActiveStep);

                    StateHasChanged();  // Force re-render to reflect changes

                    Snackbar.Clear();
                    // Position is set on the injected snackbar service's configuration, so later
                    // messages from that service use it too.
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(response_GetThisCustomerByPhoneNumber_Step1Async.Message, Severity.Success);

                }
                else
                {
                    // On failure the customer parameter is left as it was, and the wizard still
                    // moves on with the number alone.
                    PhoneNumber = model.PhoneNumber;
                    await PhoneNumberChanged.InvokeAsync(PhoneNumber);

                    ActiveStep = 2;
                    await ActiveStepChanged.InvokeAsync(ActiveStep);
                }
            
            _processing = false;
        }


    }
}
