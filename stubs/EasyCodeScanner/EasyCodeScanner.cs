// Stand-in for the EasyCodeScanner barcode plug-in (EasyCodeScanner): a scanner "device" whose scanned code comes from a test's or host command's own call to Scan(code).
using System;
using UnityEngine;

public static class EasyCodeScanner
{
    public static event Action<string> OnScannerMessage;
    public static event Action<string> OnScannerEvent;
    public static event Action<string> OnDecoderMessage;

    public static bool IsInitialized { get; private set; }
    /// <summary>True between launchScanner and the scan that ends it.</summary>
    public static bool IsScanning { get; private set; }
    public static string LastCode { get; private set; }

    private static Texture2D lastImage;
    private static string lastImageCode;

    public static void Initialize()
    {
        IsInitialized = true;
    }

    public static void launchScanner(bool showUI, string message, int symbol, bool forceLandscape)
    {
        IsScanning = true;
        if (OnScannerEvent != null) OnScannerEvent("EVENT_OPENED");
    }

    /// <summary>The device side: the camera has read <paramref name="code"/>; the scanner closes and reports it.
    /// Returns false when no scan was launched.</summary>
    public static bool Scan(string code)
    {
        if (!IsScanning) return false;
        IsScanning = false;
        LastCode = code;
        if (OnScannerEvent != null) OnScannerEvent("EVENT_CLOSED");
        if (OnScannerMessage != null) OnScannerMessage(code);
        return true;
    }

    /// <summary>The picture the scanner took of the last code, at the asked size.</summary>
    public static Texture2D getScannerImage(int width, int height)
    {
        lastImage = new Texture2D(width, height);
        lastImageCode = LastCode;
        return lastImage;
    }

    /// <summary>Decodes a picture taken by getScannerImage and reports its code; a picture it did not take holds no code.</summary>
    public static void decodeImage(int symbol, Texture2D image)
    {
        if (image == null || !ReferenceEquals(image, lastImage) || lastImageCode == null) return;
        if (OnDecoderMessage != null) OnDecoderMessage(lastImageCode);
    }
}
