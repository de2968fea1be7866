/*
 * A story action that sets the priority of a sound-manager channel by name.
 */
namespace DalreLia.StoryTime
{
  public class SetAudioChannelPriority : StoryTimeAction
  {
    public string channel;
    public int priority;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      StoryTimeSoundManager.GetInstance().SetChannelPriority(channel, priority);
    }
  }
}
