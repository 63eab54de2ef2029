/*
 * Splits a multipart byte stream into parts by scanning a sliding buffer for the boundary preceded
 * by "\n--". The constructor builds three matchers: the bare lead-in plus boundary, the same
 * followed by an inter-part line end, and the same followed by the terminal "--" marker. It then
 * fills the buffer once. fillBuffer refills the buffer and checkForBoundary classifies what lies
 * at the buffer position; together they set readableBytes, atBoundary and atTerminalBoundary,
 * which read, next and hasNext consult. Callers move between parts with next() or hasNext() and
 * pull the current part's bytes with read(), which stops short of the next boundary.
 */
using System;
namespace com.lordarex.http
{
public class BMBoundaryPartSplitter : java.lang.Object, MultipartSplitter 
  {
   private bool streamEOS;
   /// <summary>
   /// Bytes from the buffer position that belong to the current part; they end before a found
   /// boundary or before trailing bytes that could begin one.
   /// </summary>
   private int  readableBytes;
   /// <summary>
   /// Set only by checkForBoundary, and only when a whole boundary starts exactly at the buffer
   /// position; atTerminalBoundary true implies atBoundary true.
   /// </summary>
   private bool atTerminalBoundary;
   private bool atBoundary;

   private java.util.logging.Logger logger;
   private java.io.InputStream httpStream;
   /// <summary>
   /// Backing array of byteBuffer, which is kept in read mode so position..limit is the unconsumed
   /// data; the matchers scan this array directly.
   /// </summary>
   private byte[] bufferBytes;
   private java.nio.ByteBuffer byteBuffer;

   private static readonly byte[] BOUNDARY_LEADIN;
   private BoyerMoore baseBoundaryMatcher;
   private static readonly byte[] BOUNDARY_INTERPART_LEADOUT;
   private BoyerMoore interPartBoundaryMatcher;
   private int interPartBoundaryLength;
   private static readonly byte[] BOUNDARY_TERMINAL_LEADOUT;
   private BoyerMoore terminalBoundaryMatcher;
   private int terminalBoundaryLength;

   private int lowWaterMark;

