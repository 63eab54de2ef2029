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

        public override int Read(char[] charr, int i1, int i2)
        {
            if (peeked != -2 && i2 > 0)
            {
                int c = Read();
                if (c == -1)
                    return 0;
                charr[i1] = (char) c;
                return 1;
            }
            int res = jreader.read(charr, i1, i2);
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
                peeked = (jreader.read(c, 0, 1) == 1) ? c[0] : -1;
            }
            return peeked;
        }
    }
}
