/*
 * Loads one payment record by PaymentInfoID into an edit model inside a MudBlazor dialog, then
 * saves that model back through the repository. On start it fetches the list of payment names
 * before the record, so the record's name can be matched against the list to preselect the picker.
 * The picker searches that in-memory list, and picking a name copies its ID into the model. A
 * successful save closes the dialog with the returned data; a failed save only shows an error
 * snackbar and leaves the dialog open.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.DTOs;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository.Interfaces;
using Microsoft.AspNetCore.Components.Authorization;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Resources;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using System.Security.Claims;
using System.Text.Json;
namespace MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo
{
    [CustomAuthorize(PermissionEnum.Management_SettingPaymentInfo_Edit)]
    public partial class DialogPaymentInfo_Edit : ComponentBase
    {
        /// <summary>
        /// Cascaded from the hosting dialog; both Close and Cancel go through it.
        /// </summary>
        [CascadingParameter] private MudDialogInstance? MudDialog { get; set; }

        [Parameter] public int PaymentInfoID { get; set; }

        /// <summary>
        /// Bound to the form; filled field by field in LoadDataFromServer, and its
        /// PaymentInfoNameID also changes when the picker selection changes.
        /// </summary>
        public PaymentInfoViewModel_EditAction model = new PaymentInfoViewModel_EditAction();

        [Inject] private IPaymentInfoRepository _IPaymentInfoRepository { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] IDialogService MudDialogService { get; set; }
        [Inject] HttpClient httpClient { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await LoadDataFromServer();
        }

        /// <summary>
        /// Fetched once on start; every search filters this list without asking the server again.
        /// </summary>
        List<PaymentInfoNameViewModel> paymentInfoNameViewModels = new List<PaymentInfoNameViewModel>();

        /// <summary>
        /// Current picker value, preselected from the loaded record and copied into the model by
        /// Search_paymentInfoNameChanged.
        /// </summary>
        private PaymentInfoNameViewModel selectedpaymentInfoName;

        /// <summary>
        /// True only while the save request is pending.
        /// </summary>
        private bool _processing = false;

        private async Task OnValidSubmitAsync()
        {
            _processing = true;
            var result_EditPaymentInfoAsync = await _IPaymentInfoRepository.EditPaymentInfoAsync(model);
            _processing = false;
            if (result_EditPaymentInfoAsync.Success)
            {
                // Clearing first leaves only the newest message on screen, and the position is set
                // on the shared snackbar configuration before each add.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = MudBlazor.Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result_EditPaymentInfoAsync.Message, Severity.Success);
                // The caller receives the server's returned data as the dialog result.
                MudDialog.Close(DialogResult.Ok(result_EditPaymentInfoAsync.Data));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = MudBlazor.Defaults.Classes.Position.BottomStart;
                Snackbar.Add(result_EditPaymentInfoAsync.Message, Severity.Error);
            }
        }
        void Cancel() => MudDialog.Cancel();


        private async Task LoadDataFromServer()
        {
            try
            {
                // Names are loaded first; if this call fails the list stays empty, so the match
                // below finds nothing and the picker starts blank.
                var result_GetAllPaymentInfoNameAsync = await _IPaymentInfoRepository.GetAllPaymentInfoNameAsync();
                if (result_GetAllPaymentInfoNameAsync.Success)
                {
                    paymentInfoNameViewModels = result_GetAllPaymentInfoNameAsync.Data;
                }
                else
                {
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = MudBlazor.Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(result_GetAllPaymentInfoNameAsync.Message, Severity.Error);
                }

                var result_GetThisPaymentInfoByIDAsync = await _IPaymentInfoRepository.GetThisPaymentInfoByIDAsync(PaymentInfoID);
                if (result_GetThisPaymentInfoByIDAsync.Success)
                {
                    // Yields null when no name has the record's ID; more than one match throws,
                    // which the catch below turns into a snackbar.
                    selectedpaymentInfoName = paymentInfoNameViewModels.SingleOrDefault(p => p.PaymentInfoNameID == result_GetThisPaymentInfoByIDAsync.Data.PaymentInfoName.PaymentInfoNameID);
                    model.PaymentInfoID = result_GetThisPaymentInfoByIDAsync.Data.PaymentInfoID;
                    model.PaymentInfoNameID = result_GetThisPaymentInfoByIDAsync.Data.PaymentInfoNameID;
                    model.IsDisable = result_GetThisPaymentInfoByIDAsync.Data.IsDisable;
                    model.IsThispaymentTheDefaultOne = result_GetThisPaymentInfoByIDAsync.Data.IsThispaymentTheDefaultOne;
                    model.CallBackUrl = result_GetThisPaymentInfoByIDAsync.Data.CallBackUrl;
                    model.Description = result_GetThisPaymentInfoByIDAsync.Data.Description;
                    model.MerchantIdOrTerminalID = result_GetThisPaymentInfoByIDAsync.Data.MerchantIdOrTerminalID;
                    model.UserName = result_GetThisPaymentInfoByIDAsync.Data.UserName;
                    model.Password = result_GetThisPaymentInfoByIDAsync.Data.Password;
                }
                else
                {
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = MudBlazor.Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(result_GetThisPaymentInfoByIDAsync.Message, Severity.Error);
                }
            }
            catch (Exception ex)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = MudBlazor.Defaults.Classes.Position.BottomStart;
                Snackbar.Add(ex.Message, Severity.Error);
            }

        }

        public void Search_paymentInfoNameChanged()
        {
            // A null selection leaves the previous ID in the model rather than clearing it.
            if (selectedpaymentInfoName is not null)
            {
                model.PaymentInfoNameID = selectedpaymentInfoName.PaymentInfoNameID;
            }
        }
        private async Task<IEnumerable<PaymentInfoNameViewModel>> Search_paymentInfoNameAsync(string paymentInfoName, CancellationToken token)
        {          
            // The filtering itself is synchronous; this await only makes the method yield once.
            await Task.Delay(1);
            // Empty input returns the whole list so the picker shows every name.
            if (string.IsNullOrEmpty(paymentInfoName))
                return paymentInfoNameViewModels;
            // Case-insensitive substring match, e.g. typing "ban" keeps "Bank Transfer"; the
            // filter runs only when the picker enumerates the result.
            var result = paymentInfoNameViewModels.Where(x => x.PaymentInfoName_Value.Contains(paymentInfoName.ToString(), StringComparison.InvariantCultureIgnoreCase));
            return result;
        }
    }
}
