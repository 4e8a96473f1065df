// Stand-in for the CaptureAndSave asset (library not available here): saves a texture as a PNG file under Application.persistentDataPath/Photos.
using System;
using System.IO;
using UnityEngine;

public class CaptureAndSave : MonoBehaviour
{
    public void SaveTextureToGallery(Texture2D texture)
    {
        if (texture == null) { Debug.LogError("CaptureAndSave: no texture to save."); return; }
        string dir = Path.Combine(Application.persistentDataPath, "Photos");
        Directory.CreateDirectory(dir);
        string stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff", System.Globalization.CultureInfo.InvariantCulture);
        string path = Path.Combine(dir, "Photo_" + stamp + ".png");
        for (int n = 1; File.Exists(path); n++) path = Path.Combine(dir, "Photo_" + stamp + "_" + n + ".png");
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }
}
