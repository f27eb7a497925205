/*
 * Gives PlatformDialog.Type its underlying int, the form that AndroidDialog passes to Java.
 */
using System;

public static class PlatformDialogTypeExtention
{
    public static int ToInt(this PlatformDialog.Type type)
    {
        return (int) type;
    }
}
