namespace Intuit.Jalrato.Map.HelpSystem.HelpInterfaces
{
	/// <summary>
	/// The help client that the Viewer calls; HelpSystemClient forwards each call to the client GUI's.
	/// </summary>
	public interface IHelpSystemClient
	{
		void ViewerPositionChanged(int x, int y, int width, int height, FrameWindowState state, bool slide);
		void SetStringValue(string command, out bool blocked);
		void IsSubscription(out bool value);
		void ViewerClosed();
	}
}
