using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keys and values are parallel lists that Unity can serialize. Initialize pairs them by index into
/// the dictionary.
/// </summary>
[System.Serializable]
public class SerializableDictionary<Key, Value>
{
	[SerializeField]
    protected List<Key> keyList;
	[SerializeField]
    protected List<Value> valueList;

    private bool alreadyInitialized = false;

	public Dictionary<Key, Value> dictionary;

    public void Initialize()
	{
        // Builds only once, so later list edits are not picked up. A duplicate key makes Add
        // throw.
        if(alreadyInitialized)
        {
            return;
        }

        if(keyList == null || valueList == null)
        {
            return;
        }

        dictionary = new Dictionary<Key, Value>();
		for(int i = 0; i < keyList.Count; i++)
		{
			// A key past the end of valueList gets the default value, as an unassigned one.
			dictionary.Add(keyList[i], i < valueList.Count ? valueList[i] : default(Value));
		}
        alreadyInitialized = true;
	}
}
