/*
 * Renders a confirmation dialog for deleting one SMS info record and performs the delete when the
 * user confirms. The confirm button calls OnValidSubmitAsync, which sends SmsInfoID to the
 * repository, reports the server's message in a snackbar and closes the dialog only on success.
 * The _processing flag is shared between that handler and the render tree, where it disables the
 * confirm button and swaps its label for a spinner while the request is pending.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.DTOs;
using MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;

namespace MileDor.ClientSide.Pages.PanelGlobalSetting.SmsInfo
{
	[CustomAuthorize(Solvalix_Shared_FrontAndBack.RolesEnum.PermissionEnum.SmsInfo_Delete)]
	public class DialogSmsInfo_Delete : ComponentBase
	{
		#region Cascading & Injected & Parameter Properties
		/// <summary>
		/// Supplied by the enclosing MudBlazor dialog host; Close and Cancel on it end the dialog
		/// and hand a result back to whoever opened it.
		/// </summary>
		[CascadingParameter] private MudDialogInstance MudDialog { get; set; }

		/// <summary>
		/// Identifier of the record to delete, passed in by the code that opens the dialog and
		/// forwarded unchanged to the repository.
		/// </summary>
		[Parameter]	public int SmsInfoID { get; set; }

		[Inject] private ISmsInfoRepository _ISmsInfoRepository { get; set; }
		[Inject] private ISnackbar Snackbar { get; set; }
		[Inject] private IDialogService MudDialogService { get; set; }
		[Inject] private HttpClient httpClient { get; set; }
		#endregion

		#region Data Transfer

		/// <summary>
		/// True only while the delete request is awaited; read during rendering to block a second
		/// submit.
		/// </summary>
		bool _processing;

		#endregion

		#region Layout

		/// <summary>
		/// Sequence numbers are fixed literals so Blazor's diffing can match each element with the
		/// same element across renders; reusing or reordering them would break those updates.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<PageTitle>(0);
			builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
			{
				title.AddContent(2, Resource.Delete);
				title.AddMarkupContent(3, "\r\n    ");
				title.AddContent(4, Resource.SmsInfoManagement);
			}));
			builder.CloseComponent();
			builder.AddMarkupContent(5, "\r\n\r\n");

			builder.OpenComponent<MudBlazor.MudDialog>(6);
			builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
			{
				content.OpenComponent<MudText>(8);
				content.AddAttribute(9, "Color", Color.Error);
				content.AddAttribute(10, "ChildContent", (RenderFragment)(text =>
				{
					text.AddContent(11, Resource.Disable);
				}));
				content.CloseComponent();
			}));
			builder.AddAttribute(12, "DialogActions", (RenderFragment)(actions =>
			{
				actions.OpenComponent<MudButton>(13);
				actions.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
				actions.AddAttribute(15, "ChildContent", (RenderFragment)(text =>
				{
					text.AddContent(16, Resource.Cancell);
				}));
				actions.CloseComponent();
				actions.AddMarkupContent(17, "\r\n        ");

				actions.OpenComponent<MudButton>(18);
				actions.AddAttribute(19, "Color", Color.Error);
				actions.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnValidSubmitAsync));
				// Bound to _processing, so a click during an in-flight delete has no effect.
				actions.AddAttribute(21, "Disabled", _processing);
				actions.AddAttribute(22, "ButtonType", ButtonType.Submit);
				actions.AddAttribute(23, "Width", "64px");
				actions.AddAttribute(24, "Height", "64px");
				actions.AddAttribute(25, "Variant", Variant.Filled);
				actions.AddAttribute(26, "Class", "ml-auto");
				actions.AddAttribute(27, "ChildContent", (RenderFragment)(buttonContent =>
				{
					// Blazor re-renders when an async event handler first yields and again when it
					// completes, so the spinner appears during the await and the plain label
					// returns afterwards.
					if (_processing)
					{
						buttonContent.OpenComponent<MudProgressCircular>(28);
						buttonContent.AddAttribute(29, "Class", "ms-n1");
						buttonContent.AddAttribute(30, "Size", Size.Small);
						buttonContent.AddAttribute(31, "Indeterminate", true);
						buttonContent.CloseComponent();
						buttonContent.AddMarkupContent(32, "\r\n                ");
						buttonContent.OpenComponent<MudText>(33);
						buttonContent.AddAttribute(34, "Class", "ms-2");
						buttonContent.AddAttribute(35, "ChildContent", (RenderFragment)(text =>
						{
							text.AddContent(36, Resource.Processing);
						}));
						buttonContent.CloseComponent();
					}
					else
					{
						buttonContent.OpenComponent<MudText>(37);
						buttonContent.AddAttribute(38, "ChildContent", (RenderFragment)(text =>
						{
							text.AddContent(39, Resource.Disable);
						}));
						buttonContent.CloseComponent();
					}
				}));
				actions.CloseComponent();
			}));
			builder.CloseComponent();
		}

		#endregion

		#region Methods

		/// <summary>
		/// The flag is cleared before the success check, so the button is enabled again whichever
		/// branch runs.
		/// </summary>
		private async Task OnValidSubmitAsync()
		{
			_processing = true;

			ApiResponse<SmsInfoViewModel> response = await
				_ISmsInfoRepository.DeleteSmsInfoAsync(SmsInfoID);

			_processing = false;

			if (response.Success)
			{
				// Clearing first means only this result's message is shown, anchored at the bottom
				// start corner.
				Snackbar.Clear();
				Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
				Snackbar.Add(response.Message, Severity.Success);
				// The deleted record's data is returned as the dialog result.
				MudDialog.Close(DialogResult.Ok(response.Data));
			}
			else
			{
				// On failure the dialog stays open, so the user can retry or cancel.
				Snackbar.Clear();
				Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
				Snackbar.Add(response.Message, Severity.Error);
			}
		}

		/// <summary>
		/// Closes the dialog as cancelled, with no repository call.
		/// </summary>
		private void Cancel() => MudDialog.Cancel();

		#endregion
	}
}
