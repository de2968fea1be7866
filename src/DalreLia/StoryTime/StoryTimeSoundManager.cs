/*
 * Plays audio clips on named channels, each backed by its own AudioSource on one persistent
 * manager object, and shows timed closed captions keyed by clip name. GetInstance builds the
 * singleton on first use and parses the caption table from an XML resource. The two PlaySound
 * overloads create channels on demand, respect mutes by playing at zero volume, and start caption
 * coroutines. Range plays hand their end to a stop or rewind coroutine tracked per channel, which
 * StopRangeCoroutine cancels before any new sound and StopLooping can end at its next rewind. Mute
 * records keep the volume to restore on unmute.
 */
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    public class StoryTimeSoundManager : MonoBehaviour
    {
        /// <summary>
        /// Created only by GetInstance, which also fills the other fields, so a manager added any
        /// other way has null collections.
        /// </summary>
        static StoryTimeSoundManager instance;

        Dictionary<string, AudioSource> audioChannels;
        Text ccTextBox;
        Dictionary<string, ClosedCaption> ccMap;

        /// <summary>
        /// Together these hold one pending StopLooping request: a later call replaces the channel,
        /// and the loop on that channel consumes the request at its next rewind.
        /// </summary>
        bool stopLoopingValue;
        string stopLoopingChannel;

        /// <summary>
        /// Running caption coroutines, stopped and cleared whenever a new captioned clip starts.
        /// </summary>
        List<IEnumerator> ccCoroutines;
        List<MutedChannelData> mutedChannels;
        /// <summary>
        /// The stop or rewind coroutine that each channel's last range play left running.
        /// </summary>
        Dictionary<string, IEnumerator> rangeCoroutines;

        public static StoryTimeSoundManager GetInstance()
        {
            if (instance == null)
            {
                var managerObject = new GameObject("StoryTimeSoundManager");
                // DontDestroyOnLoad keeps the manager and all its AudioSources alive across scene
                // loads, so channels persist for the whole session.
                DontDestroyOnLoad(managerObject);
                instance = managerObject.AddComponent<StoryTimeSoundManager>();
                instance.audioChannels = new Dictionary<string, AudioSource>();
                instance.ccCoroutines = new List<IEnumerator>();
                instance.mutedChannels = new List<MutedChannelData>();
                instance.rangeCoroutines = new Dictionary<string, IEnumerator>();
                instance.ccMap = new Dictionary<string, ClosedCaption>();
                TextAsset textAsset = Resources.Load<TextAsset>("Strings");
                if (textAsset != null)
                {
                    XmlTextReader reader = new XmlTextReader(new StringReader(textAsset.text));
                    // With no resolver, the reader does not fetch external entities or DTDs
                    // referenced by the XML.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element: // The node is an element.

                                if (reader.Name == "string")
                                {
                                    String id = reader.GetAttribute("id");
                                    if (id != null)
                                    {
                                        ClosedCaption entry = new ClosedCaption();
                                        String timings = reader.GetAttribute("timings");
                                        if (timings != null)
                                        {
                                            String[] split = timings.Split(' ');
                                            // time[0] is always 0, so the first line shows at
                                            // once. For example, timings="1.5 3" gives {0, 1.5, 3}
                                            // for three caption lines. The dot is the decimal
                                            // separator in every culture, and a malformed entry
                                            // throws.
                                            entry.time = new float[split.Length + 1];
                                            entry.time[0] = 0;
                                            for (int i = 1; i < entry.time.Length; ++i)
                                            {
                                                entry.time[i] = float.Parse(split[i - 1], System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                        }
                                        else
                                        {
                                            entry.time = new float[1];
                                            entry.time[0] = 0;
                                        }

                                        // Moves to the node after the start tag, normally its
                                        // text; its Value is split on newlines so each line
                                        // becomes one caption step, matched by position to the
                                        // time array.
                                        reader.Read();
                                        String text = reader.Value;
                                        entry.text = text.Split('\n');

                                        // When an id appears twice, the first entry is kept and
                                        // later ones are skipped.
                                        if (!instance.ccMap.ContainsKey(id))
                                        {
                                            instance.ccMap.Add(id, entry);
                                        }
                                    }
                                }

                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // Looked up again on every call while missing, so a caption Text tagged
            // ClosedCaptioning in a newly loaded scene gets picked up; Unity's null check also
            // treats a destroyed Text as missing.
            if (instance.ccTextBox == null)
            {
                GameObject dialogueBox = GameObject.FindGameObjectWithTag("ClosedCaptioning");
                if (dialogueBox != null)
                {
                    instance.ccTextBox = dialogueBox.GetComponent<Text>();
                }
            }

            return instance;
        }

        public void PlaySound(AudioClip aSound, string aChannel, bool aLoop, float aVolume = 1f)
        {
            // Channels are created on first mention even when the clip is null, so a call with no
            // clip can still set up a channel.
            if (!audioChannels.ContainsKey(aChannel))
            {
                AudioSource newChannel = gameObject.AddComponent<AudioSource>();
                newChannel.playOnAwake = false;
                audioChannels.Add(aChannel, newChannel);
            }
            if (aSound == null)
            {
                return;
            }
            // Any pending stop or rewind from an earlier range play would otherwise cut this new
            // sound off or seek it.
            StopRangeCoroutine(aChannel);

            // On a muted channel the requested volume is saved as the one to restore on unmute,
            // and the clip plays silent; for example, PlaySound at 0.8 while muted plays at 0, and
            // UnmuteChannel later sets 0.8.
            MutedChannelData muted = mutedChannels.Find(x => x.channel == aChannel);
            if (muted != null)
            {
                muted.tempVolume = aVolume;
                aVolume = 0;
            }

            AudioSource audioSource = audioChannels[aChannel];

            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }

            audioSource.loop = aLoop;
            // Looping needs the clip assigned to the source, while a one-shot goes through
            // PlayOneShot at the given volume and leaves the source's clip and volume as they
            // were.
            if (aLoop)
            {
                audioSource.clip = aSound;
                audioSource.volume = aVolume;
                audioSource.Play();
            }
            else
            {
                audioSource.PlayOneShot(aSound, aVolume);
            }

            InitiateClosedCaptioning(aSound.name);
        }

        public void PlaySound(AudioClip aSound, string aChannel, bool aLoop, float aStartTime, float aEndTime, float aVolume = 1f)
        {
            if (!audioChannels.ContainsKey(aChannel))
            {
                AudioSource newChannel = gameObject.AddComponent<AudioSource>();
                newChannel.playOnAwake = false;
                audioChannels.Add(aChannel, newChannel);
            }

            MutedChannelData muted = mutedChannels.Find(x => x.channel == aChannel);
            if (muted != null)
            {
                muted.tempVolume = aVolume;
                aVolume = 0;
            }

            AudioSource audioSource = audioChannels[aChannel];

            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }

            audioSource.loop = false;

            audioSource.clip = aSound;
            audioSource.volume = aVolume;
            audioSource.Play();

            // The end is turned into a duration after the clamped start. For a 4 s clip, start 2
            // and end 5 give start 2 and a duration of 3, so the stop or rewind fires 3 s later;
            // an end before the start gives a duration of 0.
            aStartTime = Mathf.Clamp(aStartTime, 0, aSound.length);

            aEndTime -= aStartTime;
            aEndTime = Mathf.Clamp(aEndTime, 0, aSound.length);
            audioSource.time = aStartTime;

            StopRangeCoroutine(aChannel);
            if (aLoop)
            {
                rangeCoroutines[aChannel] = LoopSoundAfterSeconds(aChannel, aStartTime, aEndTime);
            }
            else
            {
                rangeCoroutines[aChannel] = StopSoundAfterSeconds(aChannel, aEndTime);
            }
            StartCoroutine(rangeCoroutines[aChannel]);

            InitiateClosedCaptioning(aSound.name);
        }

        private void InitiateClosedCaptioning(string aSoundName)
        {
            // A clip with no entry leaves any captions still running from an earlier clip
            // untouched.
            if (ccMap != null && ccMap.ContainsKey(aSoundName))
            {
                for (int i = 0; i < ccCoroutines.Count; ++i)
                {
                    StopCoroutine(ccCoroutines[i]);
                }
                ccCoroutines.Clear();

                // Every line gets its own coroutine waiting time[i] seconds from now, so the
                // delays are offsets from the clip's start, not gaps between lines; timings "1.5
                // 3" show lines at 0, 1.5 and 3 s.
                for (int i = 0; i < ccMap[aSoundName].text.Length; ++i)
                {
                    IEnumerator newCoroutine = null;
                    newCoroutine = DisplayClosedCaption(ccMap[aSoundName].time[i], ccMap[aSoundName].text[i], newCoroutine);
                    ccCoroutines.Add(newCoroutine);
                    StartCoroutine(newCoroutine);
                }
            }
        }

        IEnumerator LoopSoundAfterSeconds(string aChannel, float aStartTime, float aEndTime)
        {
            // The loop keeps going by starting a fresh copy of itself each cycle and storing it in
            // rangeCoroutines first, so StopRangeCoroutine always cancels the copy that is
            // waiting.
            yield return new UnityEngine.WaitForSeconds(aEndTime);

            // While a request is pending, loops on other channels carry on. The loop on the
            // requested channel skips its rewind, clears the request and ends, so the clip plays
            // on from there without looping, since range plays set loop to false.
            if (stopLoopingValue)
            {
                if (aChannel != stopLoopingChannel)
                {
                    rangeCoroutines[aChannel] = LoopSoundAfterSeconds(aChannel, aStartTime, aEndTime);
                    StartCoroutine(rangeCoroutines[aChannel]);

                    // The source is looked up by name each cycle, so after SwapAudioChannels the
                    // rewind goes to whatever source the name now maps to.
                    AudioSource audioSource = audioChannels[aChannel];
                    audioSource.time = aStartTime;
                }
                else
                {
                    stopLoopingValue = false;
                    stopLoopingChannel = string.Empty;
                }
            }
            else
            {
                rangeCoroutines[aChannel] = LoopSoundAfterSeconds(aChannel, aStartTime, aEndTime);
                StartCoroutine(rangeCoroutines[aChannel]);

                AudioSource audioSource = audioChannels[aChannel];
                audioSource.time = aStartTime;
            }
        }

        /// <summary>
        /// A new sound on the channel ends the stop or rewind left from its last range play, and a
        /// StopLooping request that was waiting for that rewind.
        /// </summary>
        void StopRangeCoroutine(string aChannel)
        {
            IEnumerator rangeCoroutine;
            if (rangeCoroutines.TryGetValue(aChannel, out rangeCoroutine))
            {
                StopCoroutine(rangeCoroutine);
                rangeCoroutines.Remove(aChannel);
                if (stopLoopingChannel == aChannel)
                {
                    stopLoopingValue = false;
                }
            }
        }

        IEnumerator StopSoundAfterSeconds(string aChannel, float aTime)
        {
            yield return new UnityEngine.WaitForSeconds(aTime);

            // Stops the whole channel, whatever is playing on it by then.
            StopSoundEffect(aChannel);
        }

        IEnumerator DisplayClosedCaption(float aDelay, string aValue, IEnumerator aCoroutine)
        {
            yield return new UnityEngine.WaitForSeconds(aDelay);

            if (ccTextBox != null)
            {
                // Each line replaces the previous one in the same Text; nothing clears the box
                // after the last line.
                ccTextBox.text = aValue;
            }

            ccCoroutines.Remove(aCoroutine);
        }

        public void StopSoundEffect(string aChannel)
        {
            if (!audioChannels.ContainsKey(aChannel))
            {
                Debug.LogWarning("No audio channel named: " + aChannel);
                return;
            }

            audioChannels[aChannel].Stop();
        }

        public float GetChannelVolume(string aChannel)
        {
            if (!audioChannels.ContainsKey(aChannel))
            {
                Debug.LogWarning("No audio channel named: " + aChannel);
                // Returns -1 for an unknown channel, outside the 0 to 1 range of AudioSource
                // volume, so callers can tell it apart; a muted channel reads 0.
                return -1f;
            }

            return audioChannels[aChannel].volume;
        }

        public void SetChannelVolume(string aChannel, float aVolume)
        {
            if (!audioChannels.ContainsKey(aChannel))
            {
                Debug.LogWarning("No audio channel named: " + aChannel);
                return;
            }

            // Writes the source directly, bypassing any mute record, so a muted channel becomes
            // audible until UnmuteChannel restores its saved volume.
            audioChannels[aChannel].volume = aVolume;
        }

        public void StopLooping(string aChannel)
        {
            stopLoopingValue = true;
            stopLoopingChannel = aChannel;
        }

        public void SwapAudioChannels(string aChannelA, string aChannelB)
        {
            if (!audioChannels.ContainsKey(aChannelA) || !audioChannels.ContainsKey(aChannelB))
            {
                return;
            }

            // Only the name-to-source mapping changes; both sources keep playing, while range
            // coroutines and mute records stay keyed by name.
            AudioSource tempAudioChannel = audioChannels[aChannelA];
            audioChannels[aChannelA] = audioChannels[aChannelB];
            audioChannels[aChannelB] = tempAudioChannel;
        }

        public void SetChannelPriority(string aChannel, int aPriority)
        {
            if (!audioChannels.ContainsKey(aChannel))
            {
                AudioSource newChannel = gameObject.AddComponent<AudioSource>();
                newChannel.playOnAwake = false;
                audioChannels.Add(aChannel, newChannel);
            }

            // Unity's AudioSource priority runs from 0, the highest, to 256, the lowest.
            audioChannels[aChannel].priority = aPriority;
        }

        public void MuteChannel(string aChannel)
        {
            // Muting twice keeps the first record, so the saved volume is not overwritten by the 0
            // set here.
            if (mutedChannels.Find(x => x.channel == aChannel) != null)
            {
                return;
            }
            MutedChannelData newMute = new MutedChannelData();

            newMute.channel = aChannel;

            if (audioChannels.ContainsKey(aChannel))
            {
                newMute.tempVolume = audioChannels[aChannel].volume;
                audioChannels[aChannel].volume = 0;
            }
            else
            {
                // A channel not yet created saves 0, which a later PlaySound on it replaces with
                // its requested volume.
                newMute.tempVolume = 0;
            }

            mutedChannels.Add(newMute);
        }

        public void UnmuteChannel(string aChannel)
        {
            MutedChannelData muted = mutedChannels.Find(x => x.channel == aChannel);

            if (muted == null)
            {
                return;
            }

            // The record is dropped even when no channel by that name was ever created, so an
            // unmute always clears the mute.
            if (audioChannels.ContainsKey(aChannel))
            {
                audioChannels[aChannel].volume = muted.tempVolume;
            }

            mutedChannels.Remove(muted);
        }

        class ClosedCaption
        {
            public float[] time;
            public string[] text;
        }

        class MutedChannelData
        {
            public float tempVolume;
            public string channel;
        }
    }
}
