namespace QuadeLio.IO
{
    using System.IO;
    using java.io;

    class JReader2DNTextReaderAdapter : TextReader
    {
        readonly Reader jreader;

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
            int res = jreader.read(charr, i1, i2);
            return (res == -1) ? 0 : res;
        }
    }
}
