/// <summary>
/// Pays a mission: with coin true the value goes to PremiumMoney, otherwise to Money.
/// </summary>
[System.Serializable]
public class MissionRewardAttr
{
	public bool coin;
	public int value;

	public void process()
	{
		if (coin)
			PremiumMoney.add(value);
		else
			Money.add(value, null);
	}
}
