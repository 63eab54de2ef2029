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
    int[] numArray = new int[this.patLen];
    this.d = new int[this.patLen];
    int length = this.patLen;
    int index1 = 0;
    while (index1 < MAXCHAR)
    {
      this.skip[index1] = length;
      ++index1;
    }
    int index2 = 1;
    while (index2 <= length)
    {
      this.d[index2 - 1] = (length << 1) - index2;
      this.skip[(int) this.pat[index2 - 1]] = length - index2;
      ++index2;
    }
    int num1 = length + 1;
    for (int index3 = length; index3 > 0; --index3)
    {
      numArray[index3 - 1] = num1;
      while (num1 <= length && this.pat[index3 - 1] != this.pat[num1 - 1])
      {
        this.d[num1 - 1] = this.d[num1 - 1] >= length - index3 ? length - index3 : this.d[num1 - 1];
        num1 = numArray[num1 - 1];
      }
      --num1;
    }
    int num2 = num1;
    int num3 = length + 1 - num2;
    int num4 = 1;
    int num5 = 0;
    for (int index4 = 1; index4 <= num3; ++index4)
    {
      numArray[index4 - 1] = num5;
      while (num5 >= 1 && this.pat[index4 - 1] != this.pat[num5 - 1])
        num5 = numArray[num5 - 1];
      ++num5;
    }
    while (num2 < length)
    {
      for (int index5 = num4; index5 <= num2; ++index5)
        this.d[index5 - 1] = this.d[index5 - 1] >= length + num2 - index5 ? length + num2 - index5 : this.d[index5 - 1];
      num4 = num2 + 1;
      num2 = num2 + num3 - numArray[num3 - 1];
      num3 = numArray[num3 - 1];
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
