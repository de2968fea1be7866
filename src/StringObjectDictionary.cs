/// <summary>
/// Serializable map from string keys to Unity object references.
/// </summary>
[System.Serializable] public class StringObjectDictionary : SerializableDictionary<string, UnityEngine.Object> {}
