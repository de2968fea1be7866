/*
 * Asset holding the ordered event list that a sequence loads and copies.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DalreLia.StoryTime
{
[System.Serializable]
public class StoryTimeScriptData : ScriptableObject
{	
	[HideInInspector]
	public List<StoryTimeEvent> scriptEvents;
}
}
