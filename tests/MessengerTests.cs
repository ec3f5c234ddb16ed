/*
 * Checks the two message buses: GameMessenger, keyed by GameMessageType with an optional typed
 * argument, and the string-keyed Messenger, whose listeners return values that Broadcast passes to
 * a callback.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class MessengerTests
	{
		[Fact]
		public void ListenersHearTheirEventUntilRemoved()
		{
			using (new Session(boot: false))
			{
				int heard = 0;
				Action onCheckpoint = () => heard++;
				GameMessenger.AddListener(GameMessageType.checkpoint, onCheckpoint);
				GameMessenger.Broadcast(GameMessageType.checkpoint);
				// A broadcast of another message type must not reach the checkpoint listener, so
				// only the first broadcast is counted.
				GameMessenger.Broadcast(GameMessageType.winrace);
				GameMessenger.RemoveListener(GameMessageType.checkpoint, onCheckpoint);
				GameMessenger.Broadcast(GameMessageType.checkpoint);
				Assert.Equal(1, heard);
			}
		}

		[Fact]
		public void TheArgumentReachesEachListenerAndReturnsComeBackInOrder()
		{
			using (new Session(boot: false))
			{
				List<int> heard = new List<int>();
				GameMessenger.AddListener(GameMessageType.changecamera, (int i) => heard.Add(i));
				GameMessenger.AddListener(GameMessageType.changecamera, (int i) => heard.Add(i * 10));
				GameMessenger.Broadcast(GameMessageType.changecamera, 2);
				// Listeners run in the order they were added, and each receives the same argument.
				Assert.Equal(new[] { 2, 20 }, heard);

				List<string> answers = new List<string>();
				Messenger.AddListener("ask", () => "a");
				Messenger.AddListener("ask", () => "b");
				// answers.Add receives each listener's return value in the order the listeners
				// were registered.
				Messenger.Broadcast<string>("ask", answers.Add);
				Assert.Equal(new[] { "a", "b" }, answers);
			}
		}
	}
}
