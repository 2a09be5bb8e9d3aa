/*
 * Last step of the request wizard. On initialization it reloads the request by its ID and passes
 * it up, and FinilizeAsync sends the finalize call and ends the flow. Both results reach the
 * parent through RequestServiceViewModelChanged, so the parent's copy matches the server's. The
 * request must already exist, since both calls use its RequestServiceID.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create
{
    // Step 6: the request's totals and its finalizing. Inside the admin dialog the dialog closes with the request;
    // on the page the user goes to his requests with the success message.
    public partial class RequestService_Create_Step6
    {
        /// <summary>
        /// MudBlazor cascades this only when the component is rendered inside a dialog; otherwise
        /// it is null, and FinilizeAsync branches on that.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance? MudDialog { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private NavigationManager Navigation { get; set; } = null!;

        [Inject]
        private IRequestServiceRepository _IRequestServiceRepository { get; set; } = null!;

        [Parameter]
        public RequestServiceViewModel RequestServiceViewModel { get; set; } = null!;
        [Parameter]
        public EventCallback<RequestServiceViewModel> RequestServiceViewModelChanged { get; set; }

        [Parameter]
        public int ActiveStep { get; set; }
        [Parameter]
        public EventCallback<int> ActiveStepChanged { get; set; }

        private bool _processing = false;

        protected override async Task OnInitializedAsync()
        {
            // With no request passed in, nothing is loaded and the parent's value is left
            // unchanged.
            if (RequestServiceViewModel == null)
                return;
            // Reloading replaces the parent's copy with the server's current state of the request,
            // including its totals.
            var response = await _IRequestServiceRepository.GetThisRequestServiceByIDAsync(RequestServiceViewModel.RequestServiceID);
            if (response.Success)
            {
                RequestServiceViewModel = response.Data;
                await RequestServiceViewModelChanged.InvokeAsync(RequestServiceViewModel);
            }
        }

        public async Task FinilizeAsync()
        {
            _processing = true;
            // Needs RequestServiceViewModel to be set; if OnInitializedAsync returned early
            // because it was null, this line throws NullReferenceException.
            var response = await _IRequestServiceRepository.FinilizeTheRequestByCustomer_Step10Async(RequestServiceViewModel.RequestServiceID);
            Snackbar.Clear();
            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
            if (response.Success)
            {
                RequestServiceViewModel = response.Data;
                await RequestServiceViewModelChanged.InvokeAsync(RequestServiceViewModel);
                Snackbar.Add(response.Message, Severity.Success);

                // The finalized request becomes the dialog's result data; RequestService_Index
                // casts dialog.Data to RequestServiceViewModel and appends it to its list.
                if (MudDialog != null)
                    MudDialog.Close(DialogResult.Ok(RequestServiceViewModel));
                else // a full load: MudDialogProvider dismisses, on an in-app navigation, the dialog the next page opens at once
                    Navigation.NavigateTo("/clientside_requestservice/true", forceLoad: true);
            }
            else
            {
                Snackbar.Add(response.Message, Severity.Error);
            }
            _processing = false;
        }
    }
}
