/*
 * Broadcasts messages to registered mediators; registering one already in the list changes
 * nothing.
 */
using System;
using System.Collections.Generic;

public static class MsgFacade
{
	private static List<MsgMediator> mediators = new List<MsgMediator>();

	public static void registorMediator(MsgMediator mediator)
	{
		if (!mediators.Contains(mediator))
			mediators.Add(mediator);
	}

	public static void removeMediator(MsgMediator mediator)
	{
		mediators.Remove(mediator);
	}

	public static void sendMsg(MsgType msgId, object body = null, Action action1 = null, Action action2 = null)
	{
		// Iterates a copy, so a mediator may register or remove mediators while it handles a
		// message.
		foreach (MsgMediator mediator in mediators.ToArray())
			mediator.handleMsg(msgId, body, action1, action2);
	}
}
