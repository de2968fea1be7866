using UnityEngine;
using System.Collections.Generic;

namespace DalreLia.StoryTime
{
/// <summary>
/// Serialized base of every timeline event; eventType decides how a sequence runs it.
/// </summary>
[System.Serializable]
public class StoryTimeEvent : ScriptableObject
{
	public enum EventType
	{
		Action,
		Trigger,
		Branch
	}

	public enum ReferenceType
	{
		Reference,
		Dictionary
	}

	/// <summary>
	/// Base class for all objects that are referable and serializable to StoryTime. 
	/// Do not inherit from this class. Inherit from StoryTimeObject instead.
	/// </summary>
	[System.Serializable]
	public class StoryTimeObjectParent
	{
		public string name;
		public StoryTimeEvent pairedEvent;
		public ReferenceType referenceType;
		public string dictionaryName;
	}

	/// <summary>
	/// Class for creating Serializable references to Unity objects. This class and classes that inherit from it can
	/// access a reference to the specified Unity object.
	/// </summary>
	/// <typeparam name="T">Must be of Type Unity Object.</typeparam>
	public class StoryTimeObject<T> : StoryTimeObjectParent where T : Object
	{
		/// <returns>A reference to the actual Unity object that this StoryTimeObject is connected to.</returns>
		public T GetData(){

			// Reference mode looks up by name in the per-event cache; Dictionary mode uses the
			// sequence-wide runtime table by dictionaryName.
			if (referenceType == ReferenceType.Reference)
				return (T)pairedEvent.relaventObjects.dictionary[name];
			else
				return (T)pairedEvent.runtimeObjects[dictionaryName];
		}

		/// <param name="aData">Data that the reference points to after this function</param>
		public void SetData(T aData){
			if (referenceType == ReferenceType.Reference)
				pairedEvent.relaventObjects.dictionary[name] = aData;
			
			// Always writes the runtime table too, so other events can read the value by
			// dictionaryName.
			pairedEvent.runtimeObjects[dictionaryName] = aData; 
		}
	}
	
	[HideInInspector]
	public readonly EventType eventType;

	[SerializeField]
	string eventGuid;

	StringObjectDictionary relaventObjects;
	Dictionary<string, Object> runtimeObjects;

	public StoryTimeEvent ( EventType aEventType )
	{
		eventType = aEventType;
	}
	
	/// <summary>
	/// Called once per copied event, sharing one runtime table across a sequence.
	/// </summary>
	public void AssignRelaventObjects ( StringObjectDictionary aStatic, Dictionary<string, Object> aRuntime )
	{
		relaventObjects = aStatic;
		relaventObjects.Initialize();
		runtimeObjects = aRuntime;
	}

	public string GetEventGuid()
	{
		return eventGuid;
	}
}
}
