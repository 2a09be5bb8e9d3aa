/*
 * Code-behind for a MudBlazor dialog that creates an SMS info record. On initialization it loads
 * the SMS name list through the injected repository; that list feeds the name search, and picking
 * an entry copies its ID into the bound model. Submitting sends the model to the repository, shows
 * the response message in a snackbar, and on success closes the dialog with the returned data.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.DTOs;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository.Interfaces;
using System.Net.Http.Json;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo
{
    [CustomAuthorize(PermissionEnum.Need_To_BuildPage_Create)]
    public partial class DialogSmsInfo_Create
    {
        /// <summary>
        /// Supplied by the hosting dialog; submit and Cancel dereference it without a null check.
        /// </summary>
        [CascadingParameter] MudDialogInstance? MudDialog { get; set; }


        protected override async Task OnInitializedAsync()
        {

            var _ApiResponse_SmsInfoNameViewModel = await _ISmsInfoRepository.GetSmsInfoNameListAsync();
            if (_ApiResponse_SmsInfoNameViewModel.Success)
            {
                smsInfoNameViewModels = _ApiResponse_SmsInfoNameViewModel.Data;
            }
            else
            {
                // If the load fails the name list stays empty, so the search offers nothing.
                // Setting the position on the shared snackbar configuration also affects later
                // messages.
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(_ApiResponse_SmsInfoNameViewModel.Message, MudBlazor.Severity.Error);
            }
        }

        #region Inject


        [Inject]
        private ISmsInfoRepository _ISmsInfoRepository { get; set; } = null!;

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private IDialogService MudDialogService { get; set; } = null!;

        [Inject]
        private HttpClient httpClient { get; set; } = null!;
        #endregion

        public SmsInfoViewModel_CreateAction model = new();

        bool _processing = false;

        async Task OnValidSubmitAsync()
        {
            // The flag is raised only while the create request is awaited.
            _processing = true;
            var _ApiResponse_SmsInfoViewModel = await _ISmsInfoRepository.CreateSmsInfoAsync(model);
            _processing = false;
            if (_ApiResponse_SmsInfoViewModel.Success)
            {


                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(_ApiResponse_SmsInfoViewModel.Message, MudBlazor.Severity.Success);
                // The caller receives the created data through DialogResult.Ok.
                MudDialog!.Close(DialogResult.Ok(_ApiResponse_SmsInfoViewModel.Data));
            }
            else
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(_ApiResponse_SmsInfoViewModel.Message, MudBlazor.Severity.Error);
            }
        }


        private void Cancel() => MudDialog!.Cancel();


        #region  SmsInfoNameId
        private List<SmsInfoNameViewModel> smsInfoNameViewModels = new();
        public SmsInfoNameViewModel? smsInfoNameViewModelSelected;
        public void OnSmsInfoNameViewModelSelectedChanged()
        {
            // Clearing the selection leaves the previously copied ID in the model; a null
            // SmsInfoNameID is stored as 0.
            if (smsInfoNameViewModelSelected != null)
                model.SmsInfoNameID = smsInfoNameViewModelSelected.SmsInfoNameID.GetValueOrDefault();
        }
        private async Task<IEnumerable<SmsInfoNameViewModel>> Search_SMSName(string SMSName, CancellationToken token)
        {
            // Yields once before filtering; the cancellation token is not checked.
            await Task.Delay(1);

            // Empty input returns the whole list; otherwise it matches substrings ignoring case,
            // so "pan" matches "MainPanel".
            if (string.IsNullOrEmpty(SMSName))
                return smsInfoNameViewModels;
            else
                return smsInfoNameViewModels.Where(x => x.SMSPanelName.Contains(SMSName.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }
        #endregion
    }
}
