/*
 * Runs the first step of a two-step login: a phone-number form that must pass validation, then a
 * captcha score check, before the number is sent to the account repository. After the first
 * render, a token from the JavaScript function runCaptcha is kept in GoogleToken. On submit,
 * ReVerifyTokenAsync checks that token, and only then is UserLoginFirstStepAsync called. On
 * success, the model and step 2 go to the parent through the two-way bound parameters; on failure,
 * a snackbar is shown and, where the code requests it, a fresh token is fetched. The _processing
 * flag is raised at submit and lowered on every exit path; it drives the button's disabled and
 * spinner state.
 */
#nullable enable    
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

using MileDor.ClientSide.Pages.Account.DTOs;
using MileDor.ClientSide.Pages.Account.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace MileDor.ClientSide.Pages.Account
{
    [Layout(typeof(MileDor.ClientSide.Shared.MainLayoutNoSideBar))]
    public class TwoStepLogin_FirstStep : ComponentBase
    {
        [Inject]
        private IAccountRepository _IAccountRepository { get; set; }
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        IJSRuntime JSRuntime { get; set; } = default!;
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private AuthenticationStateProvider _authenticationStateProvider { get; set; } = default!;

        /// <summary>
        /// The form's own edit state, separate from the UserLoginFirstStep_ViewModel parameter.
        /// EditForm and the phone field bind to this instance, and on success it is handed to the
        /// parent as is.
        /// </summary>
        public UserLoginFirstStep_ViewModel model = new ();

        /// <summary>
        /// The render tree is built by hand. Each sequence number is a fixed literal tied to its
        /// source position so Blazor's diffing can match nodes across renders. Gaps between numbers
        /// are allowed, but the numbers must never be computed at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, Resource.Login_Step1);
            }));
            builder.CloseComponent();

            builder.OpenComponent<EditForm>(4);
            builder.AddAttribute(5, "Model", model);
            // Blazor invokes OnValidSubmitToServer only when the DataAnnotationsValidator below
            // finds no errors; an invalid submit just re-renders the validation messages.
            builder.AddAttribute(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmitToServer));
            builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenComponent<DataAnnotationsValidator>(8);
                formBuilder.CloseComponent();

                formBuilder.OpenComponent<MudGrid>(10);
                formBuilder.AddAttribute(11, "Justify", Justify.Center);
                formBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(gridBuilder =>
                {
                    gridBuilder.OpenComponent<MudItem>(13);
                    gridBuilder.AddAttribute(14, "xl", 12);
                    gridBuilder.AddAttribute(15, "xxl", 12);
                    gridBuilder.AddAttribute(16, "lg", 12);
                    gridBuilder.AddAttribute(17, "md", 12);
                    gridBuilder.AddAttribute(18, "sm", 12);
                    gridBuilder.AddAttribute(19, "xs", 12);
                    gridBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<MudCard>(21);
                        itemBuilder.AddAttribute(22, "Elevation", 0);
                        itemBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(cardBuilder =>
                        {
                            cardBuilder.OpenElement(24, "div");
                            cardBuilder.AddAttribute(25, "class", "row d-flex justify-content-center");
                            cardBuilder.OpenElement(26, "div");
                            cardBuilder.AddAttribute(27, "class", "col-xxl-12 col-xl-12 col-lg-12 col-md-12 col-sm-12 col-xs-12 ");

                            // The numeric field is typed as string, so PhoneNumber keeps the raw
                            // text. HideSpinButtons and the ltr direction keep it looking like a
                            // phone entry.
                            cardBuilder.OpenComponent<MudNumericField<string>>(28);
                            cardBuilder.AddAttribute(29, "Class", "login-textbox-size");
                            cardBuilder.AddAttribute(30, "Label", Resource.PhoneNumber);
                            cardBuilder.AddAttribute(31, "Required", false);
                            cardBuilder.AddAttribute(32, "Variant", Variant.Outlined);
                            cardBuilder.AddAttribute(33, "HideSpinButtons", true);
                            cardBuilder.AddAttribute(34, "dir", "ltr");
                            // The For expression ties validation messages for PhoneNumber to this
                            // field.
                            cardBuilder.AddAttribute(35, "For", (Expression<Func<string>>)(() => model.PhoneNumber));
                            cardBuilder.AddAttribute(36, "Value", model.PhoneNumber);
                            // Value and ValueChanged together form a manual two-way binding: each
                            // edit writes straight into model.PhoneNumber.
                            cardBuilder.AddAttribute(37, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.PhoneNumber = value));
                            cardBuilder.CloseComponent();

                            cardBuilder.CloseElement();
                            cardBuilder.CloseElement();

                            cardBuilder.OpenComponent<MudButtonGroup>(39);
                            cardBuilder.AddAttribute(40, "Color", Color.Primary);
                            cardBuilder.AddAttribute(41, "Variant", Variant.Outlined);
                            cardBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(groupBuilder =>
                            {
                                groupBuilder.OpenComponent<MudButton>(43);
                                groupBuilder.AddAttribute(44, "Class", "mt-5 login-btn-size");
                                groupBuilder.AddAttribute(45, "ButtonType", ButtonType.Submit);
                                // _processing is read on every render, so the button is disabled
                                // while a submit runs and re-enabled by the render that follows
                                // once the flag is cleared.
                                groupBuilder.AddAttribute(46, "Disabled", _processing);
                                groupBuilder.AddAttribute(47, "Variant", Variant.Filled);
                                groupBuilder.AddAttribute(48, "Color", Color.Primary);
                                groupBuilder.AddAttribute(49, "Style", "height: 52px; ");
                                groupBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(buttonBuilder =>
                                {
                                    // The two branches use different sequence numbers (51–59 and
                                    // 60–62), so the diff treats the spinner-plus-text and the
                                    // plain text as distinct content.
                                    if (_processing)
                                    {
                                        buttonBuilder.OpenComponent<MudProgressCircular>(51);
                                        buttonBuilder.AddAttribute(52, "Class", "ms-n1");
                                        buttonBuilder.AddAttribute(53, "Size", Size.Small);
                                        buttonBuilder.AddAttribute(54, "Indeterminate", true);
                                        buttonBuilder.CloseComponent();

                                        buttonBuilder.OpenComponent<MudText>(56);
                                        buttonBuilder.AddAttribute(57, "Class", "ms-2");
                                        buttonBuilder.AddAttribute(58, "ChildContent", (RenderFragment)(textBuilder =>
                                        {
                                            textBuilder.AddContent(59, Resource.Processing);
                                        }));
                                        buttonBuilder.CloseComponent();
                                    }
                                    else
                                    {
                                        buttonBuilder.OpenComponent<MudText>(60);
                                        buttonBuilder.AddAttribute(61, "ChildContent", (RenderFragment)(textBuilder =>
                                        {
                                            textBuilder.AddContent(62, Resource.NextStep);
                                        }));
                                        buttonBuilder.CloseComponent();
                                    }
                                }));
                                groupBuilder.CloseComponent();

                                groupBuilder.OpenComponent<MudButton>(64);
                                groupBuilder.AddAttribute(65, "Class", "mt-5 login-btn-size");
                                // This is a plain button, not a submit button, and it is rendered
                                // always disabled, so it never triggers OnValidSubmit.
                                groupBuilder.AddAttribute(66, "ButtonType", ButtonType.Button);
                                groupBuilder.AddAttribute(67, "Disabled", true);
                                groupBuilder.AddAttribute(68, "Variant", Variant.Filled);
                                groupBuilder.AddAttribute(69, "Color", Color.Primary);
                                groupBuilder.AddAttribute(70, "Style", " height: 52px; ");
                                groupBuilder.AddAttribute(71, "ChildContent", (RenderFragment)(buttonBuilder =>
                                {
                                    buttonBuilder.OpenComponent<MudText>(72);
                                    buttonBuilder.AddAttribute(73, "ChildContent", (RenderFragment)(textBuilder =>
                                    {
                                        textBuilder.AddContent(74, Resource.RequestToJoin);
                                    }));
                                    buttonBuilder.CloseComponent();
                                }));
                                groupBuilder.CloseComponent();
                            }));
                            cardBuilder.CloseComponent();
                        }));
                        itemBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// ActiveStep and ActiveStepChanged form a pair for two-way binding from the parent; the
        /// component raises ActiveStepChanged itself when it moves to step 2.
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
        /// Input from the parent. At initialization only its PhoneNumber is copied into model; on
        /// submit this property is replaced with model or with null, and the change is raised.
        /// </summary>
        [Parameter]
        public UserLoginFirstStep_ViewModel UserLoginFirstStep_ViewModel { get; set; } = default!;
        [Parameter]
        public EventCallback<UserLoginFirstStep_ViewModel> UserLoginFirstStep_ViewModelChanged { get; set; } = default!;

        private async Task OnUserLoginFirstStep_ViewModelChanged()
        {
            await UserLoginFirstStep_ViewModelChanged.InvokeAsync(UserLoginFirstStep_ViewModel);
        }

        /// <summary>
        /// GoogleToken stays empty until OnAfterRenderAsync fills it, so a submit made before then
        /// sends an empty token for verification.
        /// </summary>
        private string GoogleToken = "";
        public GoogleREspo googleREspo = new();

        protected override async Task OnInitializedAsync()
        {
            // A signed-in user is sent to the dashboard. NavigateTo does not stop this method, so
            // the phone-number copy below still runs.
            var authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
            var user = authState?.User;

            if (authState is not null && user is not null &&
            user.Identity is not null && user.Identity.IsAuthenticated)
            {
                NavigationManager.NavigateTo("/dashbord", false, replace: false);
            }


            // Only PhoneNumber is taken from the parent's view model. A null parameter leaves
            // model with its default values.
            if (UserLoginFirstStep_ViewModel is not null)
            {
                model.PhoneNumber = UserLoginFirstStep_ViewModel.PhoneNumber;
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // JavaScript interop is called after the first render, once the JS runtime is
            // reachable. It runs only once per component instance.
            if (firstRender)
            {
                try
                {
                    // RunJsTokenAsync catches its own errors, returning an empty string. The
                    // "refresh" call below then overwrites that token; if it throws, the "submit"
                    // token set here stays in GoogleToken.
                    GoogleToken = await RunJsTokenAsync();

                    StateHasChanged();

                    await RefreshTokenAsync();
                }
                catch (Exception ex)
                {
                    // Handle or log exceptions from JavaScript interop
                    Console.WriteLine("Error during component FirstRendering: " + ex.Message);
                }
            }
        }

        private async Task RefreshTokenAsync()
        {
            // There is no catch here: a failure reaches the caller. From OnAfterRenderAsync it is
            // logged to the console; from the submit path it lands in OnValidSubmitToServer's
            // catch and is shown in a snackbar.
            string token = await JSRuntime.InvokeAsync<string>("runCaptcha", "refresh");
            GoogleToken = token;
        }
        public async Task<string> RunJsTokenAsync()
        {
            try
            {
                string token = await JSRuntime.InvokeAsync<string>("runCaptcha", "submit");
                return token;
            }
            catch (Exception ex)
            {
                // Handle or log exceptions from JavaScript interop
                Console.WriteLine("Error calling JavaScript function 'runCaptcha': " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// True from the start of a submit until its result is handled; it controls the submit
        /// button's disabled state and the spinner.
        /// </summary>
        bool _processing;
        private async Task<bool> GoogleCaptchaCheck()
        {
            // Returns true only when verification succeeds and the score is above 0.5. Every path
            // clears _processing before returning.
            ApiResponse<GoogleREspo> ReVerifyTokenresult = await _IAccountRepository.ReVerifyTokenAsync(new TokenViewModel { Token = GoogleToken });
            if (ReVerifyTokenresult.Success)
            {
                // The comparison is strict: a score of 0.6 passes, while 0.5 or 0.3 fails. The
                // code relies on Data being set whenever Success is true; a null Data would throw
                // into the caller's catch.
                if (ReVerifyTokenresult.Data.score > 0.5)
                {
                    _processing = false;
                    return true;
                }
                else
                {
                    // A low score uses up the current token, so a new one is fetched before the
                    // user retries. When verification is unsuccessful, no refresh happens.
                    await RefreshTokenAsync();
                    _processing = false;
                    return false;
                }
            }
            _processing = false;
            return false;
        }


        private async Task OnValidSubmitToServer()
        {
            // Set before the first await, so the render Blazor performs when the handler first
            // yields already shows the spinner and the disabled button.
            _processing = true;
            try
            {
                // The captcha check comes first, so the login request is made only after a passing
                // score.
                if (await GoogleCaptchaCheck())
                {
                    ApiResponse<bool> result_UserLoginFirstStepAsync = await _IAccountRepository.UserLoginFirstStepAsync(model);
                    _processing = false;
                    if (result_UserLoginFirstStepAsync.Success)
                    {
                        // The parent receives the same model instance, not a copy, so later edits
                        // to model are visible through it.
                        UserLoginFirstStep_ViewModel = model;

                        await UserLoginFirstStep_ViewModelChanged.InvokeAsync(UserLoginFirstStep_ViewModel);

                        // Moving to step 2 is reported through ActiveStepChanged, so the parent's
                        // bound value follows.
                        ActiveStep = 2;
                        await ActiveStepChanged.InvokeAsync(ActiveStep);

                        Snackbar.Clear();
                        // Clear removes any earlier message, so only one snackbar shows, at the
                        // bottom-start position, with the server's own message text.
                        Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                        Snackbar.Add(result_UserLoginFirstStepAsync.Message, MudBlazor.Severity.Success);
                    }
                    else
                    {
                        // A failed login sends null to the parent, so no view model from an
                        // earlier attempt carries on into step 2.
                        UserLoginFirstStep_ViewModel = null;

                        await UserLoginFirstStep_ViewModelChanged.InvokeAsync(UserLoginFirstStep_ViewModel);

                        Snackbar.Clear();
                        Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                        Snackbar.Add(result_UserLoginFirstStepAsync.Message, MudBlazor.Severity.Error);
                        // A new token is fetched after the failed attempt, so the next submit does
                        // not reuse the one just sent.
                        await RefreshTokenAsync();
                    }
                }
                else
                {
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(Resource.GoogleCaptchaFailed, MudBlazor.Severity.Error);
                    _processing = false;
                }

            }
            catch (Exception ex)
            {
                Snackbar.Clear();
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                // Any exception from verification, login or token refresh ends up here. Its full
                // ToString text is shown in the snackbar, and _processing is cleared so the button
                // works again.
                Snackbar.Add(ex.ToString(), MudBlazor.Severity.Error);
                _processing = false;

            }
        }

    }

}
