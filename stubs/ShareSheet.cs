// Stand-in for the phone's share sheet: there is no phone here; it prints what it is given.
public static class ShareSheet
{
    public static void Share(string text, string subject, string imagePath) =>
        UnityEngine.Debug.Log("Share: [" + subject + "] " + text + (imagePath == null ? "" : " + " + imagePath));
}
