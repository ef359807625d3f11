/*
 * Keeps one downloaded bundle per url in a static dictionary. DownloadAssetBundle is an iterator,
 * so nothing downloads until it is run, for example as a coroutine. It removes any outdated entry
 * first and stores the new bundle only after a successful WWW request. While a download is
 * running, and after a failed one, GetAssetBundle returns null for that url.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps downloaded asset bundles by url: DownloadAssetBundle(url, version) loads one (again when
/// the version changes), GetAssetBundle(url) gives it back, or null.
/// </summary>
public static class AssetBundleManager
{
    class AssetBundleRef
    {
        public AssetBundle assetBundle;
        public int version;
    }

    /// <summary>
    /// Lives for the whole process and is never cleared here.
    /// </summary>
    static Dictionary<string, AssetBundleRef> dicAssetBundleRefs = new Dictionary<string, AssetBundleRef>();

    public static AssetBundle GetAssetBundle(string url)
    {
        AssetBundleRef abRef;
        if (dicAssetBundleRefs.TryGetValue(url, out abRef))
        {
            return abRef.assetBundle;
        }
        return null;
    }

    public static IEnumerator DownloadAssetBundle(string url, int version)
    {
        AssetBundleRef abRef;
        if (dicAssetBundleRefs.TryGetValue(url, out abRef))
        {
            // A bundle Unity has already destroyed compares equal to null, so it is downloaded
            // again even when the version matches.
            if (abRef.version == version && abRef.assetBundle != null)
            {
                yield break;
            }
            if (abRef.assetBundle != null)
            {
                // Unload(false) frees the bundle but keeps the assets already loaded from it.
                abRef.assetBundle.Unload(false);
            }
            dicAssetBundleRefs.Remove(url);
        }
        WWW www = new WWW(url);
        yield return www;
        // On error nothing is stored, so the next call for this url tries the download again.
        if (www.error != null)
        {
            Debug.LogError("下载AssetBundle出错 url:" + url + " error:" + www.error);
            yield break;
        }
        abRef = new AssetBundleRef();
        abRef.assetBundle = www.assetBundle;
        abRef.version = version;
        dicAssetBundleRefs[url] = abRef;
    }
}
