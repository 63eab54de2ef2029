/*
 * Finds a byte pattern within a range of an array with Boyer-Moore, using a bad-byte table (skip)
 * and a good-suffix table (d) that compile builds. search also reports, through partialMatch, how
 * many bytes at the end of the range match the pattern's beginning, so a caller can hold back a
 * match that may be split across scans. The value partialMatch returns belongs to the most recent
 * search call on that instance.
 */
using System;
using java.lang;
using java.util;
namespace com.lordarex.http
{
internal sealed class BoyerMoore : java.lang.Object
{
  private int[] skip;
  private int[] d;
  private byte[] pat;
  private int patLen;
  private int @partial;
  private const int MAXCHAR = 256;

  public BoyerMoore(byte[] b)
    : this()
  {
    this.compile(b);
  }

  public int search(byte[] inBytes, int startPos, int endPos)
  {
    this.@partial = 0;
    if (this.d == null)
      return -1;
    int length = this.patLen;
    if (length == 0)
      return 0;
    int left = startPos + length - 1;
    // left is the text index under the pattern's last byte; alignments may overhang endPos, and
    // bytes at or past endPos count as matches without being read.
    while (left < endPos + length - 1)
    {
      int start = left;
      if (left >= endPos)
        this.@partial = length - (left - endPos + 1);
      int patIndex = length - 1;
      while (patIndex >= 0 && (left >= endPos || inBytes[left] == this.pat[patIndex]))
      {
        --patIndex;
        --left;
      }
      if (patIndex == -1)
        return this.@partial != 0 ? -1 : left + 1;
      int charShift = this.skip[inBytes[left]];
      int shift = charShift <= this.d[patIndex] ? this.d[patIndex] : charShift;
      // Inside the range the larger table shift is used; once the last pattern byte lies past
      // endPos the window slides by one, so each shorter overlap is tried in turn.
      left = start < endPos ? left + shift : start + 1;
      this.@partial = 0;
    }
    return -1;
  }

  public BoyerMoore()
  {
    this.skip = new int[MAXCHAR];
    this.d = null;
  }

  public int partialMatch()
  {
    return this.@partial;
  }

  public void compile(byte[] bytes)
  {
    this.pat = bytes;
    this.patLen = this.pat.Length;
    int[] failure = new int[this.patLen];
    this.d = new int[this.patLen];
    int length = this.patLen;
    int ch = 0;
    while (ch < MAXCHAR)
    {
      this.skip[ch] = length;
      ++ch;
    }
    // skip gets each byte's distance from its last occurrence to the pattern end; d starts at
    // 2*length - pos, a shift that moves the window wholly past the mismatch.
    int pos = 1;
    while (pos <= length)
    {
      this.d[pos - 1] = (length << 1) - pos;
      this.skip[this.pat[pos - 1]] = length - pos;
      ++pos;
    }
    int suffixLink = length + 1;
    // Suffix links computed right to left lower d wherever the matched suffix recurs earlier in
    // the pattern.
    for (int suffixPos = length; suffixPos > 0; --suffixPos)
    {
      failure[suffixPos - 1] = suffixLink;
      while (suffixLink <= length && this.pat[suffixPos - 1] != this.pat[suffixLink - 1])
      {
        this.d[suffixLink - 1] = this.d[suffixLink - 1] >= length - suffixPos ? length - suffixPos : this.d[suffixLink - 1];
        suffixLink = failure[suffixLink - 1];
      }
      --suffixLink;
    }
    int period = suffixLink;
    int prefixLength = length + 1 - period;
    int updateFrom = 1;
    int prefixLink = 0;
    for (int prefixPos = 1; prefixPos <= prefixLength; ++prefixPos)
    {
      failure[prefixPos - 1] = prefixLink;
      while (prefixLink >= 1 && this.pat[prefixPos - 1] != this.pat[prefixLink - 1])
        prefixLink = failure[prefixLink - 1];
      ++prefixLink;
    }
    // Lowers d for shifts that line up a suffix of the matched text with a prefix of the pattern,
    // stepping through the pattern's periods.
    while (period < length)
    {
      for (int updatePos = updateFrom; updatePos <= period; ++updatePos)
        this.d[updatePos - 1] = this.d[updatePos - 1] >= length + period - updatePos ? length + period - updatePos : this.d[updatePos - 1];
      updateFrom = period + 1;
      period = period + prefixLength - failure[prefixLength - 1];
      prefixLength = failure[prefixLength - 1];
    }
  }

  public BoyerMoore(string stringVal)
    : this()
  {
    this.compile(java.lang.String.instancehelper_getBytes(stringVal));
  }

  public void compile(string stringVal)
  {
    this.compile(java.lang.String.instancehelper_getBytes(stringVal));
  }

  /// <summary>
  /// Collects the start of each match found by repeated search, each new search beginning after the
  /// end of the previous match.
  /// </summary>
  public List searchAll(byte[] bytes, int startPos, int endPos)
  {
    ArrayList positions = new ArrayList();
    int pos;
    while ((pos = this.search(bytes, startPos, endPos)) >= 0)
    {
      if (pos >= 0)
      {
        positions.add(new Integer(pos));
        startPos = pos + this.patLen;
      }
    }
    return positions;
  }
}
}
