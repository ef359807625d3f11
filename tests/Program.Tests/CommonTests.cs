// Rules of the first commit's shared helpers that the jobs rest on (web-service signing, wire strings, bundle XOR,
// volume settings), run in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Britetro.ServiceSDK.Common;
using Britetro.ServiceSDK.Data;
using UnityEngine;
using Xunit;

public class CommonTests
{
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
        Assert.StartsWith("userName=bob&areaId=1&dt=20261218000000000000&sign=", q);
        string sign = q.Substring(q.IndexOf("sign=") + 5);
        Assert.Equal(ParameterUtils.CreateSign(Query("areaId", "1", "dt", "20261218000000000000", "userName", "bob")), sign);
        Assert.NotEqual(ParameterUtils.CreateSign(Query("areaId", "2", "dt", "20261218000000000000", "userName", "bob")), sign);
        Assert.Matches("^[0-9a-f]{32}$", sign);
        // a query without dt gets one before it is signed
        Assert.Matches("^areaId=1&dt=\\d{20}&sign=[0-9a-f]{32}$", ParameterUtils.GetParamesQuery(Query("areaId", "1")));
        Assert.Equal("a=1&b=2", ParameterUtils.GetParamesQueryWidthoutSign(Query("a", "1", "b", "2")));
    }

    [Fact]
    public void WireStringsArePaddedCutAndTrimmed()
    {
        byte[] b = CommonManager.StringToByteArray("昵称ab", 8);
        Assert.Equal(8, b.Length);
        Assert.Equal("昵称ab", CommonManager.ByteArrayToString(b));
        Assert.Equal(3, CommonManager.StringToByteArray("abcdef", 3).Length);
        Assert.Equal("abc", CommonManager.ByteArrayToString(CommonManager.StringToByteArray("abcdef", 3)));
        Assert.Equal("", CommonManager.ByteArrayToString(CommonManager.StringToByteArray(null, 4)));
        Assert.Equal("bob", CommonManager.TrimByteString(" bob\0\0 "));
        Assert.Equal("e10adc3949ba59abbe56e057f20f883e", CommonManager.GetMD5("123456"));
    }

    [Fact]
    public void BundleBytesXorWithTheBundlePassAndBack()
    {
        byte[] plain = Encoding.UTF8.GetBytes("HallUIManager UITopInfo");
        byte[] data = (byte[])plain.Clone();
        CommonManager.PackBytes(data, data.Length);
        Assert.NotEqual(plain, data);
        Assert.Equal((byte)('H' ^ 'b'), data[0]);
        Assert.Equal((byte)(plain[8] ^ 'b'), data[8]);   // the 8-byte pass repeats
        Assert.Equal(plain, CommonManager.UnPackBytes(data));
    }

    [Fact]
    public void VolumesDefaultToThreeTenthsAndFollowSavedPrefs()
    {
        Host.Configure(new[] { "--data", Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N")) });
        GameSet.Init();
        Assert.Equal(0.3f, GameSet.BGMusicVolume);
        Assert.Equal(0.3f, GameSet.GameMusicVolume);
        Assert.Equal(1, GameSet.BGMusic);
        PlayerPrefs.SetFloat(GameSet.Key_BGMusicVolume, 0.8f);
        PlayerPrefs.SetInt(GameSet.Key_BGMusic, 0);
        GameSet.Init();
        Assert.Equal(0.8f, GameSet.BGMusicVolume);
        Assert.Equal(0, GameSet.BGMusic);
        Assert.Equal(0.3f, GameSet.GameMusicVolume);
    }
}
