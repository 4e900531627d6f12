/*
 * Tests drive a HelpSystemClient the way the Viewer does and check, through RecordingClient's
 * Calls log, which calls reach the GUI client and what answers come back. Joined builds a help
 * system, takes its client and joins a fresh recorder. Call and CallAll make the four Viewer calls
 * by index. The cases cover forwarding, replacing or clearing the GUI client with Init, failures
 * thrown by the GUI client, and dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Intuit.Jalrato.Map.HelpSystem.HelpInterfaces;
using Xunit;
namespace Intuit.Jalrato.Map.HelpSystem.Tests
{
	/// <summary>
	/// The test's own GUI client: records each call it gets and throws Failure when set.
	/// </summary>
	class RecordingClient : IHelpSystemClient
	{
		public List<string> Calls { get; } = new List<string>();
		public Exception Failure { get; set; }

		/// <summary>
		/// Logs before throwing, so a failing call still counts as having reached the GUI client.
		/// </summary>
		private void Record(string call)
		{
			Calls.Add(call);
			if (null != Failure)
			{
				throw Failure;
			}
		}
		public void ViewerPositionChanged(int x, int y, int width, int height, FrameWindowState state, bool slide)
		{
			Record($"Position {x} {y} {width} {height} {state} {slide}");
		}
		public void SetStringValue(string command, out bool blocked)
		{
			blocked = "BlockModal" == command;
			Record("SetStringValue " + command);
		}
		public void IsSubscription(out bool value)
		{
			value = true;
			Record("IsSubscription");
		}
		public void ViewerClosed()
		{
			Record("ViewerClosed");
		}
	}

	public class HelpSystemClientTests
	{
		/// <summary>
		/// The help system is returned as well, so tests can dispose it or check GetClient after a
		/// failure.
		/// </summary>
		private static (HelpSystem, HelpSystemClient, RecordingClient) Joined()
		{
			HelpSystem helpSystem = new HelpSystem();
			HelpSystemClient client = helpSystem.GetClient();
			RecordingClient gui = new RecordingClient();
			client.Init(gui);
			return (helpSystem, client, gui);
		}
		/// <summary>
		/// Makes one of the Viewer's four calls and returns its blocked or value answer.
		/// </summary>
		private static bool Call(HelpSystemClient client, int which)
		{
			// Calls 0 and 3 have no out value, so they always answer false; any index above 2
			// means ViewerClosed.
			bool answer = false;
			switch (which)
			{
				case 0: client.ViewerPositionChanged(1, 2, 3, 4, FrameWindowState.Normal, false); break;
				case 1: client.SetStringValue("BlockModal", out answer); break;
				case 2: client.IsSubscription(out answer); break;
				default: client.ViewerClosed(); break;
			}
			return answer;
		}
		private static void CallAll(HelpSystemClient client, bool answer)
		{
			// Only index 1 (SetStringValue "BlockModal") and index 2 (IsSubscription) may answer
			// true. With answer true the expected answers are false, true, true, false; with
			// answer false all four must be false.
			for (int which = 0; which < 4; which++)
			{
				Assert.Equal(answer && (1 == which || 2 == which), Call(client, which));
			}
		}

		[Fact]
		public void ViewerActivityReachesGuiClient()
		{
			(HelpSystem _, HelpSystemClient client, RecordingClient gui) = Joined();
			client.ViewerPositionChanged(1, 2, 3, 4, FrameWindowState.Maximized, true);
			client.SetStringValue("BlockModal", out bool blocked);
			client.SetStringValue("ShowTopic", out bool notBlocked);
			client.IsSubscription(out bool value);
			client.ViewerClosed();
			Assert.True(blocked && value);
			Assert.False(notBlocked);
			Assert.Equal(new[] { "Position 1 2 3 4 Maximized True", "SetStringValue BlockModal",
				"SetStringValue ShowTopic", "IsSubscription", "ViewerClosed" }, gui.Calls);
		}

		[Fact]
		public void InitReplacesClientAndNullTurnsForwardingOff()
		{
			(HelpSystem _, HelpSystemClient client, RecordingClient old) = Joined();
			RecordingClient gui = new RecordingClient();
			client.Init(gui);
			CallAll(client, true);
			client.Init(null);
			// After Init(null) the calls still return, with false answers, and reach no recorder.
			CallAll(client, false);
			Assert.Empty(old.Calls);
			Assert.Equal(4, gui.Calls.Count);
		}

		[Fact]
		public void ForwardingClientForwardsToGivenClient()
		{
			RecordingClient gui = new RecordingClient();
			// Built straight on a GUI client, with no help system as its parent.
			HelpSystemClient client = new HelpSystemClient(gui);
			CallAll(client, true);
			// ViewerClosed still reaches gui as its fifth call and throws COMException. The test
			// expects that failure not to reach the caller, and expects no later call to reach
			// gui.
			gui.Failure = new COMException();
			client.ViewerClosed();
			CallAll(client, false);
			Assert.Equal(5, gui.Calls.Count);
		}

		[Theory]
		[InlineData(typeof(COMException))]
		[InlineData(typeof(InvalidCastException))]
		public void BrokenGuiClientShutsHelpSystemDown(Type failure)
		{
			// Each index gets a fresh help system, because the first failure shuts the previous
			// one down.
			for (int which = 0; which < 4; which++)
			{
				(HelpSystem helpSystem, HelpSystemClient client, RecordingClient gui) = Joined();
				gui.Failure = (Exception)Activator.CreateInstance(failure);
				Assert.False(Call(client, which));
				CallAll(client, false);
				Assert.Single(gui.Calls);
				Assert.Throws<ObjectDisposedException>(() => helpSystem.GetClient());
			}
		}

		[Fact]
		public void OtherFailureReachesCallerAndShutsNothingDown()
		{
			(HelpSystem helpSystem, HelpSystemClient client, RecordingClient gui) = Joined();
			// InvalidOperationException is not one of the shutdown failures. It must reach the
			// caller, and forwarding must go on afterwards with the same client.
			gui.Failure = new InvalidOperationException();
			Assert.Throws<InvalidOperationException>(() => client.ViewerClosed());
			gui.Failure = null;
			CallAll(client, true);
			Assert.Same(client, helpSystem.GetClient());
		}

		[Fact]
		public void DisposeDropsGuiClient()
		{
			(HelpSystem helpSystem, HelpSystemClient client, RecordingClient gui) = Joined();
			// A second Dispose, and disposing the client afterwards, must not throw.
			helpSystem.Dispose();
			helpSystem.Dispose();
			client.Dispose();
			CallAll(client, false);
			Assert.Empty(gui.Calls);
		}
	}
}
