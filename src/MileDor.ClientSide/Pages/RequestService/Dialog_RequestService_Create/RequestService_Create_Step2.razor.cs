/*
 * Runs the second step of a request-service dialog, where the operator confirms or enters customer
 * details. At startup it picks a mode: if step 1 handed over a customer, that customer's fields
 * seed an edit form; otherwise only the phone number seeds a create form. A valid submit sends the
 * matching model to the request-service repository. On success it pushes the returned customer,
 * the phone number and step 3 back to the parent through the two-way binding callbacks, then shows
 * the server's message in a snackbar.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create
{
    public partial class RequestService_Create_Step2
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IRequestServiceRepository _IRequestServiceRepository { get; set; }

        [Inject]
        private IProductRepository _IProductRepository { get; set; }

        #region Properties

        /// <summary>
        /// Paired with PhoneNumberChanged for two-way binding. Assigning the property alone does
        /// not update the parent until the callback is invoked.
        /// </summary>
        [Parameter]
        public string PhoneNumber { get; set; }
        [Parameter]
        public EventCallback<string> PhoneNumberChanged { get; set; }
        private async Task OnPhoneNumberChanged()
        {
            await PhoneNumberChanged.InvokeAsync(PhoneNumber);
        }

        [Parameter]
        public CustomerViewModel Step1_ResponsecustomerViewModel { get; set; }
        [Parameter]
        public EventCallback<CustomerViewModel> Step1_ResponsecustomerViewModelChanged { get; set; }
        private async Task OnStep1_ResponsecustomerViewModelChanged()
        {
            await Step1_ResponsecustomerViewModelChanged.InvokeAsync(Step1_ResponsecustomerViewModel);
        }

        /// <summary>
        /// Assigning 3 and invoking ActiveStepChanged is how every success path hands control to
        /// the next step.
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
        /// Only one of these two models is filled by OnInitializedAsync, depending on whether step
        /// 1 supplied a customer.
        /// </summary>
        CustomerViewModel_CreateAction Create_Model = new CustomerViewModel_CreateAction();
        CustomerViewModel_EditAction Edit_Model = new CustomerViewModel_EditAction();

        #endregion



        #region Methods

        /// <summary>
        /// Advances without a server call by copying the edited phone, name and national code into
        /// the parent's customer object in place. CustomerID is left as it was. This assumes step 1
        /// supplied a customer, because the object is dereferenced without a null check.
        /// </summary>
        public async Task GoNextStep()
        {
            PhoneNumber = Edit_Model.PhoneNumber;
            await PhoneNumberChanged.InvokeAsync(PhoneNumber);

            Step1_ResponsecustomerViewModel.PhoneNumber = Edit_Model.PhoneNumber;
            Step1_ResponsecustomerViewModel.FirstNameAndLastName = Edit_Model.FirstNameAndLastName;
            Step1_ResponsecustomerViewModel.NationalCode = Edit_Model.NationalCode;
            await Step1_ResponsecustomerViewModelChanged.InvokeAsync(Step1_ResponsecustomerViewModel);

            ActiveStep = 3;
            await ActiveStepChanged.InvokeAsync(ActiveStep);
        }

        #region EditActionAsync

        /// <summary>
        /// Chooses the mode. For example, with no customer from step 1 and a PhoneNumber passed in,
        /// only Create_Model.PhoneNumber is set and Edit_Model stays empty.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            if (Step1_ResponsecustomerViewModel != null)
            {
                Edit_Model.NationalCode = Step1_ResponsecustomerViewModel.NationalCode;
                Edit_Model.PhoneNumber = Step1_ResponsecustomerViewModel.PhoneNumber;
                Edit_Model.FirstNameAndLastName = Step1_ResponsecustomerViewModel.FirstNameAndLastName;
                Edit_Model.CustomerID = Step1_ResponsecustomerViewModel.CustomerID;
            }

            else
            {
                Create_Model.PhoneNumber = PhoneNumber;
            }

        }

        /// <summary>
        /// Set to true by EnableEditMode, and nothing in this class sets it back to false.
        /// </summary>
        private bool editingModeEnabaled;

        private void EnableEditMode()
        {
            editingModeEnabaled = true;
        }

        private bool _processing = false;

        /// <summary>
        /// On success, the parent's customer is replaced by the server's returned Data rather than
        /// by Edit_Model. On failure the step does not change and only the error message is shown.
        /// </summary>
        public async Task OnValidSubmit_EditActionAsync()
        {
            _processing = true;
            var response = await _IRequestServiceRepository.EditCustomer_Step2_1Async(Edit_Model);
            if (response.Success == true)
            {
                Step1_ResponsecustomerViewModel = response.Data;
                await Step1_ResponsecustomerViewModelChanged.InvokeAsync(Step1_ResponsecustomerViewModel);

                PhoneNumber = Edit_Model.PhoneNumber;
                await PhoneNumberChanged.InvokeAsync(PhoneNumber);

                ActiveStep = 3;
                await ActiveStepChanged.InvokeAsync(ActiveStep);

                StateHasChanged();
                // Clear removes any earlier toasts so only this result is visible, and it appears
                // at the bottom-start position.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Success);
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Error);
            }
            _processing = false;
        }

        #endregion

        #region CreateActionAsync
        /// <summary>
        /// Same flow as the edit submit, except the step is advanced before the customer is pushed
        /// and the phone number comes from Create_Model.
        /// </summary>
        public async Task OnValidSubmit_CreateActionAsync()
        {
            _processing = true;
            var response = await _IRequestServiceRepository.CreateCustomer_Step2Async(Create_Model);
            if (response.Success == true)
            {
                ActiveStep = 3;
                await ActiveStepChanged.InvokeAsync(ActiveStep);

                Step1_ResponsecustomerViewModel = response.Data;
                await Step1_ResponsecustomerViewModelChanged.InvokeAsync(Step1_ResponsecustomerViewModel);


                PhoneNumber = Create_Model.PhoneNumber;
                await PhoneNumberChanged.InvokeAsync(PhoneNumber);

                StateHasChanged();
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Success);
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(response.Message, Severity.Error);
            }
            // Reset on both the success and failure branches once the repository call has
            // returned.
            _processing = false;

        }
        #endregion

        #endregion
    }
}
