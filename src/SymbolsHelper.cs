public static class SymbolsHelper
{
    public static bool isAndroid
    {
        get
        {
            #if UNITY_ANDROID
            return true;
            #endif
            return false;
        }
    }

    public static bool isIOS
    {
        get
        {
            #if UNITY_IPHONE
            return true;
            #endif
            return false;
        }
    }

    public static bool isUnityEditor
    {
        get
        {
            #if UNITY_EDITOR
            return true;
            #endif
            return false;
        }
    }

    public static bool isWebGL
    {
        get
        {
            #if UNITY_WEBGL
            return true;
            #endif
            return false;
        }
    }

    public static bool isIAPEnabled
    {
        get
        {
            #if IAP_ENABLED
            return true;
            #endif
            return false;
        }
    }

    public static bool isGPGS
    {
        get
        {
#if GPGS
            return true;
#endif
            return false;
        }
    }
}
