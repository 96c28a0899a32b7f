// Stand-in for Syncfusion.Maui.Buttons' SfSwitch: a tap toggles IsOn, which raises StateChanged
// and moves the switch to its "On" or "Off" visual state, where the XAML sets its SwitchSettings.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Buttons;

public class SfSwitch : View
{
    public static readonly BindableProperty IsOnProperty = BindableProperty.Create(
        nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, propertyChanged: OnIsOnChanged);

    public static readonly BindableProperty SwitchSettingsProperty = BindableProperty.Create(
        nameof(SwitchSettings), typeof(SwitchSettings), typeof(SfSwitch));

    public SfSwitch()
    {
        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) => IsOn = IsOn != true;
        GestureRecognizers.Add(tap);
    }

    public bool? IsOn
    {
        get => (bool?)GetValue(IsOnProperty);
        set => SetValue(IsOnProperty, value);
    }

    public SwitchSettings SwitchSettings
    {
        get => (SwitchSettings)GetValue(SwitchSettingsProperty);
        set => SetValue(SwitchSettingsProperty, value);
    }

    public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

    static void OnIsOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (SfSwitch)bindable;
        view.ChangeVisualState();
        view.StateChanged?.Invoke(view, new SwitchStateChangedEventArgs { NewValue = (bool?)newValue });
    }

    protected override void ChangeVisualState()
    {
        base.ChangeVisualState();
        // A null IsOn takes "Off" here. Syncfusion's switch has an "Indeterminate" state for it.
        VisualStateManager.GoToState(this, IsOn == true ? "On" : "Off");
    }
}

public class SwitchStateChangedEventArgs : EventArgs
{
    public bool? NewValue { get; init; }
}

/// <summary>The switch's look; the visual states of the XAML set one each.</summary>
public class SwitchSettings
{
    public Color ThumbBackground { get; set; }
    public Color ThumbStroke { get; set; }
    public Color TrackBackground { get; set; }
    public Color TrackStroke { get; set; }
    public double TrackWidthRequest { get; set; }
    public double TrackHeightRequest { get; set; }
    public double ThumbWidthRequest { get; set; }
    public double ThumbHeightRequest { get; set; }
    public double ThumbStrokeThickness { get; set; }
    public double TrackStrokeThickness { get; set; }
}
