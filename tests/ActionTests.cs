// Actions stepped and drawn as MainScript does it: an ActionMgr run in FixedUpdate and OnGUI of a
// scene script, frames driven by the engine stand-in.
using UnityEngine;
using Xunit;

/// <summary> Stands for MainScript: steps and draws the actions handed to m_Mgr. </summary>
public class ActionTestHost : MonoBehaviour
{
	public static ActionMgr m_Mgr = new ActionMgr();

	void FixedUpdate()
	{
		m_Mgr.FixedUpdate();
	}

	void OnGUI()
	{
		m_Mgr.OnGUI();
	}
}

public class ActionTests
{
	static void Start(params ActionBase[] _Actions)
	{
		Engine.Reset();
		ActionTestHost.m_Mgr = new ActionMgr();
		ActionTestHost.m_Mgr.Start();
		Engine.AddScript("ActionTestHost");
		foreach (ActionBase Action in _Actions)
		{
			ActionTestHost.m_Mgr.AddAction(Action);
		}
	}

	static ActionSerie Serie(params ActionBase[] _Actions)
	{
		ActionSerie Res = new ActionSerie();
		foreach (ActionBase Action in _Actions) Res.AddAction(Action);
		return Res;
	}

	static ActionParallel Parallel(params ActionBase[] _Actions)
	{
		ActionParallel Res = new ActionParallel();
		foreach (ActionBase Action in _Actions) Res.AddAction(Action);
		return Res;
	}

	[Fact]
	public void SerieWaitsForEachActionAndParallelRunsThemTogether()
	{
		RlRuleMgr.HandCounter Hand = new RlRuleMgr.HandCounter();
		RlRuleMgr.HandCounter AfterParallel = new RlRuleMgr.HandCounter();
		RlRuleMgr.HandCounter Together = new RlRuleMgr.HandCounter();
		Start(
			// The hand is asked for, kept 0.3 s, then let go, as the deck rules' solution does.
			Serie(new ActionCounter(true, Hand), new ActionWait(0.3f), new ActionCounter(false, Hand)),
			// A parallel ends when its longest part ends.
			Serie(Parallel(new ActionWait(0.2f), new ActionWait(0.6f)), new ActionCounter(true, AfterParallel)),
			// Both parts of a parallel run at once: both have counted by 0.4 s.
			Parallel(Serie(new ActionWait(0.3f), new ActionCounter(true, Together)),
				Serie(new ActionWait(0.3f), new ActionCounter(true, Together))));

		Engine.Run(0.1f);
		Assert.Equal(1, Hand.m_Count);
		Assert.Equal(0, AfterParallel.m_Count);
		Engine.Run(0.3f);
		Assert.Equal(0, Hand.m_Count);
		Assert.Equal(0, AfterParallel.m_Count);
		Assert.Equal(2, Together.m_Count);
		Engine.Run(0.3f);
		Assert.Equal(1, AfterParallel.m_Count);
		Engine.Run(1f);
		Assert.Equal(new int[] { 0, 1, 2 }, new int[] { Hand.m_Count, AfterParallel.m_Count, Together.m_Count });
	}

	[Fact]
	public void AnActionNobodyStartedStartsOnItsFirstDoAction()
	{
		Start();
		Engine.Run(1f);
		ActionWait Wait = new ActionWait(0.3f);
		// Started now, not at time 0: it still runs.
		Assert.True(Wait.DoAction());
		Engine.Run(0.4f);
		Assert.False(Wait.DoAction());
	}

	[Fact]
	public void ShowTextMovesFromItsStartToItsTargetAndFades()
	{
		ActionShowText Text = new ActionShowText(new Vector2(100, 200), new Vector2(100, 100), FontMgr.Type.Title, 3, "-3000", 1f);
		Text.m_UseTextMgr = false;
		Text.m_LPosTarget[1].m_Alpha = 0f;
		Start(Text);

		Engine.Run(0.02f);
		Engine.Drawn D = Engine.Drawings.Find(d => d.Text == "-3000");
		Assert.Equal(new float[] { 100, 200, 1 }, new float[] { D.Rect.x, D.Rect.y, D.Alpha });
		Engine.Run(0.5f);
		D = Engine.Drawings.Find(d => d.Text == "-3000");
		Assert.Equal(150f, D.Rect.y, 1);
		Assert.Equal(0.5f, D.Alpha, 1);
		Engine.Run(0.5f);
		Assert.DoesNotContain(Engine.Drawings, d => d.Text == "-3000");
	}

	[Fact]
	public void ForbiddenShakeMovesTheCardAndPutsItBackEvenWhenTappedAgain()
	{
		MthCardBase Card = new MthCardBase();
		Card.m_WhereLocal = new Rect(300, 200, 72, 72);
		Start(new ActionAnimKill1Forbidden(Card));

		Engine.Run(0.1f);
		Assert.NotEqual(0f, Card.m_DecalCardX);
		// A second tap while it shakes adds its shake to the first.
		ActionTestHost.m_Mgr.AddAction(new ActionAnimKill1Forbidden(Card));
		Engine.Run(0.3f);
		Assert.NotEqual(0f, Card.m_DecalCardX);
		Engine.Run(0.5f);
		Assert.Equal(0f, Card.m_DecalCardX, 4);
	}

	[Fact]
	public void DeckCardWantingToGoBeatsUntilEndActionThenHasItsZoomBack()
	{
		MthCardBase Card = new MthCardBase();
		Card.m_ZoomLocal = new Vector2(1, 1);
		ActionCardWantsToGo Wants = new ActionCardWantsToGo(Card, RlRuleBase.OverWantsToGo(Card));
		Start();
		Wants.StartAction();
		float Widest = 1f;
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
			Assert.True(Wants.DoAction());
			Widest = Mathf.Max(Widest, Card.m_ZoomLocal.x);
		}
		Assert.True(Widest > 1.05f);
		Wants.EndAction();
		Wants.EndAction();
		Assert.Equal(new Vector2(1, 1), Card.m_ZoomLocal);
		Assert.False(Wants.DoAction());
	}
}
