/*
 * Runs one ordered list of story events. Initialize loads the list as a Resources asset named from
 * the object name, the scene (or Prefab for clones) and a stored id. It copies each event and
 * hands it its cached and runtime object tables. SequenceUpdate, called each frame by the
 * controller, runs actions, waits on triggers and follows branches until it blocks or runs out.
 * Trigger passes outside values to the waiting trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace DalreLia.StoryTime
{
[System.Serializable]
public class StoryTimeSequence : MonoBehaviour
{	
	[SerializeField]
	string gameObjectName;
	[SerializeField]
	string activeSceneName;
	[SerializeField]
	string assetGUID;
	StoryTimeEvent[] allActions;
	int eventIndex = 0;
	bool alreadyInitialized = false;
	
	bool applicationIsQuitting = false;

	[SerializeField][HideInInspector]
	ObjectReferenceDictionary cachedObjects;
	
	[HideInInspector]
	public Dictionary<string, Object> runtimeObjects;

	public void Initialize(bool aInstantiated)
	{
		if (alreadyInitialized)
		{
			Debug.LogWarning ("StoryTime Warning: Sequence on object " + gameObject.name + " has already been initialized.");
			return;
		}	
		
		cachedObjects.Initialize();
		runtimeObjects = new Dictionary<string, Object>();
		
		string lLevelName;
		
		Scene lScene = SceneManager.GetActiveScene();
		lLevelName = lScene.name;

		// Clones load the data saved for the prefab, not for the scene they land in.
		if (aInstantiated)
			lLevelName = "Prefab";

		// For example, an object named Door in scene Town loads StoryTime/Door_Town_{id}_Timeline,
		// with the stored id in place of {id}.
		StoryTimeScriptData lScriptData = Resources.Load<StoryTimeScriptData>("StoryTime/" + gameObject.name + "_" + lLevelName + "_" + assetGUID + "_Timeline");
		
		if (lScriptData != null)
		{
			allActions = new StoryTimeEvent[lScriptData.scriptEvents.Count];
			
			for (int i = 0; i < lScriptData.scriptEvents.Count; i++)
			{
				// Each event is copied so runtime state does not touch the loaded asset. A missing
				// event stays null, and SequenceUpdate steps over it.
				if (lScriptData.scriptEvents[i] != null)
					allActions[i] = Object.Instantiate(lScriptData.scriptEvents[i]);
				
				if (allActions[i] == null)
				{
					Debug.LogError("There is a broken event in the StoryTime script! It is at position " + i);
					continue;
				}
				
				StringObjectDictionary lCachedEntries = null;
				cachedObjects.dictionary.TryGetValue(allActions[i].GetEventGuid(), out lCachedEntries);
				
				if (lCachedEntries != null)
				{
					allActions[i].AssignRelaventObjects(lCachedEntries, runtimeObjects);
				}
			}
			
			// The events have been copied, so the loaded script data can be unloaded.
			Resources.UnloadAsset(lScriptData);
		}
		
		alreadyInitialized = true;
	}
	
	public bool SequenceUpdate()
	{
		bool lSequenceEnded = false;
		// Loops within one call until an event blocks or the list ends, so a run of consecutive
		// actions all fire in the same frame.
		while (true) {
			if (allActions == null || eventIndex >= allActions.Length) {
				lSequenceEnded = true;
				break;
			}
			
			if (allActions[eventIndex] == null) {
				eventIndex++;
			}
			else if (allActions[eventIndex].eventType == StoryTimeEvent.EventType.Action) {
				StoryTimeAction lAction = (StoryTimeAction)allActions[eventIndex];
				lAction.DoEnable(this);
				eventIndex++;
			}
			else if (allActions[eventIndex].eventType == StoryTimeEvent.EventType.Trigger) {
				StoryTimeTrigger lCondition = (StoryTimeTrigger)allActions[eventIndex];
				
				if (lCondition.CheckConditions()) {
					// Conditions reset once met, so if a branch later returns here, the trigger
					// waits again.
					lCondition.ResetConditions();
					eventIndex++;
				}
				else {
					// A trigger not yet met stops the loop, and the same trigger is checked again
					// on the next call.
					break;
				}
			}
			else if (allActions[eventIndex].eventType == StoryTimeEvent.EventType.Branch) {
				StoryTimeBranch lBranchEvent = (StoryTimeBranch)allActions[eventIndex];
				StoryTimeBranch.BranchTo lBranch = lBranchEvent.Evaluate();
				if (lBranch == null) {
					eventIndex++;
					continue;
				}
				
				int lEventIndex = lBranch.value;
				// Any value of 0 or more jumps there, even backward, e.g. 2 reruns from the third
				// event; a negative value such as noBranch's -1 falls through.
				if (lEventIndex >= 0) {
					eventIndex = lEventIndex;
				}
				else {
					eventIndex++;
				}
			}
		}
		return lSequenceEnded;
	}
	
	public void Trigger(string aValue)
	{
		// Only a trigger reached right now receives the value; any other event, an ended list or
		// no list ignores it.
		if (allActions != null && eventIndex < allActions.Length && allActions[eventIndex].eventType == StoryTimeEvent.EventType.Trigger)
		{
			StoryTimeTrigger lTrigger = (StoryTimeTrigger)allActions[eventIndex];
			lTrigger.ActivateTrigger(aValue);
		}
	}

	public void OnApplicationQuit()
	{
		applicationIsQuitting = true;
	}
}
}
