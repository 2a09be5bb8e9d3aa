/*
 * Renders the second step of a two-step login as a hand-built Blazor form. The form has a
 * read-only phone number taken from the first step's view model, an editable UID field and a
 * submit button. On first render the component asks the page's JavaScript `runCaptcha` function
 * for a captcha token and then replaces it with a refreshed one. A valid submit first has the
 * account repository verify that token. Only when the returned score exceeds 0.5 does it post the
 * model as the last login step. On success it stores the returned string in local storage under
 * "token", re-reads the authentication state and navigates home; every failure shows a snackbar,
 * and most also fetch a fresh captcha token.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MileDor.ClientSide.Pages.Account.DTOs;
using MileDor.ClientSide.Pages.Account.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Shared;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using MudBlazor;

using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text.Json;

namespace MileDor.ClientSide.Pages.Account
{
    [Microsoft.AspNetCore.Components.Layout(typeof(MainLayoutNoSideBar))]
    public class TwoStepLogin_SecondStep : ComponentBase
    {
        /// <summary>
        /// True while a submit is running; it disables the button and swaps its label for a
        /// spinner. `GoogleCaptchaCheck` clears it, and so does the end of `OnValidSubmitToServer`,
        /// on every path.
        /// </summary>
        private bool _processing;

        /// <summary>
        /// Bound to the `EditForm`: `PhoneNumber` is copied in `OnInitialized` and `UID` is typed
        /// by the user; the whole object is posted by `UserLoginLastStepAsync`.
        /// </summary>
        public UserLoginLastStep_ViewModel model = new UserLoginLastStep_ViewModel();
        /// <summary>
        /// Holds the latest captcha token from JavaScript. It is an empty string when
        /// `RunJsTokenAsync` fails, and each `RefreshTokenAsync` call overwrites it.
        /// </summary>
        private string GoogleToken = "";

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match frames between renders;
        /// each source location must keep its own constant number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, Resource.Login_Step1);
            }));
            builder.CloseComponent();

            builder.OpenComponent<EditForm>(3);
            builder.AddAttribute(4, "Model", model);
            // Runs only after the `DataAnnotationsValidator` below accepts the model; invalid
            // input never reaches the captcha check.
            builder.AddAttribute(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmitToServer));
            // The `EditContext` argument is not used; the fields bind directly to `model` through
            // their setters.
            builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<DataAnnotationsValidator>(7);
                formBuilder.CloseComponent();

                formBuilder.OpenComponent<MudGrid>(8);
                formBuilder.AddAttribute(9, "Justify", Justify.Center);
                formBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(gridBuilder =>
                {
                    gridBuilder.OpenComponent<MudItem>(11);
                    // The item spans all 12 columns at every breakpoint, so the card is full width
                    // on any screen size.
                    gridBuilder.AddAttribute(12, "xl", 12);
                    gridBuilder.AddAttribute(13, "xxl", 12);
                    gridBuilder.AddAttribute(14, "lg", 12);
                    gridBuilder.AddAttribute(15, "md", 12);
                    gridBuilder.AddAttribute(16, "sm", 12);
                    gridBuilder.AddAttribute(17, "xs", 12);
                    gridBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<MudCard>(19);
                        itemBuilder.AddAttribute(20, "Elevation", 0);
                        itemBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(cardBuilder =>
                        {
                            cardBuilder.OpenElement(22, "div");
                            cardBuilder.AddAttribute(23, "class", "row d-flex justify-content-center");

                            cardBuilder.OpenElement(24, "div");
                            cardBuilder.AddAttribute(25, "class", "col-xxl-12 col-xl-12 col-lg-12 col-md-12 col-sm-12 col-xs-12 ");
                            // The phone field is read-only, but its `ValueChanged` setter is still
                            // wired so the field follows the same binding pattern as UID.
                            AddNumberField(cardBuilder, Resource.PhoneNumber, () => model.PhoneNumber, true, model.PhoneNumber, value => model.PhoneNumber = value);
                            cardBuilder.CloseElement();

                            cardBuilder.OpenElement(26, "div");
                            cardBuilder.AddAttribute(27, "class", "col-xxl-12 col-xl-12 col-lg-12 col-md-12 col-sm-12 col-xs-12 ");
                            AddNumberField(cardBuilder, Resource.UID, () => model.UID, false, model.UID, value => model.UID = value);
                            cardBuilder.CloseElement();

                            cardBuilder.CloseElement();
                        }));
                        itemBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();

                formBuilder.OpenComponent<MudButton>(28);
                formBuilder.AddAttribute(29, "Class", "mt-5 login-btn-size-one");
                formBuilder.AddAttribute(30, "ButtonType", ButtonType.Submit);
                // Read on every render, so setting `_processing` only takes effect once the
                // component re-renders.
                formBuilder.AddAttribute(31, "Disabled", _processing);
                formBuilder.AddAttribute(32, "Variant", Variant.Filled);
                formBuilder.AddAttribute(33, "Color", Color.Primary);
                formBuilder.AddAttribute(34, "Style", "  height: 52px; ");
                formBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    // While processing, the button shows a spinner and the processing text, and
                    // the early return skips the normal login label.
                    if (_processing)
                    {
                        buttonBuilder.OpenComponent<MudProgressCircular>(36);
                        buttonBuilder.AddAttribute(37, "Class", "ms-n1");
                        buttonBuilder.AddAttribute(38, "Size", Size.Small);
                        buttonBuilder.AddAttribute(39, "Indeterminate", true);
                        buttonBuilder.CloseComponent();

                        buttonBuilder.OpenComponent<MudText>(40);
                        buttonBuilder.AddAttribute(41, "Class", "ms-2");
                        buttonBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            textBuilder.AddContent(43, Resource.Processing);
                        }));
                        buttonBuilder.CloseComponent();
                        return;
                    }
                    buttonBuilder.OpenComponent<MudText>(44);
                    buttonBuilder.AddAttribute(45, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(46, Resource.Login);
                    }));
                    buttonBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds a `MudNumericField` typed as string, with spin buttons hidden and left-to-right
        /// direction, bound by hand through `Value` and `ValueChanged`. `For` gives the validator
        /// the model property whose messages the field shows. Both calls reuse sequence numbers
        /// 100–110, which works because each call sits under its own div (24 or 26), so the two
        /// fields are compared in separate child lists.
        /// </summary>
        private void AddNumberField(RenderTreeBuilder builder, string label, Expression<Func<string>> forField, bool readOnly, string value, Action<string> setValue)
        {
            builder.OpenComponent<MudNumericField<string>>(100);
            builder.AddAttribute(101, "Class", "login-textbox-size");
            builder.AddAttribute(102, "Label", label);
            builder.AddAttribute(103, "Clearable", false);
            builder.AddAttribute(104, "Variant", Variant.Outlined);
            builder.AddAttribute(105, "HideSpinButtons", true);
            builder.AddAttribute(106, "dir", "ltr");
            builder.AddAttribute(107, "For", forField);
            builder.AddAttribute(108, "ReadOnly", readOnly);
            builder.AddAttribute(109, "Value", value);
            builder.AddAttribute(110, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
        }

        [Microsoft.AspNetCore.Components.Inject]
        private ILocalStorageService _localStorage { get; set; }
        /// <summary>
        /// Copies the phone number supplied by the first step so the user sees it but cannot edit
        /// it.
        /// </summary>
        protected override void OnInitialized()
        {
            model.PhoneNumber = UserLoginFirstStep_ViewModel.PhoneNumber;
        }
        /// <summary>
        /// JavaScript interop is called only after the first render, when the component is attached
        /// to the page. A "submit" token is fetched, a render is requested, and then the token is
        /// replaced by a "refresh" token. Any exception from these awaits is caught and written to
        /// the console.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // بررسی می‌کنیم که آیا این اولین رندرینگ کامپوننت است یا خیر
            if (firstRender)
            {
                try
                {
                    GoogleToken = await RunJsTokenAsync();
                    StateHasChanged();
                    await RefreshTokenAsync();
                }
                catch (Exception ex)
                {
                    // مدیریت خطاها در عملیات‌های غیر همزمان
                    Console.WriteLine("Error during component FirstRendering: " + ex.Message);
                }
            }
        }

        #region 'Parameter'

        [Parameter]
        public int ActiveStep { get; set; }
        [Parameter]
        public EventCallback<int> ActiveStepChanged { get; set; }

        private async Task OnActiveStepChanged()
        {
            await ActiveStepChanged.InvokeAsync(ActiveStep);
        }




        /// <summary>
        /// The parent passes the first step's view model here; it is the source of the phone number
        /// shown on this step.
        /// </summary>
        [Parameter]
        public UserLoginFirstStep_ViewModel UserLoginFirstStep_ViewModel { get; set; }
        [Parameter]
        public EventCallback<UserLoginFirstStep_ViewModel> UserLoginFirstStep_ViewModelChanged { get; set; }

        private async Task OnUserLoginFirstStep_ViewModelChanged()
        {
            await UserLoginFirstStep_ViewModelChanged.InvokeAsync(UserLoginFirstStep_ViewModel);
        }

        #endregion
        #region 'Google'
        /// <summary>
        /// Asks `runCaptcha` for a new token with the "refresh" argument and replaces
        /// `GoogleToken`. It has no try/catch of its own, so a JavaScript error propagates to the
        /// caller.
        /// </summary>
        private async Task RefreshTokenAsync()
        {
            string token = await JSRuntime.InvokeAsync<string>("runCaptcha", "refresh");
            GoogleToken = token;
        }
        [Microsoft.AspNetCore.Components.Inject]
        private IJSRuntime JSRuntime { get; set; }


        /// <summary>
        /// Returns the token from the "submit" call, or an empty string after logging when the
        /// JavaScript call throws; that empty string is what `GoogleCaptchaCheck` would then send.
        /// </summary>
        public async Task<string> RunJsTokenAsync()
        {
            try
            {
                // فراخوانی توابع جاوااسکریپت تعریف شده در فایل js
                string response = await JSRuntime.InvokeAsync<string>("runCaptcha", "submit");
                return response;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error calling JavaScript function 'runCaptcha': " + ex.Message);
                return string.Empty;
            }
        }
        #endregion
        /// <summary>
        /// Score from the last successful verification; it is appended to the success snackbar.
        /// </summary>
        private double ResponseGoogle { get; set; }

        public GoogleREspo googleREspo = new GoogleREspo();

        /// <summary>
        /// Sends `GoogleToken` to the repository and accepts only a successful response whose score
        /// is strictly above 0.5. For example, 0.9 returns true; 0.5 refreshes the token and
        /// returns false; an unsuccessful response returns false without refreshing here, because
        /// the caller refreshes in that case. Every path clears `_processing`.
        /// </summary>
        private async Task<bool> GoogleCaptchaCheck()
        {
            ApiResponse<GoogleREspo> googleRespose = await _IAccountRepository.ReVerifyTokenAsync(new TokenViewModel { Token = GoogleToken });
            if (googleRespose.Success)
            {
                ResponseGoogle = googleRespose.Data.score;
                if (googleRespose.Data.score > 0.5)
                {
                    _processing = false;
                    return true;
                }
                await RefreshTokenAsync();
                _processing = false;
                return false;
            }
            _processing = false;

            return false;
        }


        /// <summary>
        /// Sequence: mark as processing, verify the captcha, post the login, then store the token
        /// and check authentication or report the error.
        /// </summary>
        private async Task OnValidSubmitToServer()
        {
            _processing = true;
            // چک کردن کپچا قبل از ارسال به سرور

            if (await GoogleCaptchaCheck())
            {
                ApiResponse<string> response = await _IAccountRepository.UserLoginLastStepAsync(model);
                _processing = false;


                if (response.Success)
                {
                    // The auth state is read only after the token is saved. The result of the
                    // first `GetAuthenticationStateAsync` call is discarded, and the second call's
                    // `User` is the one checked.
                    await _localStorage.SetItemAsync("token", response.Data);
                    await _authenticationStateProvider.GetAuthenticationStateAsync();
                    var user = (await _authenticationStateProvider.GetAuthenticationStateAsync()).User;
                    // A null user or identity counts as not authenticated because of the
                    // null-conditional chain.
                    if (user?.Identity?.IsAuthenticated == true)
                    {
                        Snackbar.Clear();
                        Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                        // The message joins the success text, the user's name, the welcome text
                        // and the captcha score, and stays visible for 5000 ms.
                        Snackbar.Add(Resource.LoginSuccesssFully + user.Identity.Name + " ،" + Resource.Wellcome + " " + ResponseGoogle.ToString(), Severity.Success, config => { config.VisibleStateDuration = 5000; });
                        // The second argument `false` asks for in-app navigation without forcing a
                        // full page reload.
                        NavigationManager.NavigateTo("/", false);
                        _processing = false;
                    }
                    else
                    {
                        Snackbar.Clear();
                        Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                        // Shown when the server reported success but the stored token did not
                        // produce an authenticated user.
                        Snackbar.Add("توکن ست شده مشکل فنی دارد", Severity.Error, config => { config.VisibleStateDuration = 5000; });
                        _processing = false;
                    }
                }
                else
                {
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    // Shows the server's own message, then fetches a new captcha token so a retry
                    // does not resend the old one.
                    Snackbar.Add(response.Message, Severity.Error);
                    await RefreshTokenAsync();

                }

            }
            else
            {
                // The captcha check failed; a new token is fetched before the error is shown so
                // the next submit can be verified again.
                await RefreshTokenAsync();
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                Snackbar.Add(Resource.GoogleCaptchaFailed, Severity.Error);
            }
            // Final reset covering every branch above, including paths where the earlier resets
            // did not run.
            _processing = false;
        }
        #region 'Inject'
        /// <summary>
        /// Injected services: the repository does captcha verification and login, the snackbar
        /// shows messages, and `NavigationManager` and `AuthenticationStateProvider` handle the
        /// post-login redirect and check.
        /// </summary>
        [Microsoft.AspNetCore.Components.Inject]
        private IAccountRepository _IAccountRepository { get; set; }
        [Microsoft.AspNetCore.Components.Inject]
        private ISnackbar Snackbar { get; set; }
        [Microsoft.AspNetCore.Components.Inject]
        private NavigationManager NavigationManager { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private AuthenticationStateProvider _authenticationStateProvider { get; set; }
        #endregion
    }
}
