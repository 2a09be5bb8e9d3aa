/*
 * Drives the username-and-password login page: on first render it asks a JavaScript function,
 * runCaptcha, for a captcha token, and on submit it sends that token to the server for a score
 * before it sends the credentials. The token is kept in GoogleToken, which OnAfterRenderAsync,
 * OnValidSubmitToServer and RefreshTokenAsync all share, so a submit made before the first
 * render's call returns sends the empty initial value. Login goes through the injected account
 * repository, and then the authentication state provider is read again to confirm the user is
 * signed in. Each outcome is reported in a MudBlazor snackbar, and a rejected login or a low score
 * fetches a fresh token for the next try.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Microsoft.JSInterop;
using MileDor.ClientSide.Pages.Account.DTOs;
using MileDor.ClientSide.Pages.Account.Repository;
using MileDor.ClientSide.Pages.Account.Repository.Interfaces;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Shared;
using MileDor.ClientSide.Utilities.CommonDTOs.ApiResponseViewmodel;
using System.Security.Claims;
using System.Text.Json;

namespace MileDor.ClientSide.Pages.Account
{
    [Layout(typeof(MainLayoutNoSideBar))]
    [Route("/loginUserNamePassword")]
    public partial class Login: ComponentBase
    {
        [Inject] private IAccountRepository _IAccountRepository { get; set; } = default!;
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private AuthenticationStateProvider _authenticationStateProvider { get; set; } = default!;
        /// <summary>
        /// Same service type as _IAccountRepository; in this class this property makes only the
        /// captcha re-verification call, and the other makes only the login call.
        /// </summary>
        [Inject] private IAccountRepository IAuthenticateCustom { set; get; } = default!;
        LoginViewModelWithUserNameAndPassword model = new LoginViewModelWithUserNameAndPassword();
        /// <summary>
        /// Latest captcha token from runCaptcha; it stays empty until the first render's call
        /// returns, and becomes empty if that call fails.
        /// </summary>
        private string GoogleToken = "";
        private bool tokenRecieved { get; set; }
        public bool UserIsAutenticated { get; set; }
        public string UserNameOfAutenticatedUser { get; set; }
        public bool _processSucceded { get; set; } = false;
        public bool _processFailed { get; set; } = false;
        public string? _processResponce { get; set; }
        private bool _processing = false;
        public GoogleREspo googleREspo = new GoogleREspo();
    
        protected override async Task OnInitializedAsync()
        {
            // A visitor whose identity is already authenticated is sent to /dashbord instead of
            // seeing the form; the null checks let a missing state, user or identity fall through
            // to the form.
            var authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
            if (authState != null && authState.User != null && authState.User.Identity != null)
            {
                if (authState.User.Identity.IsAuthenticated)
                {
                    NavigationManager.NavigateTo("/dashbord", false, false);
                }
            } 
            // These run after the redirect check, so they also run when a redirect was started;
            // RememberMe starts checked.
            Snackbar.Configuration.SnackbarVariant = Variant.Filled;
            model.RememberMe = true;
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The token is requested once, on the first render, and StateHasChanged re-renders so
            // the page reflects the new value.
            if (firstRender)
            {
                try
                {
                    GoogleToken = await RunJsTokenAsync();
                    StateHasChanged();
                }
                catch (Exception ex)
                {
                    // RunJsTokenAsync already turns interop errors into an empty string, so this
                    // catch only sees other failures, and GoogleToken then keeps its previous
                    // value.
                    Console.WriteLine("Error during component FirstRendering: " + ex.Message);
                }
            }
        }

        //Authentication by Token and verification
        public async Task OnValidSubmitToServer()
        {
            _processing=true;
            try
            {
                // The current token goes to the server first; if Success is false, the server's
                // Message is shown and no new token is fetched.
                var response_ReVerify_GoogleToken = await IAuthenticateCustom.ReVerifyTokenAsync(new TokenViewModel() { Token = GoogleToken });
                if (response_ReVerify_GoogleToken.Success)
                {
                    // Only scores strictly above 0.5 continue: 0.7 goes on to the credential
                    // check, while 0.5 or 0.3 falls to the captcha error branch, which shows the
                    // score.
                    if (response_ReVerify_GoogleToken.Data.score > 0.5)
                    {
                        var response_Login = await _IAccountRepository.LoginWithUserNameByPasswordAsync(model);
                        if (response_Login.Success)//base on username Password
                        {
                            // Only the second call's result is used; the user must come back
                            // authenticated, or the fixed technical error message below is shown
                            // even though the login call succeeded.
                            await _authenticationStateProvider.GetAuthenticationStateAsync();
                            var _user_Info_whichIsAuthenticate = (await _authenticationStateProvider.GetAuthenticationStateAsync()).User;
                            if (_user_Info_whichIsAuthenticate?.Identity?.IsAuthenticated == true)
                            {
                                _processSucceded = true;
                                UserNameOfAutenticatedUser = _user_Info_whichIsAuthenticate.Identity.Name;
                                // Joins the localized success text, the user name, a separator,
                                // the localized welcome and the captcha score, e.g. success text +
                                // name + " ،" + welcome + " 0.9".
                                _processResponce = Resource.LoginSuccesssFully + UserNameOfAutenticatedUser+" ،"+ Resource.Wellcome+" " + response_ReVerify_GoogleToken.Data.score.ToString();
                                Snackbar.Clear();
                                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                                Snackbar.Add(_processResponce, Severity.Success, config =>
                                {
                                    config.VisibleStateDuration = 5000;
                                });
                                // A successful login goes to the root path, not to the /dashbord
                                // path used for visitors who are already signed in.
                                NavigationManager.NavigateTo("/", false, false);
                                _processing=false;
                            }
                            else
                            {
                                _processResponce = "توکن ست شده مشکل فنی دارد";
                                Snackbar.Clear();
                                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                                Snackbar.Add(_processResponce, Severity.Error, config =>
                                {
                                    config.VisibleStateDuration = 5000;
                                });
                                _processing=false;
                            }
                        }
                        else
                        {
                            // A new token is fetched before the server's message is shown, so the
                            // next submit does not resend the token just scored.
                            await RefreshTokenAsync();
                            _processResponce = response_Login.Message;
                            Snackbar.Clear();
                            Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                            Snackbar.Add(_processResponce, Severity.Error, config =>
                            {
                                config.VisibleStateDuration = 5000;
                            });
                            _processing=false;
                        }
                    }
                    else
                    {
                        await RefreshTokenAsync();
                        _processResponce = "خطا captcha "+response_ReVerify_GoogleToken.Data.score.ToString();
                        Snackbar.Clear();
                        Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                        Snackbar.Add(_processResponce, Severity.Error, config =>
                        {
                            config.VisibleStateDuration = 5000;
                        });
                        _processing=false;
                    }
                   
                }
                else
                {
                    _processResponce = response_ReVerify_GoogleToken.Message;
                    Snackbar.Clear();
                    Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomStart;
                    Snackbar.Add(_processResponce, Severity.Error, config =>
                    {
                        config.VisibleStateDuration = 5000;
                    });
                    _processing=false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those the repository rethrows, end the submit here; their
                // message goes into a snackbar added without the 5000 ms duration used by the
                // other branches.
                _processing=false;
                Snackbar.Add(ex.Message, Severity.Error);
            }
            _processing=false;
        }

        //Verify Invisble Captcha Token Recive every Time
        private async Task RefreshTokenAsync()
        {
            // Uses the "refresh" action; unlike RunJsTokenAsync it does not catch interop errors,
            // so a failure here reaches the submit's catch block.
            string? token = await JSRuntime.InvokeAsync<string>("runCaptcha", "refresh");
            GoogleToken = token; 
        }

        //SubmitMethod jsFunction return Token same as RefreshMethod
        public async Task<string> RunJsTokenAsync()
        {
            try
            {
                // Uses the "submit" action; an interop error is logged and becomes an empty
                // string, which the next submit then sends as the token.
                string result = await JSRuntime.InvokeAsync<string>("runCaptcha", "submit");
                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error calling JavaScript function 'runCaptcha': " + e.Message);
                return string.Empty;
            }
        }
    }
}
