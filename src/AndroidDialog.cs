/*
 * Forwards dialog requests to the static Java class unity.plugins.dialog.NativeDialog through
 * Unity's Android bridge, as the Android implementation of IDialogInterface. Each method opens its
 * own AndroidJavaClass handle, makes one static call with the same arguments, and disposes the
 * handle when the using block ends, so no state is kept on the C# side.
 */
using UnityEngine;

public class AndroidDialog : IDialogInterface
{
    public void Show(string message, PlatformDialog.Type buttonType)
    {
        using (var clazz = new AndroidJavaClass("unity.plugins.dialog.NativeDialog"))
        {
            // The button type crosses the bridge as its int value, since ToInt turns the enum into
            // a plain number for Java.
            clazz.CallStatic("ShowDialog", message, buttonType.ToInt());
        }
    }

    public void Show(string title, string message, PlatformDialog.Type buttonType)
    {
        using (var clazz = new AndroidJavaClass("unity.plugins.dialog.NativeDialog"))
        {
            clazz.CallStatic("ShowDialog", title, message, buttonType.ToInt());
        }
    }

    public void SetButtonLabel(string positive)
    {
        using (var clazz = new AndroidJavaClass("unity.plugins.dialog.NativeDialog"))
        {
            clazz.CallStatic("SetButtonLabel", positive);
        }
    }

    public void SetButtonLabel(string positive, string negative)
    {
        using (var clazz = new AndroidJavaClass("unity.plugins.dialog.NativeDialog"))
        {
            clazz.CallStatic("SetButtonLabel", positive, negative);
        }
    }

    public void Dismiss()
    {
        using (var clazz = new AndroidJavaClass("unity.plugins.dialog.NativeDialog"))
        {
            clazz.CallStatic("Dismiss");
        }
    }
}
