/*
 * Asset holding a sequence editor's layout: node positions, the edited events, the view position
 * and, for branch sub-nodes, their ids with editor and script positions.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DalreLia.StoryTime
{
    [System.Serializable]
    public class StoryTimeSequenceEditorSaveData : ScriptableObject
    {
        [HideInInspector]
        public List< Vector2 > nodePositions;

        [HideInInspector]
        public List< StoryTimeEvent > editorEvents;

        [HideInInspector]
        public Vector2 cameraPosition;

        [HideInInspector]
        public List< string > branchSubNodeGuids;

        [HideInInspector]
        public List< Vector2 > branchSubNodeEditorPositions;

        [HideInInspector]
        public List< int > branchSubNodeScriptPositions;
    }
}
