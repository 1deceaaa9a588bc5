using System;

namespace Cleverence.CheckUpdate
{
	/// <summary>
	/// An installed 1C:Enterprise platform: its version and the executable registered for it.
	/// </summary>
	public class OneCInstance
	{
		public Version Version { get; set; }

		public string Path { get; set; }
	}
}
