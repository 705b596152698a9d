// Stand-in for the SocialConnector sharing plugin (the phone's share sheet, not rebuilt): prints
// what would be shared and whether the image file is there.
using System;
using System.IO;

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl)
    {
        Console.WriteLine("share: text \"" + text + "\", url \"" + url + "\", image " + textureUrl + (File.Exists(textureUrl) ? "" : " (missing)"));
    }
}
