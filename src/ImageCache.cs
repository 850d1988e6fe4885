using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// Image caching for static images. Includes automated local caching.
public class ImageCache : MonoBehaviour {
    /// <summary>
    /// In-memory textures by name; entries whose texture was destroyed count as missing.
    /// </summary>
    private Dictionary<string, Texture2D> thumbs = new Dictionary<string, Texture2D>();
    
    public Texture2D GetCached(string name){
        Texture2D vt;
        // The Unity bool check treats a destroyed texture as absent.
        if (thumbs.TryGetValue(name, out vt) && vt)
            return vt;
        return null;
    }
    
    public void Remove(string name){
        thumbs.Remove(name);
    }
    
    /// <summary>
    /// Coroutine; thumb.val stays null if loading fails.
    /// </summary>
    public IEnumerator Get(string name, string loadUrl, Result<Texture2D> thumb){
        thumb.val = GetCached(name);
        if (thumb.val != null)
            yield break;
        
        // Invalidate out of cache
        Remove(name);
        
        // Check local cache first
        string cachedFilePath = GetThumbFilePath(name);
        bool cached = File.Exists(cachedFilePath);
        // And load from there if it's present
        string url = cached ? "file://" + cachedFilePath : loadUrl;
        
        Debug.Log("Loading thumb: " + url);
        WWW request = new WWW(url);
        yield return request;
        if(request.error != null) {
            Debug.LogWarning("Failed to download thumb: " + url);
        } else {
            Texture2D vt = request.textureNonReadable;
            thumbs[name] = vt;
            
            // Save locally only if that wasn't the url used to load it
            if (!cached) {
                Texture2D readable = request.texture;
                SaveThumb(name, readable.EncodeToPNG());
                Destroy(readable);
            }

            thumb.val = vt;
        }
        request.Dispose();
    }
    
    /// <summary>
    /// Replaces the saved file, destroys the old texture and keeps the new one in the dictionary.
    /// </summary>
    public void UpdateImage(string name, byte[] imageBytes){
        SaveThumb(name, imageBytes);

        Texture2D thumb;
        if (thumbs.TryGetValue(name, out thumb))
            Destroy(thumb);

        thumb = new Texture2D(4, 4);
        thumb.LoadImage(imageBytes);
        thumbs[name] = thumb;
    }
    
    private static void SaveThumb(string name, byte[] imageBytes){
        string cachedFilePath = GetThumbFilePath(name);
        if (File.Exists(cachedFilePath))
            File.Delete(cachedFilePath);

        // Files are always named .jpg even when the bytes are PNG.
        File.WriteAllBytes(GetThumbFilePath(name), imageBytes);
    }
    
    private static string GetThumbsDir(){
        // Creates the folder on every call so writes never fail for a missing directory.
        string path = Application.persistentDataPath + "/Thumbs/";
        Directory.CreateDirectory(path);
        return path;
    }
    
    private static string GetThumbFilePath(string mid){
        return GetThumbsDir() + mid + ".jpg";
    }
}
