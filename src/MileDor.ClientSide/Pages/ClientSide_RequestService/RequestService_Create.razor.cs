/*
 * Renders a six-step service request wizard as a Blazor component built directly with
 * RenderTreeBuilder and MudBlazor. The page shows a title row with a back button, a timeline of
 * the steps, and the component for the current step beside the timeline. ActiveStep decides which
 * step component RenderActiveStep emits and which timeline dot DotColorFor highlights. The phone
 * number, customer, selected address and request view models are stored on this page and passed to
 * the step components as two-way bindings: each binding is a value plus a Changed callback that
 * writes back into the page field, so data entered in one step reaches later steps. After the
 * first render, a JavaScript call reads the screen width, sets the timeline orientation and
 * triggers another render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MileDor.ClientSide.Pages.RequestService.Dialog_RequestService_Create;
using MileDor.ClientSide.Pages.RequestService.DTOs;
using MileDor.ClientSide.Resources;

namespace MileDor.ClientSide.Pages.ClientSide_RequestService;

/// <summary>
/// The page is reachable at this route and uses no Razor markup, so BuildRenderTree below produces
/// all of its output.
/// </summary>
[Route("/makerequestservice")]
public class RequestService_Create : ComponentBase
{
    /// <summary>
    /// Used only after the first render to call the page's getScreenWidth JavaScript function,
    /// because JS interop is not available while the component is first being built.
    /// </summary>
    [Inject] private IJSRuntime _IJSRuntime { get; set; } = null!;

    /// <summary>
    /// Holds the enum's default value until CheckScreenWidth replaces it, so the first render may
    /// show the timeline in a different orientation from later renders.
    /// </summary>
    private TimelineOrientation _orientation { get; set; }

    /// <summary>
    /// Colour for every timeline dot and label except the active one; this class never assigns it,
    /// so it keeps the enum default unless a caller sets the public field.
    /// </summary>
    public Color Default_DotColor;


    public int ActiveStep
    {
        get { return _activeStep; }
        set
        {
            // Any value outside 1..6 falls back to step 1. For example, from step 6, ChangeStep(1)
            // yields 7, which becomes 1, and from step 1, subtracting 1 yields 0, which also
            // becomes 1.
            if (value > 6 || value < 1)
            {
                _activeStep = 1;
            }
            else
            {
                _activeStep = value;
            }
        }
    }

    private int _activeStep = 1;
    public Color ActiveStep_DotColor = Color.Primary;

    /// <summary>
    /// The sequence numbers are fixed constants so Blazor's diff can match frames between renders;
    /// the back button, header and body are delegated to RenderFragment methods that keep their own
    /// sequence numbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, Resource.ServiceRequest)));
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");
        builder.AddContent(4, (RenderFragment)RenderBackButton);
        builder.AddContent(5, (RenderFragment)RenderHeader);
        builder.CloseElement();

        builder.AddMarkupContent(6, "<hr>");

        builder.AddContent(7, (RenderFragment)RenderBody);
    }

    /// <summary>
    /// The single button in the group moves one step back through ChangeStep(-1) and is disabled on
    /// step 1, so the setter's fallback is not reached from this button.
    /// </summary>
    private void RenderBackButton(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-6");
        builder.OpenComponent<MudButtonGroup>(2);
        builder.AddComponentParameter(3, "Color", Color.Primary);
        builder.AddComponentParameter(4, "Variant", Variant.Outlined);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(group =>
        {
            group.OpenComponent<MudTooltip>(0);
            group.AddComponentParameter(1, "Text", Resource.BeforeStep);
            group.AddAttribute(2, "ChildContent", (RenderFragment)(tooltip =>
            {
                tooltip.OpenComponent<MudIconButton>(0);
                tooltip.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeStep(-1)));
                tooltip.AddComponentParameter(2, "Disabled", ActiveStep == 1);
                tooltip.AddComponentParameter(3, "Icon", Icons.Material.Filled.ChevronRight);
                tooltip.CloseComponent();
            }));
            group.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The heading pairs a build icon with the same localized ServiceRequest text used for the
    /// browser page title.
    /// </summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-6");
        builder.OpenComponent<MudText>(2);
        builder.AddComponentParameter(3, "Typo", Typo.h6);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenComponent<MudIcon>(0);
            text.AddComponentParameter(1, "Icon", Icons.Material.Filled.Build);
            text.AddComponentParameter(2, "Class", "mr-3 mb-n1");
            text.CloseComponent();
            text.AddMarkupContent(3, " ");
            text.AddContent(4, Resource.ServiceRequest);
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The container caps the body at 800px with vertical scrolling, and the card inside it has a
    /// fixed height of 500px.
    /// </summary>
    private void RenderBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudContainer>(0);
        builder.AddComponentParameter(1, "MaxWidth", MaxWidth.Large);
        builder.AddComponentParameter(2, "Class", "");
        builder.AddComponentParameter(3, "Style", "max-height: 800px; overflow-y: auto; overflow-x: hidden;margin-top:10px;padding-top: 50px;");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(container =>
        {
            container.OpenComponent<MudCard>(0);
            container.AddComponentParameter(1, "Elevation", 0);
            container.AddComponentParameter(2, "Style", "height: 500px;  overflow-x: hidden;margin-top:10px;padding-top: 50px;");
            container.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudGrid>(0);
                card.AddComponentParameter(1, "Justify", Justify.Center);
                // The grid places the timeline in 4 of 12 columns and the active step in 8 of 12
                // on md screens and larger. On sm and xs screens both items take 12 columns, so
                // they stack.
                card.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(0);
                    grid.AddComponentParameter(1, "xl", 4);
                    grid.AddComponentParameter(2, "xxl", 4);
                    grid.AddComponentParameter(3, "lg", 4);
                    grid.AddComponentParameter(4, "md", 4);
                    grid.AddComponentParameter(5, "sm", 12);
                    grid.AddComponentParameter(6, "xs", 12);
                    grid.AddComponentParameter(7, "Class", "w-75");
                    grid.AddAttribute(8, "ChildContent", (RenderFragment)RenderTimeline);
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(10);
                    grid.AddComponentParameter(11, "xl", 8);
                    grid.AddComponentParameter(12, "xxl", 8);
                    grid.AddComponentParameter(13, "lg", 8);
                    grid.AddComponentParameter(14, "md", 8);
                    grid.AddComponentParameter(15, "sm", 12);
                    grid.AddComponentParameter(16, "xs", 12);
                    grid.AddAttribute(17, "ChildContent", (RenderFragment)RenderActiveStep);
                    grid.CloseComponent();
                }));
                card.CloseComponent();
            }));
            container.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The TimelineOrientation value comes from _orientation, so the layout changes only after
    /// CheckScreenWidth has run and called StateHasChanged.
    /// </summary>
    private void RenderTimeline(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTimeline>(0);
        builder.AddComponentParameter(1, "Class", "");
        builder.AddComponentParameter(2, "TimelineOrientation", _orientation);
        builder.AddComponentParameter(3, "TimelinePosition", TimelinePosition.Alternate);
        builder.AddComponentParameter(4, "TimelineAlign", TimelineAlign.Default);
        builder.AddComponentParameter(5, "DisableModifiers", "false");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(timeline =>
        {
            // Each item receives its step number and the label suffix shown after Resource.Step.
            // Step 6 is passed an empty suffix because its label is replaced by a fixed literal.
            RenderTimelineItem(timeline, 1, "  1");
            RenderTimelineItem(timeline, 2, " 2");
            RenderTimelineItem(timeline, 3, " 3");
            RenderTimelineItem(timeline, 4, " 4");
            RenderTimelineItem(timeline, 5, " 5");
            RenderTimelineItem(timeline, 6, "");
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The dot and the label text of an item get ActiveStep_DotColor only when the item's step
    /// equals ActiveStep; all other items get Default_DotColor.
    /// </summary>
    private Color DotColorFor(int step)
    {
        return ActiveStep == step ? ActiveStep_DotColor : Default_DotColor;
    }

    private void RenderTimelineItem(RenderTreeBuilder builder, int step, string stepNumber)
    {
        // Step 6 gets a left margin and the fixed literal label instead of the localized step
        // text.
        var isFinal = step == 6;

        // Wrapping each item in a region keyed by its step number lets all six calls reuse
        // sequence numbers 0 to 5 without colliding in the diff.
        builder.OpenRegion(step);
        builder.OpenComponent<MudTimelineItem>(0);
        if (isFinal)
        {
            builder.AddComponentParameter(1, "Style", "margin-left:10px");
        }
        builder.AddComponentParameter(2, "Color", DotColorFor(step));
        builder.AddComponentParameter(3, "Elevation", 25);
        builder.AddComponentParameter(4, "TimelineAlign", TimelineAlign.End);
        builder.AddAttribute(5, "ItemContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(0);
            item.AddComponentParameter(1, "Class", "text-nowrap");
            item.AddComponentParameter(2, "Color", DotColorFor(step));
            item.AddComponentParameter(3, "Typo", Typo.body2);
            item.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
            {
                if (isFinal)
                {
                    text.AddMarkupContent(0, "نهایی");
                }
                else
                {
                    text.AddContent(1, Resource.Step);
                    text.AddContent(2, stepNumber);
                }
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Each case uses its own block of sequence numbers (0s, 10s, 20s and so on) so that switching
    /// steps replaces the component instead of diffing one step type against another. Each binding
    /// helper uses two consecutive numbers, which is why the numbers advance by two. Step 5
    /// receives only the request and the step binding, and step 6 binds ActiveStep inline through
    /// the property setter.
    /// </summary>
    private void RenderActiveStep(RenderTreeBuilder builder)
    {
        switch (ActiveStep)
        {
            case 1:
                builder.OpenComponent<RequestService_Create_Step1>(0);
                AddPhoneNumberBinding(builder, 1);
                AddActiveStepBinding(builder, 3);
                AddCustomerBinding(builder, 5);
                builder.CloseComponent();
                break;
            case 2:
                builder.OpenComponent<RequestService_Create_Step2>(10);
                AddPhoneNumberBinding(builder, 11);
                AddActiveStepBinding(builder, 13);
                AddCustomerBinding(builder, 15);
                builder.CloseComponent();
                break;
            case 3:
                builder.OpenComponent<RequestService_Create_Step3>(20);
                AddCustomerBinding(builder, 21);
                AddAddressBinding(builder, 23);
                AddActiveStepBinding(builder, 25);
                builder.CloseComponent();
                break;
            case 4:
                builder.OpenComponent<RequestService_Create_Step4>(30);
                AddRequestServiceBinding(builder, 31);
                AddAddressBinding(builder, 33);
                AddActiveStepBinding(builder, 35);
                AddCustomerBinding(builder, 37);
                builder.CloseComponent();
                break;
            case 5:
                builder.OpenComponent<RequestService_Create_Step5>(40);
                AddRequestServiceBinding(builder, 41);
                AddActiveStepBinding(builder, 43);
                builder.CloseComponent();
                break;
            case 6:
                builder.OpenComponent<RequestService_Create_Step6>(50);
                AddRequestServiceBinding(builder, 51);
                builder.AddComponentParameter(53, "ActiveStep", ActiveStep);
                builder.AddComponentParameter(54, "ActiveStepChanged", EventCallback.Factory.Create<int>(this, value => ActiveStep = value));
                builder.CloseComponent();
                break;
        }
    }

    /// <summary>
    /// Every binding helper emits the value parameter at the given sequence and its Changed
    /// callback at sequence + 1. The callback is created with this page as the receiver, so
    /// invoking it re-renders the page with the new value.
    /// </summary>
    private void AddPhoneNumberBinding(RenderTreeBuilder builder, int sequence)
    {
        builder.AddComponentParameter(sequence, "PhoneNumber", _phoneNumber);
        builder.AddComponentParameter(sequence + 1, "PhoneNumberChanged", EventCallback.Factory.Create<string>(this, value => _phoneNumber = value));
    }

    /// <summary>
    /// The value is read from the backing field, and the callback writes the backing field rather
    /// than the ActiveStep property.
    /// </summary>
    private void AddActiveStepBinding(RenderTreeBuilder builder, int sequence)
    {
        builder.AddComponentParameter(sequence, "ActiveStep", _activeStep);
        builder.AddComponentParameter(sequence + 1, "ActiveStepChanged", EventCallback.Factory.Create<int>(this, value => _activeStep = value));
    }

    private void AddCustomerBinding(RenderTreeBuilder builder, int sequence)
    {
        builder.AddComponentParameter(sequence, "Step1_ResponsecustomerViewModel", Step1_ResponsecustomerViewModel);
        builder.AddComponentParameter(sequence + 1, "Step1_ResponsecustomerViewModelChanged", EventCallback.Factory.Create<CustomerViewModel>(this, value => Step1_ResponsecustomerViewModel = value));
    }

    private void AddAddressBinding(RenderTreeBuilder builder, int sequence)
    {
        builder.AddComponentParameter(sequence, "CustomerAddressViewModel", _customerAddressViewModel_Selected);
        builder.AddComponentParameter(sequence + 1, "CustomerAddressViewModelChanged", EventCallback.Factory.Create<CustomerAddressViewModel>(this, value => _customerAddressViewModel_Selected = value));
    }

    private void AddRequestServiceBinding(RenderTreeBuilder builder, int sequence)
    {
        builder.AddComponentParameter(sequence, "RequestServiceViewModel", RequestServiceViewModel);
        builder.AddComponentParameter(sequence + 1, "RequestServiceViewModelChanged", EventCallback.Factory.Create<RequestServiceViewModel>(this, value => RequestServiceViewModel = value));
    }

    /// <summary>
    /// Runs CheckScreenWidth only once, after the first render, because it needs JS interop and its
    /// StateHasChanged call would otherwise start a render loop.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await CheckScreenWidth();
        }
    }

    /// <summary>
    /// Widths below 960 choose a horizontal timeline and all others a vertical one. For example,
    /// 800 gives Horizontal and 1280 gives Vertical.
    /// </summary>
    private async Task CheckScreenWidth()
    {
        var width = await _IJSRuntime.InvokeAsync<int>("getScreenWidth");
        if (width < 960)
        {
            _orientation = TimelineOrientation.Horizontal;
        }
        else
        {
            _orientation = TimelineOrientation.Vertical;
        }

        // Needed because changing a field inside OnAfterRenderAsync does not start a new render by
        // itself.
        StateHasChanged();
    }

    /// <summary>
    /// Starts as null despite the null-forgiving initializer and stays null until a step raises
    /// PhoneNumberChanged; the same holds for the customer, address and request fields below.
    /// </summary>
    private string _phoneNumber = null!;

    public string PhoneNumber
    {
        get { return _phoneNumber; }
        set { _phoneNumber = value; }
    }


    private CustomerViewModel _Step1_ResponsecustomerViewModel = null!;

    public CustomerViewModel Step1_ResponsecustomerViewModel
    {
        get { return _Step1_ResponsecustomerViewModel; }
        set { _Step1_ResponsecustomerViewModel = value; }
    }


    /// <summary>
    /// Adds the offset through the ActiveStep setter, so results outside 1..6 reset to step 1.
    /// </summary>
    void ChangeStep(int activeStep)
    {
        ActiveStep += activeStep;
    }


    /// <summary>
    /// The address chosen in step 3 is stored here through its Changed callback and passed on to
    /// step 4.
    /// </summary>
    private CustomerAddressViewModel _customerAddressViewModel_Selected = null!;

    public CustomerAddressViewModel CustomerAddressViewModel_Selected
    {
        get { return _customerAddressViewModel_Selected; }
        set { _customerAddressViewModel_Selected = value; }
    }

    /// <summary>
    /// This private field has the same name as its type. AddRequestServiceBinding reads and writes
    /// it, and it carries the request from step 4 through step 6.
    /// </summary>
    private RequestServiceViewModel RequestServiceViewModel = null!;
}
