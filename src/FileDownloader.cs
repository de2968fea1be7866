/*
 * Provides static coroutines that poll a WWW request once per frame until it finishes, then hand
 * the result to a callback. One coroutine turns a downloaded image into a centred Sprite. The
 * other parses downloaded text as a JSONObject, or calls a failure callback when the request
 * reports an error. The caller must run them with StartCoroutine, so the caller's object owns the
 * download.
 */
using UnityEngine;
using System.Collections;
using System;

public class FileDownloader : MonoBehaviour
{
  /// <summary>
  /// Pairs a downloaded sprite with the key it was requested under, so a caller running several
  /// downloads can match each result.
  /// </summary>
  public struct ImageData
  {
    public string key;
    public Sprite sprite;

    public ImageData(string aKey, Sprite aSprite)
    {
      key = aKey;
      sprite = aSprite;
    }
  }

  public static IEnumerator DownloadImage(string aURL, string aKey, Action<ImageData> aCallback)
  {
    WWW url = new WWW(aURL);

    // This yields a frame at a time until the request completes, and it has no timeout.
    while (!url.isDone)
    {
      yield return null;
    }

    // The pivot at 0.5, 0.5 centres the sprite.
    // Read once, as each read of url.texture makes a new texture.
    Texture2D texture = url.texture;
    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    aCallback(new ImageData(aKey, sprite));
  }

  public static IEnumerator DownloadJSON(string aURL, Action<JSONObject> aCallback, Action aFailedCallback)
  {
    WWW www = new WWW(aURL);

    while (!www.isDone)
    {
      yield return null;
    }

    // A non-null error counts as failure, and exactly one of the two callbacks runs.
    bool failed = (www.error != null);

    if (failed)
    {
      aFailedCallback();
    }
    else
    {
      aCallback(new JSONObject(www.text));
    }
  }
}