   private const int MIN_BUFFER_SIZE = 2048;
   private const int MAX_BUFFER_SIZE = 10 * 1024 * 1024;
   /// <summary>
   /// 0 selects 16 KiB and any other value is bounded to 2048..10 MiB, so a negative request also
   /// gives 2048.
   /// </summary>
   private int bufferSize(int b)
    {
        if (b == 0)
            return 16 * 1024;
        else if (b < MIN_BUFFER_SIZE)
            return MIN_BUFFER_SIZE;
        else if (b > MAX_BUFFER_SIZE)
            return MAX_BUFFER_SIZE;
        else
            return b;
    }

private void fillBuffer()// throws java.io.IOException
{
  bool logFinest = this.logger.isLoggable(java.util.logging.Level.FINEST);
  // No read while more than lowWaterMark bytes remain, which leaves room for a whole terminal
  // boundary after the position; at end of stream nothing more can arrive.
  if (this.streamEOS || ((java.nio.Buffer) this.byteBuffer).remaining() > this.lowWaterMark)
  {
    if (logFinest)
      this.logger.finest(new java.lang.StringBuilder().append("no read: EOS=").append(this.streamEOS).append(", remain=").append(((java.nio.Buffer) this.byteBuffer).remaining()).append(", low-water=").append(this.lowWaterMark).toString());
    // Once the caller has consumed every readable byte the position has moved and must be
    // classified again; otherwise readableBytes is still valid.
    if (this.readableBytes == 0)
      this.checkForBoundary();
  }
  else
  {
    if (logFinest)
      this.logger.finest(new java.lang.StringBuilder().append("compacting buffer, remaining=").append(((java.nio.Buffer) this.byteBuffer).remaining()).toString());
    // Moves the unconsumed bytes to the front and switches to write mode, so new reads append
    // after them.
    this.byteBuffer.compact();
    // Reads until the array is full or the stream ends, so one refill may take several read calls.
    while (!this.streamEOS && ((java.nio.Buffer) this.byteBuffer).hasRemaining())
    {
      int position = ((java.nio.Buffer) this.byteBuffer).position();
      int bytesRead = this.httpStream.read(this.bufferBytes, position, ((java.nio.Buffer) this.byteBuffer).remaining());
      if (logFinest)
        this.logger.finest(new java.lang.StringBuilder().append("read: rc=").append(bytesRead).toString());
      if (-1 == bytesRead)
      {
        if (logFinest)
          this.logger.finest("EOS, setting streamEOS flag, break");
        this.streamEOS = true;
        break;
      }
      ((java.nio.Buffer) this.byteBuffer).position(position + bytesRead);
      if (logFinest)
        this.logger.finest(new java.lang.StringBuilder().append(" added ").append(bytesRead).append(" bytes to buffer: pos=").append(((java.nio.Buffer) this.byteBuffer).position()).append(", remaining=").append(((java.nio.Buffer) this.byteBuffer).remaining()).toString());
    }
    ((java.nio.Buffer) this.byteBuffer).flip();
    // Carried-over and new bytes are scanned together after the flip, so a boundary split across
    // two reads is still found.
    this.checkForBoundary();
  }
}

public BMBoundaryPartSplitter(java.io.InputStream inputStream, byte[] boundary, int bufSize, java.util.logging.Logger loggerArg)// throws java.io.IOException
{
  this.streamEOS = false;
  this.readableBytes = 0;
  this.atTerminalBoundary = false;
  this.atBoundary = false;
  if (loggerArg == null)
    this.logger = java.util.logging.Logger.getLogger(this.getClass().getName());
  else
    this.logger = loggerArg;
  this.httpStream = inputStream;
  int b = this.bufferSize(bufSize);
  this.bufferBytes = new byte[b];
  this.byteBuffer = java.nio.ByteBuffer.wrap(this.bufferBytes);
  ((java.nio.Buffer) this.byteBuffer).limit(0);
  // For boundary "abc" the three patterns are "\n--abc" (6 bytes), "\n--abc\n" (7) and
  // "\n--abc--\n" (9).
  byte[] baseBoundary = new byte[boundary.Length + BOUNDARY_LEADIN.Length];
  java.lang.System.arraycopy(BOUNDARY_LEADIN, 0, baseBoundary, 0, BOUNDARY_LEADIN.Length);
  java.lang.System.arraycopy(boundary, 0, baseBoundary, BOUNDARY_LEADIN.Length, boundary.Length);
  this.baseBoundaryMatcher = new BoyerMoore(baseBoundary);
  byte[] interPartBoundary = new byte[boundary.Length + BOUNDARY_LEADIN.Length + BOUNDARY_INTERPART_LEADOUT.Length];
  java.lang.System.arraycopy(BOUNDARY_LEADIN, 0, interPartBoundary, 0, BOUNDARY_LEADIN.Length);
  java.lang.System.arraycopy(boundary, 0, interPartBoundary, BOUNDARY_LEADIN.Length, boundary.Length);
  java.lang.System.arraycopy(BOUNDARY_INTERPART_LEADOUT, 0, interPartBoundary, BOUNDARY_LEADIN.Length + boundary.Length, BOUNDARY_INTERPART_LEADOUT.Length);
  this.interPartBoundaryMatcher = new BoyerMoore(interPartBoundary);
  this.interPartBoundaryLength = interPartBoundary.Length;
  byte[] terminalBoundary = new byte[boundary.Length + BOUNDARY_LEADIN.Length + BOUNDARY_TERMINAL_LEADOUT.Length];
  java.lang.System.arraycopy(BOUNDARY_LEADIN, 0, terminalBoundary, 0, BOUNDARY_LEADIN.Length);
  java.lang.System.arraycopy(boundary, 0, terminalBoundary, BOUNDARY_LEADIN.Length, boundary.Length);
  java.lang.System.arraycopy(BOUNDARY_TERMINAL_LEADOUT, 0, terminalBoundary, BOUNDARY_LEADIN.Length + boundary.Length, BOUNDARY_TERMINAL_LEADOUT.Length);
  this.terminalBoundaryMatcher = new BoyerMoore(terminalBoundary);
  this.terminalBoundaryLength = terminalBoundary.Length;
  // Twice the longest pattern, 18 bytes for "abc"; fillBuffer skips reading only above this, so a
  // boundary at the position can be checked in full.
  this.lowWaterMark = this.terminalBoundaryLength * 2;
  if (this.logger.isLoggable(java.util.logging.Level.FINER))
    this.logger.finer(new java.lang.StringBuilder().append("Constructed: bufsize=").append(b).append(", boundary='").append(java.lang.String.newhelper(boundary)).append("'").toString());
  // Reads the first chunk and classifies it, so the state flags are valid before any public call.
  this.fillBuffer();
}

public BMBoundaryPartSplitter(java.io.InputStream inputStream, byte[] boundary, int bufSize)
  : this(inputStream, boundary, bufSize, null)
{
}


/// <summary>
/// Discards the rest of the current part by skipping readable bytes, refilling and re-checking
/// until a boundary sits at the position; nothing readable and no boundary means the stream ended
/// inside a part.
/// </summary>
private void flushToBoundary()
{
  while (!this.atBoundary)
  {
    ((java.nio.Buffer) this.byteBuffer).position(((java.nio.Buffer) this.byteBuffer).position() + this.readableBytes);
    this.fillBuffer();
    this.checkForBoundary();
    if (this.readableBytes == 0 && !this.atBoundary)
      throw new java.io.IOException("Premature End-Of-Stream on flush.  Server connection lost?");
  }
}


/// <summary>
/// Moves past the inter-part boundary and its line end to the first byte of the next part and
/// classifies that position; refilling is left to the next fillBuffer call.
/// </summary>
private void stepOverBoundary()
{
  if (this.atTerminalBoundary)
  {
    throw new java.lang.IllegalStateException("Attempt to step over terminal boundary");
  }
  ((java.nio.Buffer) this.byteBuffer).position(((java.nio.Buffer) this.byteBuffer).position() + this.interPartBoundaryLength);
  if (this.logger.isLoggable(java.util.logging.Level.FINEST))
    this.logger.finest(new java.lang.StringBuilder().append("stepped over boundary, new position=").append(((java.nio.Buffer) this.byteBuffer).position()).toString());
  this.checkForBoundary();
}


/// <summary>
/// Copies at most readableBytes, so a copy never runs into a boundary; returns the count actually
/// copied.
/// </summary>
private int copyOutBytes(byte[] b, int offsetArg, int length)
{
  int count = this.readableBytes >= length ? length : this.readableBytes;
  this.byteBuffer.get(b, offsetArg, count);
  this.readableBytes -= count;
  if (this.logger.isLoggable(java.util.logging.Level.FINEST))
    this.logger.finest(new java.lang.StringBuilder().append("copied out ").append(count).append(" bytes").toString());
  return count;
}

/// <summary>
/// Recomputes readableBytes and both boundary flags for position..limit without moving the
/// position.
/// </summary>
private void checkForBoundary()
{
  this.atTerminalBoundary = false;
  this.atBoundary = false;
  bool logFinest = this.logger.isLoggable(java.util.logging.Level.FINEST);
  int position = ((java.nio.Buffer) this.byteBuffer).position();
  int limit = ((java.nio.Buffer) this.byteBuffer).limit();
  int boundaryPos = this.baseBoundaryMatcher.search(this.bufferBytes, position, limit);
  if (logFinest)
    this.logger.finest(new java.lang.StringBuilder().append("boundaryPos=").append(boundaryPos).toString());
  if (boundaryPos == -1)
  {
    // No boundary here, so trailing bytes matching the pattern's start are held back; a buffer
    // ending in "\n--a" for boundary "abc" gives partialMatch 4, and those 4 bytes wait for the
    // next refill.
    this.readableBytes = limit - this.baseBoundaryMatcher.partialMatch() - position;
    if (logFinest)
      this.logger.finest(new java.lang.StringBuilder().append("no boundary, readableBytes=").append(this.readableBytes).toString());
  }
  else
  {
    this.readableBytes = boundaryPos - position;
    if (logFinest)
      this.logger.finest(new java.lang.StringBuilder().append("possible boundary seen at ").append(boundaryPos).append(", readableBytes=").append(this.readableBytes).toString());
    // A boundary further on only limits how much may be read now; the flags are set once the
    // caller has consumed up to it.
    if (boundaryPos != position)
      return;
    int terminalEnd = boundaryPos + this.terminalBoundaryLength;
    // Terminal is tested first; a search bounded to exactly the pattern length returns the
    // position only on a full match there.
    if (this.terminalBoundaryMatcher.search(this.bufferBytes, boundaryPos, terminalEnd) == position)
    {
      this.atTerminalBoundary = true;
      this.atBoundary = true;
      if (logFinest)
        this.logger.finest(new java.lang.StringBuilder().append("terminal boundary at ").append(boundaryPos).toString());
    }
    else
    {
      int interPartEnd = boundaryPos + this.interPartBoundaryLength;
      // Lead-in and boundary match but neither ending does, so atBoundary stays false with
      // readableBytes 0.
      if (this.interPartBoundaryMatcher.search(this.bufferBytes, boundaryPos, interPartEnd) != position)
        return;
      this.atBoundary = true;
      if (logFinest)
        this.logger.finest(new java.lang.StringBuilder().append("inter-part boundary at ").append(boundaryPos).toString());
    }
  }
}

/// <summary>
/// Drains what is left of the stream by skipping as much as possible; the stream itself is not
/// closed here.
/// </summary>
public virtual void close()
{
  long flushed = this.httpStream.skip(long.MaxValue);
  if (flushed > 0L && this.logger.isLoggable(java.util.logging.Level.FINEST))
    this.logger.finest(new java.lang.StringBuilder().append("flushed ").append(flushed).append(" bytes on close").toString());
}

/// <summary>
/// Discards any unread bytes of the current part, then reports whether another part follows.
/// </summary>
public virtual bool hasNext()
{
  this.flushToBoundary();
  return !this.atTerminalBoundary;
}


/// <summary>
/// Positions at the first byte of the next part, discarding what is left of the current one; at the
/// terminal boundary it only logs and stays put.
/// </summary>
public virtual void next()
{
  if (!this.atBoundary)
    this.flushToBoundary();
  if (this.atTerminalBoundary)
  {
    this.logger.finest("at terminal boundary");
  }
  else
  {
    this.stepOverBoundary();
  }
}


/// <summary>
/// Fills the caller's array from the current part across refills, stopping at a boundary; returns
/// -1 when nothing was copied, which includes a length of 0.
/// </summary>
public virtual int read(byte[] buffer, int offsetArg, int length)
{
  bool logFinest = this.logger.isLoggable(java.util.logging.Level.FINEST);
  int remaining = length;
  int offset = offsetArg;
  int totalRead = 0;
  if (logFinest)
    this.logger.finest("enter");
  while (remaining > 0)
  {
    this.fillBuffer();
    if (this.readableBytes == 0)
    {
      // Nothing readable without a boundary means the stream ended mid-part.
      if (!this.atBoundary)
        throw new java.io.IOException("Premature End-Of-Stream on read.  Server connection lost?");
      if (logFinest)
        this.logger.finest("readableBytes=0, break");
      break;
    }
    int copied = this.copyOutBytes(buffer, offset, remaining);
    remaining -= copied;
    offset += copied;
    totalRead += copied;
  }
  if (logFinest)
    this.logger.finest(new java.lang.StringBuilder().append("exit: totalRead=").append(totalRead).toString());
  return totalRead != 0 ? totalRead : -1;
}

static BMBoundaryPartSplitter()
{
  // Line breaks are single LF bytes, so a boundary line ending in CR LF fails both the inter-part
  // and the terminal checks.
  BOUNDARY_LEADIN = java.lang.String.instancehelper_getBytes("\n--");
  BOUNDARY_INTERPART_LEADOUT = java.lang.String.instancehelper_getBytes("\n");
  BOUNDARY_TERMINAL_LEADOUT = java.lang.String.instancehelper_getBytes("--\n");
}

   }
}
