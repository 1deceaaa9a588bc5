namespace Cleverence.CheckUpdate
{
	/// <summary>
	/// A 1C base from ibases.v8i: a folder for a file base, "server\ref" for a server base.
	/// </summary>
	public class OneCBase
	{
		public OneCBase(string name, string path, bool isServer)
		{
			Name = name;
			Path = path;
			IsServer = isServer;
		}

		public string Name { get; private set; }

		public string Path { get; private set; }

		public bool IsServer { get; private set; }
	}
}
