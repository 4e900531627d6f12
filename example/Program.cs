/*
 * Runs a console example in which Main plays the Viewer. It takes the help system's client, joins
 * a ConsoleClient to it with Init, then makes the Viewer's calls: a subscription query, a position
 * change, one SetStringValue per command-line argument, and a close. ConsoleClient prints each
 * call it gets and answers true for the subscription query.
 */
using System;
using Intuit.Jalrato.Map.HelpSystem.HelpInterfaces;
namespace Intuit.Jalrato.Map.HelpSystem.Example
{
	/// <summary>
	/// The example's console GUI client: prints each call it gets.
	/// </summary>
	class ConsoleClient : IHelpSystemClient
	{
		public void ViewerPositionChanged(int x, int y, int width, int height, FrameWindowState state, bool slide)
		{
			Console.WriteLine($"  GUI client: viewer at {x},{y} size {width}x{height} {state}, slide {slide}");
		}
		public void SetStringValue(string command, out bool blocked)
		{
			// Ordinal, case-sensitive match, so only the exact "BlockModal" is blocked;
			// "blockmodal" is not.
			blocked = "BlockModal" == command;
			Console.WriteLine($"  GUI client: command \"{command}\", blocked {blocked}");
		}
		public void IsSubscription(out bool value)
		{
			value = true;
			Console.WriteLine("  GUI client: asked for subscription, answers true");
		}
		public void ViewerClosed()
		{
			Console.WriteLine("  GUI client: viewer closed");
		}
	}

	/// <summary>
	/// Plays the Viewer: each command-line argument is sent as a command.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			// Leaving the using block disposes the help system, which releases its client after
			// ViewerClosed.
			using (HelpSystem helpSystem = new HelpSystem())
			{
				HelpSystemClient client = helpSystem.GetClient();
				client.Init(new ConsoleClient());
				client.IsSubscription(out bool subscription);
				Console.WriteLine($"Viewer: subscription client {subscription}");
				client.ViewerPositionChanged(100, 50, 800, 600, FrameWindowState.Normal, false);
				// With no arguments, no commands are sent.
				foreach (string command in args)
				{
					client.SetStringValue(command, out bool blocked);
					Console.WriteLine($"Viewer: \"{command}\" blocked {blocked}");
				}
				client.ViewerClosed();
			}
		}
	}
}
