using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Downloads avatars by URL and puts them on images. It lives on its own object that survives
/// scene loads, so a download started on one screen still finishes. Each URL is downloaded once
/// and its sprite kept for every later request.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance;
    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();
    // URLs being downloaded now. A request for one of them waits for that download.
    private HashSet<string> loadingUrlSet = new HashSet<string>();

    public static AsyncImageDownload Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new one is made after the world
            // is torn down.
            if (_instance == null)
            {
                GameObject go = new GameObject("AsyncImageDownload");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AsyncImageDownload>();
            }
            return _instance;
        }
    }

    public void SetAsyncImage(string url, Image image)
    {
        StartCoroutine(LoadImage(url, image));
    }

    private IEnumerator LoadImage(string url, Image image)
    {
        while (loadingUrlSet.Contains(url))
        {
            yield return null;
        }
        if (!spriteDic.ContainsKey(url))
        {
            loadingUrlSet.Add(url);
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            loadingUrlSet.Remove(url);
            // A failed download is not kept, so the next request for this URL tries again.
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Avatar download failed: " + url + " " + request.error);
                yield break;
            }
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(request.downloadHandler.data);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // Named after the URL, so the screen shows which avatar an image holds.
            sprite.name = url;
            spriteDic[url] = sprite;
        }
        image.sprite = spriteDic[url];
    }
}
