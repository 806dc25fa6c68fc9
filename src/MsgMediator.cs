/*
 * Declares a single handler that takes a message id, an untyped body and two callbacks.
 */
using UnityEngine;
using System;

public interface MsgMediator
{
	void handleMsg(MsgType msgId, object body, Action action1, Action action2);
}
