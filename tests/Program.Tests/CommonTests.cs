// Rules of the first commit's shared helpers that the jobs rest on (web-service signing, wire strings), run in-process.
using System;
using System.Collections.Generic;
using Britetro.ServiceSDK.Common;
using Britetro.ServiceSDK.Data;
using Xunit;

public class CommonTests
{
    /// <summary>
    /// Takes alternating name and value strings. An odd count throws IndexOutOfRangeException on
    /// the last nv[i + 1].
    /// </summary>
    static List<Parameter> Query(params string[] nv)
    {
        var l = new List<Parameter>();
        for (int i = 0; i < nv.Length; i += 2) l.Add(new Parameter(nv[i], nv[i + 1]));
        return l;
    }

    [Fact]
    public void WebServiceQueryIsSignedOverItsValuesSortedByName()
    {
        string q = ParameterUtils.GetParamesQuery(Query("userName", "bob", "areaId", "1", "dt", "20261218000000000000"));
        // The query keeps the order the parameters were given in. The sign, checked next, is
        // computed over the same pairs ordered by name: areaId, dt, userName.
        Assert.StartsWith("userName=bob&areaId=1&dt=20261218000000000000&sign=", q);
        string sign = q.Substring(q.IndexOf("sign=") + 5);
        Assert.Equal(ParameterUtils.CreateSign(Query("areaId", "1", "dt", "20261218000000000000", "userName", "bob")), sign);
        // A changed value, 2 instead of 1 for areaId, must change the sign.
        Assert.NotEqual(ParameterUtils.CreateSign(Query("areaId", "2", "dt", "20261218000000000000", "userName", "bob")), sign);
        Assert.Matches("^[0-9a-f]{32}$", sign);
        // a query without dt gets one before it is signed
        Assert.Matches("^areaId=1&dt=\\d{20}&sign=[0-9a-f]{32}$", ParameterUtils.GetParamesQuery(Query("areaId", "1")));
        // The unsigned form adds neither sign nor dt and keeps the given order.
        Assert.Equal("a=1&b=2", ParameterUtils.GetParamesQueryWidthoutSign(Query("a", "1", "b", "2")));
    }

    [Fact]
    public void WireStringsArePaddedCutAndTrimmed()
    {
        // A string that fits is padded to exactly the requested length and reads back unchanged.
        byte[] b = CommonManager.StringToByteArray("昵称ab", 8);
        Assert.Equal(8, b.Length);
        Assert.Equal("昵称ab", CommonManager.ByteArrayToString(b));
        // A longer string is cut to the requested byte count, and what remains still reads back as
        // text.
        Assert.Equal(3, CommonManager.StringToByteArray("abcdef", 3).Length);
        Assert.Equal("abc", CommonManager.ByteArrayToString(CommonManager.StringToByteArray("abcdef", 3)));
        // Null input gives an empty string after the round trip.
        Assert.Equal("", CommonManager.ByteArrayToString(CommonManager.StringToByteArray(null, 4)));
        // Spaces and NUL characters are removed from both ends.
        Assert.Equal("bob", CommonManager.TrimByteString(" bob\0\0 "));
    }
}
