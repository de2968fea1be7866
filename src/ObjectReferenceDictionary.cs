/// <summary>
/// Serializable map from string keys to StringObjectDictionary values, one per key.
/// </summary>
[System.Serializable] public class ObjectReferenceDictionary : SerializableDictionary<string, StringObjectDictionary> {}
