/*
 * Keeps one static count of active input blocks, shared by all instances. Constructing an instance
 * increments the count; its DoAction decrements it and finishes, because m_DoBlock is always
 * false. Input therefore counts as blocked from construction until that action has run. Each
 * change reports the blocked state and the instance name to DebugMgr. The static methods query or
 * force the count.
 */
using UnityEngine;

public class ActionBlockInput : ActionBase
{
	private static Logger m_Logger = LogManager.getLogger(typeof(ActionBlockInput), Level.Error);
	
	public readonly bool m_DoBlock;
	
	/// <summary>
	/// Number of constructed instances whose DoAction has not yet run. It is kept at zero or above.
	/// </summary>
	private static int m_ActiveBlockInputCount;
	
	private static int m_DebugNextID = 1;
	
	private readonly int m_DebugID;
	
	private readonly string m_Name;
	
	public ActionBlockInput(string _Name)
	{
		this.m_DebugID = ActionBlockInput.m_DebugNextID++;
		this.m_Name = _Name + "-" + this.m_DebugID;
		// The block starts at construction, not in StartAction.
		ActionBlockInput.m_ActiveBlockInputCount++;
		this.NotifyBlockInput();
		ActionBlockInput.m_Logger.Debug("ActionBlockInput create {0}: {1}", new object[]
		{
			this.m_DebugID,
			ActionBlockInput.m_ActiveBlockInputCount
		});
		// Fixed at false, so DoAction always takes the decrement branch.
		this.m_DoBlock = false;
	}

	public override bool DoAction()
	{
		ActionBlockInput.m_Logger.Debug("ActionBlockInput DoAction Start {0}: {1} Block? {2}", new object[]
		{
			this.m_DebugID,
			ActionBlockInput.m_ActiveBlockInputCount,
			this.m_DoBlock
		});
		if (this.m_DoBlock)
		{
			ActionBlockInput.m_ActiveBlockInputCount++;
			this.NotifyBlockInput();
		}
		else
		{
			ActionBlockInput.m_ActiveBlockInputCount--;
			this.NotifyBlockInput();
			if (ActionBlockInput.m_ActiveBlockInputCount < 0)
			{
				ActionBlockInput.m_Logger.Error("Invalid BlockInput count = {0}", new object[]
				{
					ActionBlockInput.m_ActiveBlockInputCount
				});
			}
			// An extra DoAction is logged and then clamped back: a count of 0 becomes -1, is
			// reported, and is reset to 0.
			ActionBlockInput.m_ActiveBlockInputCount = Mathf.Max(ActionBlockInput.m_ActiveBlockInputCount, 0);
		}
		// Returns false, so the action completes after one call.
		return false;
	}
	
	private void NotifyBlockInput()
	{
		DebugMgr.NotifyBlockInput(ActionBlockInput.IsBlockedInput(), this.m_Name);
	}
	
	public static bool IsBlockedInput()
	{
		return ActionBlockInput.m_ActiveBlockInputCount > 0;
	}
	
	public static bool IsUnblockedInput()
	{
		return ActionBlockInput.m_ActiveBlockInputCount == 0;
	}
	
	/// <summary>
	/// Resets to zero without notifying DebugMgr. The log shows the next ID to be issued, not an
	/// instance ID.
	/// </summary>
	public static void ForceUnblockInput()
	{
		if (ActionBlockInput.m_ActiveBlockInputCount != 0)
		{
			ActionBlockInput.m_Logger.Error("ActionBlockInput ForceUnblockInput {0}: unexpected count: {1}", new object[]
			{
				ActionBlockInput.m_DebugNextID,
				ActionBlockInput.m_ActiveBlockInputCount
			});
			ActionBlockInput.m_ActiveBlockInputCount = 0;
		}
	}
	
	/// <summary>
	/// Sets the count to 1 only when nothing is blocking; an existing count is left unchanged.
	/// </summary>
	public static void ForceBlockInput()
	{
		if (ActionBlockInput.m_ActiveBlockInputCount == 0)
		{
			ActionBlockInput.m_ActiveBlockInputCount = 1;
		}
	}
}
