using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using UnityEngine.UI;

public class ClosedCaptioningHandler : MonoBehaviour {

	Text ccTextBox;
	List<IEnumerator> ccCoroutines;
	Dictionary<string, ClosedCaption> ccMap;

	/// <summary>
	/// Reads the "strings" resource: each string element with an id becomes a caption whose text
	/// lines are split on newlines.
	/// </summary>
	public void GetClosedCaptioningText()
	{
		ccCoroutines = new List<IEnumerator>();
		ccMap = new Dictionary<string, ClosedCaption>();
		TextAsset ccDatabase = (TextAsset)Resources.Load("strings");
		if (ccDatabase != null)
		{
			XmlTextReader ccReader = new XmlTextReader(new System.IO.StringReader(ccDatabase.text));
			// No resolver, so external references in the file are not fetched.
			ccReader.XmlResolver = null;

			while (ccReader.Read())
			{
				XmlNodeType nType = ccReader.NodeType;
				
				if (nType == XmlNodeType.Element)
				{
					if(ccReader.Name == "string")
					{
						string tempKey = ccReader.GetAttribute("id");
						if(tempKey != null)
						{
							ClosedCaption tempCC = new ClosedCaption();
							string tempTime = ccReader.GetAttribute("timings");
							//Get timings
							if(tempTime != null)
							{
								string[] tempStringTimings = tempTime.Split(new char[] {' '});
								// A 0 is put in front of the timings so the first line shows at
								// once: "2.5 5" gives times 0, 2.5 and 5.
								tempCC.time = new float[tempStringTimings.Length + 1];
								tempCC.time[0] = 0;
								for(int count = 1; count < tempCC.time.Length; count++)
								{
									tempCC.time[count] = float.Parse(tempStringTimings[count - 1], System.Globalization.CultureInfo.InvariantCulture);
								}
							}
							else{
								tempCC.time = new float[1];
								tempCC.time[0] = 0;
							}
							// Expects the element's text to be the very next node.
							ccReader.Read(); // Get the actual text
							
							string tempValue = ccReader.Value;
							tempCC.text = tempValue.Split(new char[] {'\n'});
							// If an id appears more than once, the first entry is kept.
							if(!ccMap.ContainsKey(tempKey))
							{
								ccMap.Add(tempKey, tempCC);
							}
						}
					}
				}
			}
        }
		else
		{
			Debug.Log("No closed captioning found!!!");
		}

		//Attach the text box to the text box slot if there is none
		if(ccTextBox == null)
		{
			GameObject tempText = GameObject.FindGameObjectWithTag("ClosedCaptioning");
			if(tempText != null)
			{
				ccTextBox = tempText.GetComponent<Text>();
			}
		}

	}

	/// <summary>
	/// A known sound stops all pending captions before scheduling its own; an unknown name leaves
	/// the current captions running.
	/// </summary>
	public void InitiateClosedCaptioning(string aSoundName)
	{
		//Stop the currently running coroutine
		if (ccMap != null && ccMap.ContainsKey(aSoundName))
		{
			for (int i = 0; i < ccCoroutines.Count; i++)
			{
				StopCoroutine(ccCoroutines[i]);
			}
			//Clear the list of unused coroutine
			ccCoroutines.Clear();

			//Run through the text array in ccMap at the 'key' k
			for (int j = 0; j < ccMap[aSoundName].text.Length; j++)
			{
				//For each time within the 'key', run a coroutine that explains which time and value to display
				IEnumerator currentCoroutine = null;
				// All lines start together, so each delay counts from the start of the sound, not
				// from the line before.
				currentCoroutine = DisplayClosedCaption(ccMap[aSoundName].time[j], ccMap[aSoundName].text[j], currentCoroutine);
				ccCoroutines.Add(currentCoroutine);
				
				StartCoroutine(ccCoroutines[j]);
			}

		}
	}

	IEnumerator DisplayClosedCaption(float aDelay, string aValue, IEnumerator aCoroutine)
	{
		yield return new WaitForSeconds(aDelay);
		if (ccTextBox != null)
		{
			ccTextBox.text =  aValue;
		}
		ccCoroutines.Remove(aCoroutine);
	}
	
	class ClosedCaption{
		public float[] time;
		public string[] text;
	}
	
}
