/// <summary>
/// Holds the title and text keys, requires and reward shared by missions. valid checks every
/// non-null require, and process then consumes the requires and pays the reward.
/// </summary>
[System.Serializable]
public class MissionGenericAttrs
{
	public string nameText;
	public string text;
	public MissionRequireAttr[] requires;
	public MissionRewardAttr reward;

	public bool valid()
	{
		foreach (MissionRequireAttr r in requires)
			if (r != null && !r.valid())
				return false;
		return true;
	}

	public void process()
	{
		foreach (MissionRequireAttr r in requires)
			if (r != null)
				r.process();
		if (reward != null)
			reward.process();
	}
}
