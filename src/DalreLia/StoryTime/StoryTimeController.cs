/*
 * Plays a scene's story sequences in order and then loads the next scene. Start registers with the
 * dispatcher, drops entries whose sequence was deleted, initializes scene-placed sequences and
 * clones the first entry if it is marked for instantiation. Update advances the current sequence
 * each frame. When a sequence ends, a Destroy entry is torn down and unused assets are unloaded in
 * a coroutine before the next sequence is cloned or the scene changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DalreLia.StoryTime
{
public class StoryTimeController : MonoBehaviour {
	[Serializable]
	public class SequenceContainer
	{
		public StoryTimeSequence sequence;
		public bool instantiate;
		public SequenceBehavior behavior;
	}

	public enum SequenceBehavior
	{
		DontDestroy,
		Destroy
	}

	public string identifier = "";

	[SerializeField][HideInInspector]
	SequenceContainer[] allSequences;
	
	/// <summary>
	/// Running entry; it equals the array length once all are done or a scene change is forced,
	/// which makes Update and Trigger return early.
	/// </summary>
	int sequenceIndex = 0;
	
	public string nextSceneAssetBundle;
	public string nextSceneName;

	/// <summary>
	/// While the unload coroutine runs, Update pauses, so nothing advances or is cloned until it
	/// ends.
	/// </summary>
	private bool unloadingAssets = false;
	
	void Start() {
		sequenceIndex = 0;
		StoryTimeDispatch.GetInstance().RegisterController( this );

		List<SequenceContainer> lSequences = new List<SequenceContainer>();

		// Check for null sequences that were deleted along the way.
		for ( int i = 0; i < allSequences.Length; i++ ) {
			if ( allSequences[i].sequence == null )
				continue;

			// Entries to be cloned are not initialized here; their clone is initialized when its
			// turn comes.
			if ( !allSequences[i].instantiate ) {
				allSequences[i].sequence.Initialize( false );
			}

			lSequences.Add( allSequences[i] );
		}


		// The array is rebuilt only if something was dropped, e.g. five entries with one deleted
		// become four.
		if ( lSequences.Count != allSequences.Length ) {
			allSequences = new SequenceContainer[lSequences.Count];

			for ( int i = 0; i < lSequences.Count; i++ ) {
				allSequences[i] = lSequences[i];
			}
		}

		if ( allSequences.Length <= 0 )
		{
			GotoNextScene();
		}
		else
		{
			if ( allSequences.Length > 0 && allSequences[0].instantiate )
			{
				// GetComponent looks only on the clone's root, so the sequence must sit on its
				// root object.
				GameObject lGameObject = GameObject.Instantiate( allSequences[0].sequence.gameObject.transform.root.gameObject );
				allSequences[0].sequence = lGameObject.GetComponent<StoryTimeSequence>();
				allSequences[0].sequence.Initialize( allSequences[0].instantiate );
			}
		}
	}

	void Update() {
		if ( sequenceIndex >= allSequences.Length )
			return;

		if ( unloadingAssets )
			return;

		if ( allSequences[sequenceIndex].sequence.SequenceUpdate() ) {
			sequenceIndex++;
			int previousIndex = sequenceIndex - 1;

			if ( allSequences[previousIndex].behavior == SequenceBehavior.Destroy ) {
				Destroy ( allSequences[previousIndex].sequence.gameObject.transform.root.gameObject );
				allSequences[previousIndex].sequence = null;
				unloadingAssets = true;
				StartCoroutine( UnloadSequence() );
			}

			// If unloading started, the coroutine does this step once it finishes.
			if ( !unloadingAssets )
				HandleSequenceInstantiation();
		}
	}

	public void Trigger( string aValue ) {
		if ( sequenceIndex >= allSequences.Length )
			return;

		allSequences[sequenceIndex].sequence.Trigger( aValue );
	}

	IEnumerator UnloadSequence()
	{
		AsyncOperation lAsync = Resources.UnloadUnusedAssets();
		yield return lAsync;
		HandleSequenceInstantiation();
		unloadingAssets = false;
	}

	void HandleSequenceInstantiation()
	{
		if ( sequenceIndex >= allSequences.Length ) {
			GotoNextScene();
		} else if ( allSequences[sequenceIndex].instantiate ) {
			GameObject lGameObject = GameObject.Instantiate( allSequences[sequenceIndex].sequence.gameObject.transform.root.gameObject );
			allSequences[sequenceIndex].sequence = lGameObject.GetComponent<StoryTimeSequence>();
			allSequences[sequenceIndex].sequence.Initialize( allSequences[sequenceIndex].instantiate );
		}
	}


	void GotoNextScene() {
		// With no scene name, the controller just stays idle after its last sequence.
		if ( nextSceneName != null && nextSceneName != string.Empty) {
			SceneManager.LoadScene(nextSceneName);
		}
	}

	public void ForceSceneChange( string aSceneName, string aAssetBundle )
	{
		nextSceneName = aSceneName;
		nextSceneAssetBundle = aAssetBundle;

		// Only scene-placed Destroy entries from the running one onward are torn down; entries
		// marked for instantiation are left alone.
		for ( int i = sequenceIndex; i < allSequences.Length; i++ )
		{
			if ( allSequences[i].behavior == SequenceBehavior.Destroy && !allSequences[i].instantiate )
			{
				Destroy ( allSequences[i].sequence.gameObject.transform.root.gameObject );
				allSequences[i].sequence = null;
				unloadingAssets = true;
			}

		}

		// Moving the index to the end stops the running sequence, and makes the coroutine load the
		// new scene rather than another sequence.
		sequenceIndex = allSequences.Length;

		if ( unloadingAssets ) {
			StartCoroutine( UnloadSequence() );
		} else {
			// Nothing was destroyed, so there is nothing to unload and the new scene loads now.
			GotoNextScene();
		}
	}
}
}
