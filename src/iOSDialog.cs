/// <summary>
/// Implements IDialogInterface with empty method bodies, so on this implementation showing,
/// labelling and dismissing a dialog have no effect.
/// </summary>
public class iOSDialog : IDialogInterface
{
    public void Show(string message, PlatformDialog.Type buttonType)
    {
    }

    public void Show(string title, string message, PlatformDialog.Type buttonType)
    {
    }

    public void SetButtonLabel(string positive)
    {
    }

    public void SetButtonLabel(string positive, string negative)
    {
    }

    public void Dismiss()
    {
    }
}
