/// <summary>
/// Fixed bit set of 1024 longs, giving 65536 bits for numbers 0 to 65535. A number picks its word
/// with no &gt;&gt; 6 and its bit with no &amp; 63, so 130 maps to word 2, bit 2. The *AndNotify
/// methods report true only when the bit actually changed.
/// </summary>
internal class FilterSet
{
    private long[] elements;
 
    public FilterSet()
    {
        elements = new long[1024];
    }
 
    public void add(int no)
    {
        elements[no >> 6] |= 1L << (no & 63);
    }
 
    public void remove(int no)
    {
        elements[no >> 6] &= ~(1L << (no & 63));
    }
 
    public bool addAndNotify(int no)
    {
        int word = no >> 6;
        long bits = elements[word];
        elements[word] |= 1L << (no & 63);
        return elements[word] != bits;
    }
 
    public bool removeAndNotify(int no)
    {
        int word = no >> 6;
        long bits = elements[word];
        elements[word] &= ~(1L << (no & 63));
        return elements[word] != bits;
    }
 
    public bool contains(int no)
    {
        return (elements[no >> 6] & (1L << (no & 63))) != 0;
    }
}
