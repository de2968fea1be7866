using System.Collections.Generic;
using UnityEngine;

namespace DalreLia.StoryTime
{
    /// <summary>
    /// Storytime dispatch: How all the StoryTimeControllers are made aware to eachother.
    /// Eg of triggering an event on all controllers. Eg dispatching when a dialog ends,
    /// something on the main GUI stack should be aware of this.
    /// </summary>
    public class StoryTimeDispatch
    {
        private static StoryTimeDispatch instance; 
        private Dictionary<string, StoryTimeController> allControllers;

        private StoryTimeDispatch()
        {
          allControllers = new Dictionary<string,StoryTimeController>(); 
        }
        
        public static StoryTimeDispatch GetInstance()
        {
            if(instance == null)
            {
                instance = new StoryTimeDispatch(); 
            }

            return instance;
        }

        ~StoryTimeDispatch()
        {
        }

        public void RegisterController(StoryTimeController aController)
        {
            // Re-registering an identifier replaces the earlier controller, so the last
            // registration wins.
            if(allControllers.ContainsKey(aController.identifier))
            {
                allControllers.Remove(aController.identifier); 
            } 
            allControllers.Add(aController.identifier, aController); 
        }


        public void Trigger(string aValue, bool aStopOnFirst = false)
        {
            // Dictionary order is unspecified, so with aStopOnFirst the one controller reached is
            // arbitrary. A controller must not register during this loop, or enumeration throws.
            // A destroyed controller is passed over.
            foreach(StoryTimeController controller in allControllers.Values)
            {
                if(controller == null) continue;
                controller.Trigger(aValue); 
                if(aStopOnFirst) break; 
            }
        }

        public void Trigger(string aValue, string aControllerID)
        {
            StoryTimeController controller;
            // An unknown identifier leaves controller null, and nothing is triggered.
            allControllers.TryGetValue(aControllerID, out controller); 
            if(controller != null)
            {
                controller.Trigger(aValue); 
            }

        }


    }
}
