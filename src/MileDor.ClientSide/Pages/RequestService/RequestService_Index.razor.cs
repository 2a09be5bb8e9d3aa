/*
 * Lists every service request at /servicerequest for users holding the Service_Request_List
 * permission. The three partial parts share one instance. The first load fills
 * RequestServiceIEnumerable, and the MudTable filters it in the browser through FilterFunc1 and
 * pages it through _table. The create dialog appends the request it returns, while the edit dialog
 * reloads the whole list. A failed response shows a snackbar, whereas an exception during the
 * first load ends up in Error.
 */
namespace MileDor.ClientSide.Pages.RequestService
{
    using global::MileDor.ClientSide.Utilities;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using MudBlazor;
    using Solvalix_Shared_FrontAndBack.RolesEnum;
    using MileDor.ClientSide.Pages.Product.Repository.Interfaces;
    using MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create;
    using MileDor.ClientSide.Pages.RequestService.DTOs;
    using MileDor.ClientSide.Pages.RequestService.Repository.Interfaces;
    using MileDor.ClientSide.Resources;
    using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

    [CustomAuthorize(PermissionEnum.Service_Request_List)]
	[Route("/servicerequest")]
	public partial class RequestService_Index
	{

	
		public string Error { get; set; } = "";

		private void PageChanged(int i)
		{
			// The pager counts pages from 1 and MudTable counts from 0, so page 3 becomes
			// NavigateTo(2).
			_table.NavigateTo(i - 1);
		}
    }
	public partial class RequestService_Index
	{
        private bool _loading;
        private MudTable<RequestServiceViewModel> _table;
        /// <summary>
        /// Binds the current searchString1, so the table can call the filter with the row alone.
        /// </summary>
        private bool FilterFunc1(RequestServiceViewModel element) => FilterFunc(element, searchString1, options);

		private bool FilterFunc(RequestServiceViewModel element, string searchString, IEnumerable<string> options)
		{
			// Blank or whitespace text keeps every row. Otherwise a row stays when the name or the
			// phone contains the text, ignoring case: "0912" keeps a customer whose phone is
			// 09121234567. Each row needs a Customer with both of these fields set.
			if (string.IsNullOrWhiteSpace(searchString))
				return true;
			if (element.Customer.FirstNameAndLastName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
				return true;
			if (element.Customer.PhoneNumber.Contains(searchString, StringComparison.OrdinalIgnoreCase))
				return true;
			return false;
		}
	}
	public partial class RequestService_Index
	{
		[Inject] private ISnackbar Snackbar { get; set; } = null!;
		[Inject] private IDialogService MudDialogService { get; set; } = null!;
		[Inject] private IRequestServiceRepository _IRequestServiceRepository { get; set; } = null!;
		[Inject] private IProductRepository _IProductRepository { get; set; } = null!;

		private IEnumerable<string> options { get; set; } = new HashSet<string>() { };

		public IEnumerable<RequestServiceViewModel> RequestServiceIEnumerable = new List<RequestServiceViewModel>();
		private string searchString1 = "";

		/// <summary>
		/// {all_items} is the MudBlazor pager placeholder for the total row count, shown after the
		/// resource text.
		/// </summary>
		private string infoFormat = Resource.CountOfAllRecord + "{all_items}";

		public HashSet<RequestServiceViewModel> selectedItems = new HashSet<RequestServiceViewModel>();


        /// <summary>
        /// LoadDataFromServer rethrows, so its exceptions are caught here: the message goes to
        /// Error and the loading flag is cleared.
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

		private async Task LoadDataFromServer()
		{
			try
			{
				_loading = true;
				#region OnInitilize

				// The whole list comes in one call; search and paging then happen in the browser.
				var apiResponse = await _IRequestServiceRepository.GetAllRequestServiceAsync();

				if (apiResponse.Success)
				{
					RequestServiceIEnumerable = apiResponse.Data;


				}
				else
				{
					Snackbar.Clear();
					Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
					Snackbar.Add(Resource.Failed, Severity.Error, null, "");

				}

				#endregion OnInitilize

				_loading = false;
				return;
			}
			catch (Exception ex)
			{

				// Rethrown to the caller; on this path _loading stays true until the caller resets
				// it.
				throw;
			}

		}

		private async Task OpenDialogRequestService_Create()
		{
			var parameters = new DialogParameters<Dialog_RequestService_Create.Dialog_RequestService_Create>();




			var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Medium, NoHeader = false, FullScreen = true, Position = DialogPosition.Center, FullWidth = true };
			var dialog = await MudDialogService.Show<Dialog_RequestService_Create.Dialog_RequestService_Create>(null, parameters, options).Result;
			// When the dialog is not cancelled, the returned request is appended locally without a
			// server call. The cast expects the RequestServiceViewModel the dialog closes with.
			if (dialog.Canceled == false)
			{

				if (RequestServiceIEnumerable != null)
				{
					// A new list is built because the field is an IEnumerable; assigning it back
					// also gives the table a new reference.
					var listLocal = RequestServiceIEnumerable.ToList();
					var localModel = (RequestServiceViewModel)dialog.Data;
					listLocal.Add(localModel);
					RequestServiceIEnumerable = listLocal;

					StateHasChanged();
				}


			}
		}
		private async Task OpenDialogRequestService_Edit(Guid requestServiceID)
		{
			var parameters = new DialogParameters<Dialog_RequestService_Create.Dialog_RequestService_Create>();
			// The customer's phone is handed to the dialog; First throws InvalidOperationException
			// if the id is not in the loaded list.
			parameters.Add(x => x.PhoneNumber, RequestServiceIEnumerable.First(x => x.RequestServiceID == requestServiceID).Customer.PhoneNumber);
			var options = new DialogOptions { CloseButton = true, CloseOnEscapeKey = true, MaxWidth = MaxWidth.Medium, NoHeader = false, FullScreen = true, Position = DialogPosition.Center, FullWidth = true };
			var dialog = await MudDialogService.Show<Dialog_RequestService_Create.Dialog_RequestService_Create>(null, parameters, options).Result;
			if (dialog.Canceled == false)
			{
				// After an edit, the list is fetched again rather than patched.
				await LoadDataFromServer();
				StateHasChanged();
			}
		}
	}



}
