/*
 * Creates a payment info record from a dialog. On initialization it loads every payment info name
 * through the repository into a local list, and the autocomplete search filters that list in
 * memory. Picking a name copies its ID into the create model. A valid submit sends the model to
 * the repository, then either closes the dialog with the returned data or shows an error snackbar.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Solvalix_Shared_FrontAndBack.RolesEnum;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.DTOs;
using MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo.Repository.Interfaces;
using MileDor.ClientSide.Utilities;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.PaymentInfo;

[CustomAuthorize(PermissionEnum.CreatePaymentInfo)]
public partial class DialogPaymentInfo_Create  
{

	/// <summary>
	/// Cascaded by MudBlazor from the hosting dialog; Close returns a result to whoever opened it,
	/// while Cancel dismisses it.
	/// </summary>
	[CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default!;
	
	
	#region Injection

	[Inject] private IPaymentInfoRepository _IPaymentInfoRepository { get; set; } = default!;  
	[Inject] private ISnackbar Snackbar { get; set; } = default!;
	[Inject] private IDialogService MudDialogService { get; set; } = default!;
	[Inject] private HttpClient httpClient { get; set; } = default!;
	#endregion



	#region Variables
	public PaymentInfoViewModel_CreateAction model = new();
	
	// ForExample_AutoComplete
	private bool _processing = false;
	private List<PaymentInfoNameViewModel> paymentInfoNameViewModels = new List<PaymentInfoNameViewModel>();

	#endregion

	#region EventsLifeCycle
	protected override async Task OnInitializedAsync()
	{
		var response = await _IPaymentInfoRepository.GetAllPaymentInfoNameAsync();
		if (response.Success)
		{
			// Data is assumed non-null whenever Success is true.
			paymentInfoNameViewModels = response.Data!;
		}
		else
		{
			// Clearing first leaves only this message on screen.
			Snackbar.Clear();
			Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
			Snackbar.Add(response.Message, Severity.Error);
		}
	}
	#endregion

	#region Events

	// ForExample_AutoComplete
	private async Task OnValidSubmitAsync()
	{
		// Stays true only while the create request is awaited.
		_processing = true;
		var response = await _IPaymentInfoRepository.CreatePaymentInfoAsync(model);
		_processing = false;
		if (response.Success)
		{
			Snackbar.Clear();
			Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
			Snackbar.Add(response.Message, Severity.Success);
			// DialogResult.Ok hands the created data back to the opener of the dialog.
			MudDialog.Close(DialogResult.Ok(response.Data));
		}
		else
		{
			Snackbar.Clear();
			Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
			Snackbar.Add(response.Message, Severity.Error);
		}
	}

	// ForExample_AutoComplete
	private void Cancel()
	{
		MudDialog.Cancel();
	}
	PaymentInfoNameViewModel? selectedpaymentInfoName;

	public void Search_paymentInfoNameChanged()
	{
		// A cleared selection leaves the previously chosen ID in the model.
		if (selectedpaymentInfoName is not null)
		{
			model.PaymentInfoNameID = selectedpaymentInfoName.PaymentInfoNameID;
		}
	}
	private async Task<IEnumerable<PaymentInfoNameViewModel>> Search_paymentInfoNameAsync(string paymentInfoName, CancellationToken token)
	{
		// In real life use an asynchronous function for fetching data from an api.
		await Task.Delay(1);

		// if text is null or empty, show complete list
		if (string.IsNullOrEmpty(paymentInfoName))
			return paymentInfoNameViewModels;
		// Matching is a case-insensitive substring test, so typing "card" matches "Credit Card".
		return paymentInfoNameViewModels.Where(x => x.PaymentInfoName_Value.Contains(paymentInfoName.ToString(), StringComparison.InvariantCultureIgnoreCase));
	}
	#endregion

}
