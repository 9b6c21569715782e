/// <summary>
/// Base of the rules: which mouse events a rule takes, whether it applies to a card, and what it
/// does on a tap or a drag. Its animations go to the action manager.
/// </summary>
public class RlRuleBase
{
	/// <summary>
	/// What OverWantsToGo gives to ActionCardWantsToGo.
	/// </summary>
	public class WantsToGoArg
	{
	}

	public string m_Name;

	public RlRuleBase()
	{
	}

	public virtual bool AcceptEvt(MouseUtil.Type _Type)
	{
		return false;
	}

	public virtual bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		return false;
	}

	public virtual void ExecuteClic(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
	}

	public virtual void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
	}

	public virtual bool ExecuteDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		return false;
	}

	public static WantsToGoArg OverWantsToGo(MthCardBase _Card)
	{
		return new WantsToGoArg();
	}

	/// <summary>
	/// Hands an action to the action manager, which runs it.
	/// </summary>
	public void StartAction(ActionBase _Action)
	{
		MainScript.m_Instance.m_ActionMgr.AddAction(_Action);
	}
}
