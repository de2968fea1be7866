using UnityEngine;

/// <summary>
/// A page's place in the book, on the object tagged "CInfo".
/// </summary>
public class CarouselInformation : MonoBehaviour
{
    public string sceneName;
    public string nextName;
    public string prevName;

    /// <summary>
    /// 1-based.
    /// </summary>
    public int sceneIndex;
}
