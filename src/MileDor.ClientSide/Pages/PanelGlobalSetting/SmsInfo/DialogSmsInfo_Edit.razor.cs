/*
 * A Blazor dialog that edits one stored SMS panel setting, chosen by the SmsInfoID parameter. When
 * it opens, LoadDataFromServer first fetches every SMS panel name and then the record itself. It
 * copies the record's fields into model and picks the matching name for the selection. The
 * autocomplete search filters the loaded name list, and each new choice writes its ID back into
 * model. A valid submit sends model to EditSmsInfoAsync and, on success, closes the dialog with
 * the edited data.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Net.Http;
using MileDor.ClientSide.Services;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository.Interfaces;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.DTOs;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo
{
    [CustomAuthorize(PermissionEnum.PanelGlobalSetting_SmsInfo_Edit)]
    public partial class DialogSmsInfo_Edit
    {
        [Inject] ISmsInfoRepository _ISmsInfoRepository { set; get; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService MudDialogService { set; get; }
        [Inject] private HttpClient httpClient { get; set; }

        [CascadingParameter] MudDialogInstance MudDialog { get; set; }
        [Parameter] public int SmsInfoID { get; set; }
        /// <summary>
        /// True only while OnValidSubmitAsync awaits the edit request.
        /// </summary>
        private bool _processing = false;
        /// <summary>
        /// Filled field by field from the fetched record, updated by the name selection, and sent
        /// whole to EditSmsInfoAsync.
        /// </summary>
        public SmsInfoViewModel_EditAction model = new();
        private List<SmsInfoNameViewModel> smsInfoNameViewModels = new();
        /// <summary>
        /// Null until a name from the list matches the record's SmsInfoNameID, or when the user has
        /// cleared the choice.
        /// </summary>
        public SmsInfoNameViewModel smsInfoNameViewModelSelected;

        private async Task LoadDataFromServer()
        {
            try
            {
                // The name list is fetched before the record because the selection lookup below
                // searches it. If this call fails, the list stays empty, the selection ends up
                // null, and the record's fields still load.
                ApiResponse<List<SmsInfoNameViewModel>> result_smsInfoNameViewModels = await _ISmsInfoRepository.GetSmsInfoNameListAsync();
                if (result_smsInfoNameViewModels.Success == true)
                {
                    smsInfoNameViewModels = result_smsInfoNameViewModels.Data;
                }
                else
                {
                    // Clearing first means only the latest message is shown; every branch below
                    // follows the same three steps.
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(result_smsInfoNameViewModels.Message, Severity.Error);
                }
                ApiResponse<SmsInfoViewModel> result_GetThisSmsInfoByIDAsync = await _ISmsInfoRepository.GetThisSmsInfoByIDAsync(SmsInfoID);
                if (result_GetThisSmsInfoByIDAsync.Success == true)
                {
                    // SingleOrDefault gives null when no name matches and throws when two share
                    // the ID. That exception jumps to the catch, so the model fields below stay
                    // unset.
                    smsInfoNameViewModelSelected = smsInfoNameViewModels.Where(s => s.SmsInfoNameID == result_GetThisSmsInfoByIDAsync.Data.SmsInfoNameID).SingleOrDefault();
                    model.SmsInfoID = result_GetThisSmsInfoByIDAsync.Data.SmsInfoID;
                    model.SmsInfoNameID = result_GetThisSmsInfoByIDAsync.Data.SmsInfoNameID;
                    model.IsDisable = result_GetThisSmsInfoByIDAsync.Data.IsDisable;
                    model.ApiBaseUrl = result_GetThisSmsInfoByIDAsync.Data.ApiBaseUrl;
                    model.IsThisPanelTheDefaultOne = result_GetThisSmsInfoByIDAsync.Data.IsThisPanelTheDefaultOne;
                    model.PatternCode_Auth_OneVariable_AfterRegistration = result_GetThisSmsInfoByIDAsync.Data.PatternCode_Auth_OneVariable_AfterRegistration;
                    model.PatternCode_Auth_OneVariable_Authentication = result_GetThisSmsInfoByIDAsync.Data.PatternCode_Auth_OneVariable_Authentication;
                    model.SenderNumber = result_GetThisSmsInfoByIDAsync.Data.SenderNumber;
                    model.UserName = result_GetThisSmsInfoByIDAsync.Data.UserName;
                    model.Password = result_GetThisSmsInfoByIDAsync.Data.Password;
                    model.PrivateApiKey = result_GetThisSmsInfoByIDAsync.Data.PrivateApiKey;
                }
                else
                {
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(result_GetThisSmsInfoByIDAsync.Message, Severity.Error);
                }
            }
            catch (Exception exp)
            {
                // Any exception from either request ends up here; model keeps whatever was
                // assigned before the failure.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(exp.Message, Severity.Error);
            }
        }
        protected async override Task OnInitializedAsync()
        {
            await LoadDataFromServer();
        }

        private async Task OnValidSubmitAsync()
        {
            _processing = true;
            // The dialog stays open on failure, so the user can correct the input and submit
            // again.
            ApiResponse<SmsInfoViewModel> EditResult = await _ISmsInfoRepository.EditSmsInfoAsync(model);
            _processing = false;
            if (EditResult.Success == true)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(EditResult.Message, Severity.Success);
                // The edited record goes back to whoever opened the dialog, as the Ok result's
                // data.
                MudDialog.Close(DialogResult.Ok(EditResult.Data));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(EditResult.Message, Severity.Error);
            }
        }
        private void Cancel() => MudDialog.Cancel();
        public void OnSmsInfoNameViewModelSelectedChanged()
        {
            if (smsInfoNameViewModelSelected != null)
            {
                // A null SmsInfoNameID becomes 0 here; a cleared selection leaves the previous ID
                // in model.
                model.SmsInfoNameID = smsInfoNameViewModelSelected.SmsInfoNameID.GetValueOrDefault();
            }
        }
        private async Task<IEnumerable<SmsInfoNameViewModel>> Search_SMSName(string SMSName, CancellationToken token)
        {
            // Yields once before filtering; the cancellation token is not used.
            await Task.Delay(1);
            // Null or empty input returns the whole list, so all names show before the user types.
            if (string.IsNullOrEmpty(SMSName)) return smsInfoNameViewModels;
            // Case-insensitive substring match: typing "pan" matches a panel named "MyPanel".
            return smsInfoNameViewModels.Where(x => x.SMSPanelName.Contains(SMSName.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
