/*
 * Presents a Java character reader as a .NET TextReader. Peek reads one character ahead and holds
 * it in a field, and Read hands that character out and clears the field. The block Read first
 * drains any held character and returns only that one, so no character is lost or repeated. Java's
 * end marker of -1 becomes 0 from the block Read.
 */
namespace QuadeLio.IO
{
    using System.IO;
    using java.io;

    class JReader2DNTextReaderAdapter : TextReader
    {
        readonly Reader jreader;
        // The character Peek has read ahead (-1 at the end), or -2 when there is none.
        int peeked = -2;

        public JReader2DNTextReaderAdapter(Reader jreader)
        {
            this.jreader = jreader;
        }

        public override void Close()
        {
            jreader.close();
        }

        public override int Read(char[] buffer, int index, int count)
        {
            if (peeked != -2 && count > 0)
            {
                int c = Read();
                if (c == -1)
                    return 0;
                buffer[index] = (char) c;
                return 1;
            }
            int res = jreader.read(buffer, index, count);
            return (res == -1) ? 0 : res;
        }

        public override int Read()
        {
            int c = Peek();
            peeked = -2;
            return c;
        }

        public override int Peek()
        {
            if (peeked == -2)
            {
                char[] c = new char[1];
                // A read that gives anything but one character is stored as -1, so later Peeks
                // report the end without reading again until Read clears the field.
                peeked = (jreader.read(c, 0, 1) == 1) ? c[0] : -1;
            }
            return peeked;
        }
    }
}
