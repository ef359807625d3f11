using System;

/// <summary>
/// Fixes the length of an array field in the binary layout (DataParse): [MyType(61)] byte[] szName.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class MyTypeAttribute : Attribute
{
    public int Size;

    public MyTypeAttribute(int size)
    {
        Size = size;
    }
}
