/*
 * One step of the request wizard. The parent passes in the customer from step 1 and the chosen
 * address, and it holds the request and the active step through two-way bindings, each a value
 * paired with a Changed callback. GoNextStep reads both IDs, so the customer and the address must
 * be set before it runs. It writes the resulting request back first and only then moves the step
 * on, so the next step already sees the request.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create
{
    // Step 4: the request for the chosen customer and address. A request of this customer that is not final yet
    // is moved to the address; otherwise a new one is made.
    public partial class RequestService_Create_Step4
    {
        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private IRequestServiceRepository _IRequestServiceRepository { get; set; } = null!;

        [Parameter]
        public RequestServiceViewModel RequestServiceViewModel { get; set; } = null!;
        [Parameter]
        public EventCallback<RequestServiceViewModel> RequestServiceViewModelChanged { get; set; }

        [Parameter]
        public CustomerAddressViewModel CustomerAddressViewModel { get; set; } = null!;
        [Parameter]
        public EventCallback<CustomerAddressViewModel> CustomerAddressViewModelChanged { get; set; }

        [Parameter]
        public int ActiveStep { get; set; }
        [Parameter]
        public EventCallback<int> ActiveStepChanged { get; set; }

        [Parameter]
        public CustomerViewModel Step1_ResponsecustomerViewModel { get; set; } = null!;
        [Parameter]
        public EventCallback<CustomerViewModel> Step1_ResponsecustomerViewModelChanged { get; set; }

        /// <summary>
        /// True while GoNextStep runs; it is cleared after the success branch and the failure
        /// branch alike.
        /// </summary>
        private bool _processing = false;

        public async Task GoNextStep()
        {
            _processing = true;

            ApiResponse<RequestServiceViewModel> response;
            // Any response with Success false leads to the create branch, not only the case where
            // no open request exists.
            var notFinaly = await _IRequestServiceRepository.GetRequestServiceByCustomerIDThatIsNotFinalyAsync(Step1_ResponsecustomerViewModel.CustomerID);
            if (notFinaly.Success)
            {
                response = await _IRequestServiceRepository.EditRequestServiceAddress_Step7_2Async(new RequestServiceViewModel_EditAction
                {
                    RequestServiceID = notFinaly.Data.RequestServiceID,
                    CustomerAddressID = CustomerAddressViewModel.CustomerAddressID,
                });
            }
            else
            {
                response = await _IRequestServiceRepository.CreateRequestService_Step7Async(new RequestServiceViewModel_CreateAction
                {
                    CustomerID = Step1_ResponsecustomerViewModel.CustomerID,
                    CustomerAddressID = CustomerAddressViewModel.CustomerAddressID,
                });
            }

            // Clear drops earlier messages so only this result shows. The position is set before
            // Add so that it applies to this message.
            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            if (response.Success)
            {
                RequestServiceViewModel = response.Data;
                // Setting the local property alone would not reach the parent; InvokeAsync passes
                // the new request up so that a @bind on the parent updates.
                await RequestServiceViewModelChanged.InvokeAsync(RequestServiceViewModel);

                ActiveStep = 5;
                await ActiveStepChanged.InvokeAsync(ActiveStep);

                Snackbar.Add(response.Message, Severity.Success);
            }
            else
            {
                // On failure the step stays where it is and the request is not replaced.
                Snackbar.Add(response.Message, Severity.Error);
            }
            _processing = false;
        }
    }
}
