/// <summary>
/// Contract for native dialogs, implemented by AndroidDialog and iOSDialog: show a message with an
/// optional title, label one or two buttons, dismiss.
/// </summary>
public interface IDialogInterface
{
    void Show(string message, PlatformDialog.Type buttonType);
    void Show(string title, string message, PlatformDialog.Type buttonType);

    void SetButtonLabel(string positive);
    void SetButtonLabel(string positive, string negative);

    void Dismiss();
}
