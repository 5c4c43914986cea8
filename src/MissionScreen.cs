/*
 * Shows one NPC's mission. show stores the NPC index from the DialogButton and builds the view
 * from Globals.npcs. accept marks the mission as taken and rebuilds, which swaps the accept button
 * for the complete button. complete checks the requires, reads the reward before process runs,
 * shows it on the RewardScreen and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionScreen : MonoBehaviour
{
	public GameObject screen;
	public Image image;
	public Text nameText;
	public Text text;
	public GameObject requiresView;
	public MissionRequire requireBase;
	public MoneyView rewardView;
	public GameObject acceptButton;
	public GameObject completeButton;

	/// <summary>
	/// Set in Awake; the static show needs an instance to have woken first.
	/// </summary>
	static MissionScreen s;
	int i;

	void Awake()
	{
		s = this;
	}

	public static void show(DialogButton b)
	{
		s.i = b.i;
		s.screen.SetActive(true);
		s.build();
	}

	void build()
	{
		NPC npc = Globals.npcs.npcs[i];
		MissionAttrs m = Globals.npcs.getMission(i);
		image.sprite = npc.sprite;
		nameText.text = TextLang.get("Quests", ':', m.nameText);
		string t = TextLang.get("Quests", ':', m.text);
		// Each require k has three placeholders: %q is its quantity, %l one less, and %s its
		// minimum size. With quantity 3, %q0 gives 3 and %l0 gives 2.
		for (int k = 0; k < m.requires.Length; k++)
			t = t.Replace("%q" + k, m.requires[k].quantity.ToString()).Replace("%l" + k, (m.requires[k].quantity - 1).ToString()).Replace("%s" + k, m.requires[k].minSize.ToString("F1") + "m");
		text.text = t;

		// DestroyImmediate drops childCount at once so the loop ends; Destroy would wait until the
		// end of the frame.
		while (requiresView.transform.childCount > 0)
			DestroyImmediate(requiresView.transform.GetChild(0).gameObject);
		foreach (MissionRequireAttr r in m.requires)
		{
			GameObject g = Instantiate(requireBase.gameObject);
			g.transform.SetParent(requiresView.transform, true);
			g.transform.localScale = Vector3.one;
			g.GetComponent<MissionRequire>().set(r);
		}
		rewardView.Build(m.reward.coin, m.reward.value);
		acceptButton.SetActive(!npc.accept);
		completeButton.SetActive(npc.accept);
	}

	public void accept()
	{
		Globals.npcs.npcs[i].accept = true;
		build();
	}

	public void complete()
	{
		if (!Globals.npcs.npcs[i].accept || !Globals.npcs.valid(i))
			return;
		MissionRewardAttr r = Globals.npcs.getMission(i).reward;
		Globals.npcs.process(i);
		RewardScreen.show(TextLang.get("earned"), r, Color.black, Color.black);
		hide();
	}

	public void hide()
	{
		screen.SetActive(false);
	}
}
