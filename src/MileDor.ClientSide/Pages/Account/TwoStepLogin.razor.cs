/*
 * Login page that shows a two-step timeline, laid out from the browser's screen width, and moves
 * between the steps. After the first render it asks JavaScript for the width and picks a
 * horizontal or vertical timeline. ChangeStep moves the active step by a given amount, and the
 * ActiveStep setter keeps it at 1 or 2.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using MileDor.ClientSide.Pages.Account.DTOs;
using MileDor.ClientSide.Resources;
using MileDor.ClientSide.Shared;

namespace MileDor.ClientSide.Pages.Account
{
    [Layout(typeof(MainLayoutNoSideBar))]
    [Route("/login")]
    public partial class TwoStepLogin : ComponentBase
    {
        [Inject] private NavigationManager _NavigationManager { get; set; }
        [Inject] private IJSRuntime _IJSRuntime { get; set; }
        /// <summary>
        /// Stays at the enum default until the first render has finished.
        /// </summary>
        private TimelineOrientation _orientation { get; set; }
        public Color Default_DotColor;
        
        public Color ActiveStep_DotColor = Color.Primary;


        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The JavaScript width check runs only once, after the first render.
            if (firstRender)
                await CheckScreenWidth();
        }
        private async Task CheckScreenWidth()
        {
            var screenWidth = await _IJSRuntime.InvokeAsync<int>("getScreenWidth");

            if (screenWidth < 960)
                _orientation = TimelineOrientation.Horizontal; // Small screen: use Horizontal orientation
            else
                _orientation = TimelineOrientation.Vertical; // Large screen: use Vertical orientation
            // Orientation changes after rendering, so a re-render is requested to show it.
            StateHasChanged();
        }

        private int _activeStep = 1;
        public int ActiveStep { 
            get { return _activeStep;  }
            set
            {
                // Any value outside 1..2 becomes 1, so step 2 plus 1 gives 3 and wraps back to
                // step 1.
                if (value > 2 || value < 1)
                    _activeStep = 1;
                else
                    _activeStep = value;
            }
        }


        private UserLoginFirstStep_ViewModel _userLoginFirstStep_ViewModel;
        public UserLoginFirstStep_ViewModel UserLoginFirstStep_ViewModel
        {
            get { return _userLoginFirstStep_ViewModel; }
            set { _userLoginFirstStep_ViewModel = value; }
        } 
        
        private void ChangeStep(int activeStep)
        {
            // Adds a delta rather than setting the step: from step 1, -1 gives 0, which the setter
            // turns into 1.
            ActiveStep += activeStep;
        }


        private void GoTOLoginPage()
        {
            _NavigationManager.NavigateTo("/loginUserNamePassword", false, false);
        }


    }
}
