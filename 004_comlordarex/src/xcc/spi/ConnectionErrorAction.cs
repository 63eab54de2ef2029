namespace com.lordarex.xcc.spi
{
	// What to do when a connection fails: give up, or try again.
	public sealed class ConnectionErrorAction
	{
		public static readonly ConnectionErrorAction FAIL = new ConnectionErrorAction("fail");
		public static readonly ConnectionErrorAction RETRY = new ConnectionErrorAction("retry");

		private readonly string name;

		private ConnectionErrorAction(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
