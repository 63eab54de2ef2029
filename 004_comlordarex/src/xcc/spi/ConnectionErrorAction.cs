namespace com.lordarex.xcc.spi
{
	// What to do when a connection fails: give up, or try again.
	public sealed class ConnectionErrorAction
	{
		public static readonly ConnectionErrorAction FAIL = new ConnectionErrorAction();
		public static readonly ConnectionErrorAction RETRY = new ConnectionErrorAction();

		private ConnectionErrorAction()
		{
		}
	}
}
