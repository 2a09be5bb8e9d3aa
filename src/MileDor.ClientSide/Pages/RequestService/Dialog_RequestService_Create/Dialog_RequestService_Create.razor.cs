/*
 * Code-behind for a multi-step Blazor dialog that keeps the current step (1 to 6), a phone number
 * parameter, and customer and address view models. After the first render it asks JavaScript for
 * the screen width, picks the timeline orientation and re-renders. ChangeStep moves by an offset
 * through the ActiveStep setter.
 */
using System;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using MudBlazor;

using MileDor.ClientSide.Pages.RequestService.DTOs;

namespace MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create;

#nullable disable
public partial class Dialog_RequestService_Create
{
    private int _activeStep = 1;
    private string _phoneNumber;
    private CustomerViewModel? _Step1_ResponsecustomerViewModel;
    private CustomerAddressViewModel? _customerAddressViewModel_Selected;
    private RequestServiceViewModel RequestServiceViewModel;

    private TimelineOrientation _orientation { get; set; }

    public int ActiveStep { get => _activeStep;
        set {
            // Out-of-range values reset to step 1 rather than clamping, so 6 + 1 = 7 wraps to 1.
            if (value > 6 || value < 1)
            {
                _activeStep = 1;
                return;
            }
            _activeStep = value;
        }
    }
    public Color ActiveStep_DotColor = Color.Primary;
    public Color Default_DotColor = Color.Default;
    [Inject]
    IJSRuntime _IJSRuntime { get; set; }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {

            // JS interop is called here because it cannot run during prerendering.
            await CheckScreenWidth();
        }
    }
    private async Task CheckScreenWidth()
    {
        // Needs a getScreenWidth function defined in the page's JavaScript.
        var width =  await _IJSRuntime.InvokeAsync<int>("getScreenWidth");
        // For example, a width of 800 gives Horizontal and 1200 gives Vertical.
        if (width < 960) // اگر عرض کمتر از md باشد (حالت موبایل یا تبلت)
        {
            _orientation = TimelineOrientation.Horizontal;
        }
        else
        {
            _orientation = TimelineOrientation.Vertical;
        }
        // Needed because the orientation changed outside an event handler, so the first layout
        // would stay otherwise.
        StateHasChanged(); // بروزرسانی UI
    }
    [Parameter]
    public string PhoneNumber
    {
        get
        {
            return _phoneNumber;
        }

        set
        {
            _phoneNumber = value;
        }
    }

    public CustomerViewModel? Step1_ResponsecustomerViewModel
    {
        get
        {
            return _Step1_ResponsecustomerViewModel;
        }

        set
        {
            _Step1_ResponsecustomerViewModel = value;
        }
    }

    private void ChangeStep(int activeStep)
    {
        // The sum goes through the setter, so stepping back from 1 gives 0 and resets to 1.
        ActiveStep = ActiveStep + activeStep;
    }

    public CustomerAddressViewModel? CustomerAddressViewModel_Selected
    {
        get
        {
            return _customerAddressViewModel_Selected;
        }

        set
        {
            _customerAddressViewModel_Selected = value;
        }
    }
}
