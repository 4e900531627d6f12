namespace Intuit.Jalrato.Map.HelpSystem.HelpInterfaces
{
	/// <summary>
	/// The states of the Viewer's frame window.
	/// </summary>
	public enum FrameWindowState
	{
		Normal,
		Minimized,
		Maximized
	}
}
