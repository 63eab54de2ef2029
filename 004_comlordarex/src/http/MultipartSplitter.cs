namespace com.lordarex.http
{
	// Splits a multipart body into its parts: hasNext()/next() move to the next part, read() reads the current one.
	public interface MultipartSplitter
	{
		void close();

		bool hasNext();

		void next();

		int read(byte[] buffer, int offset, int length);
	}
}
