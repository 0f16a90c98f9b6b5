/*
 * Tests Util conversions, both XmlParserUtil loaders reading temporary XML files, and
 * RegistryUtil's per-app current-user values. The registry test changes the app root path and
 * restores it in a finally block. Its values are read back after the restore to show they stayed
 * under the original root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilTests
{
    [Fact]
    public void ConversionsFollowTheirRules()
    {
        // "1.2" ranks below "1.2.0", so fewer parts counts as lower. Parts compare as numbers, so
        // 10 > 9.
        Assert.Equal(-1, Util.CheckVersionCompatiblity("1.2", "1.2.0"));
        Assert.Equal(1, Util.CheckVersionCompatiblity("1.10", "1.9"));
        Assert.Equal(0, Util.CheckVersionCompatiblity("1.0", "1.0"));

        Assert.Equal(42u, Util.ConvertStringToUInt("42"));
        // Negative and non-numeric text both give 0 rather than wrapping or throwing.
        Assert.Equal(0u, Util.ConvertStringToUInt("-1"));
        Assert.Equal(0u, Util.ConvertStringToUInt("x"));
        Assert.Equal(0.5f, Util.ConvertStringToFloat("0.5"));
        Assert.Equal(0f, Util.ConvertStringToFloat("half"));
        Assert.True(Util.ConvertStringToBool("TRUE"));
        // Only the word true counts; "1" does not.
        Assert.False(Util.ConvertStringToBool("1"));

        Assert.Equal("ab", Util.ConvertToString(new[] { 'a', 'b', '\0', 'c' }));
        // A single NUL separates strings, and a double NUL ends the list, so "d" is dropped.
        Assert.Equal(new List<string> { "ab", "c" }, Util.MultiStringToList(new[] { 'a', 'b', '\0', 'c', '\0', '\0', 'd' }));
        // A last string without a closing NUL is still kept.
        Assert.Equal(new List<string> { "a", "b" }, Util.MultiStringToList(new[] { 'a', '\0', 'b' }));

        // Values are written as four uppercase hex digits, and the subsystem as eight.
        Assert.Equal("USB_VID_001A_PID_2B3C", Util.GetDeviceID(0x1A, 0x2B3C));
        Assert.Equal("HDAUDIO_VEN_0012_DEV_0034_SUBSYS_00005678", Util.GetDeviceID(0x12, 0x34, 0x5678));

        Assert.Equal(3.14f, Util.RoundFloatValue(3.14159f, 2));
        // 2.5 rounds to 3, away from zero rather than to even.
        Assert.Equal(3f, Util.RoundFloatValue(2.5f, 0));

        DateTime Day = Util.DateTimeFromUnixTime(86400);
        Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), Day);
        Assert.Equal(DateTimeKind.Utc, Day.Kind);
        // 86400 + 3600 + 60 + 1 = 90061 seconds.
        Assert.Equal(90061L, Util.DateTimeToUnixTime(new DateTime(1970, 1, 2, 1, 1, 1, DateTimeKind.Utc)));
    }
}

public class XmlParserUtilTests
{
    private static string WriteXml(string AContent)
    {
        string Filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");
        File.WriteAllText(Filename, AContent);
        return Filename;
    }

    [Fact]
    public void FlatReadJoinsPathsAndLowersKeys()
    {
        // Root attributes are keyed without the root's name. Deeper paths are joined with "_" and
        // lowercased. Text goes under the element path, and each attribute under path_attribute.
        string Filename = WriteXml("<Root Ver=\"1\">\n  <Empty A=\"3\"/>\n  <Cfg>\n    <Band X=\"2\">Text</Band>\n  </Cfg>\n  <Other>Val</Other>\n</Root>");
        Hashtable List = new Hashtable();

        Assert.True(XmlParserUtil.LoadXmlFile(Filename, List));
        Assert.Equal("1", List["ver"]);
        Assert.Equal("2", List["cfg_band_x"]);
        Assert.Equal("Text", List["cfg_band"]);
        Assert.Equal("Val", List["other"]);
        Assert.Equal("3", List["empty_a"]);
        // Five entries means Root, Cfg and Empty add none of their own, because they carry no
        // text.
        Assert.Equal(5, List.Count);
    }

    [Fact]
    public void FlatReadFailsOnMissingFileAndDuplicateKey()
    {
        Hashtable List = new Hashtable();
        // The stale entry shows that a missing file leaves the table empty.
        List.Add("stale", "1");

        Assert.False(XmlParserUtil.LoadXmlFile(Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid() + ".xml"), List));
        Assert.Empty(List);
        // Two <k> elements produce the same key, and the load then reports failure.
        Assert.False(XmlParserUtil.LoadXmlFile(WriteXml("<r><k>1</k><k>2</k></r>"), List));
    }

    [Fact]
    public void NestedReadKeepsElementsWithAttributesAndText()
    {
        string Filename = WriteXml("<creative_presets version=\"1.0\">\n  <device model=\"X\"/>\n  <graphic_eq>\n    <preset Name=\"A\" band0=\"1\"/>\n    <note>Hello</note>\n  </graphic_eq>\n</creative_presets>");
        XmlParserUtil.XMLElementInfo Root = new XmlParserUtil.XMLElementInfo();
        // The root's Attributes and ElementList are allocated before the call.
        Root.Attributes = new Hashtable();
        Root.ElementList = new List<XmlParserUtil.XMLElementInfo>();

        Assert.True(XmlParserUtil.LoadXmlFile(Filename, ref Root));
        Assert.Equal("creative_presets", Root.Key);
        Assert.Equal("1.0", Root.Attributes["version"]);
        Assert.Equal(2, Root.ElementList.Count);
        Assert.Equal("X", Root.ElementList[0].Attributes["model"]);
        XmlParserUtil.XMLElementInfo Eq = Root.ElementList[1];
        Assert.Equal("graphic_eq", Eq.Key);
        Assert.Equal(2, Eq.ElementList.Count);
        Assert.Equal("preset", Eq.ElementList[0].Key);
        // Attribute names are lowercased, so "Name" is read as "name".
        Assert.Equal("A", Eq.ElementList[0].Attributes["name"]);
        Assert.Equal("1", Eq.ElementList[0].Attributes["band0"]);
        // An element with only text is stored as an attribute keyed by its own element name.
        Assert.Equal("Hello", Eq.ElementList[1].Attributes["note"]);

        Assert.False(XmlParserUtil.LoadXmlFile(Filename + ".missing", ref Root));
    }
}

public class RegistryUtilTests
{
    [Fact]
    public void AppValuesRoundTripWithDefaults()
    {
        // A fresh GUID subkey keeps each run apart from values left by earlier runs.
        string Path = "Tests\\" + Guid.NewGuid().ToString("N");
        try
        {
            Assert.Equal(5, RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Int", 5));

            RegistryUtil.SetAppCurrentUserRegistryKey(Path, "Int", 7);
            RegistryUtil.SetAppCurrentUserRegistryKey(Path, "Long", 1L << 40);
            RegistryUtil.SetAppCurrentUserRegistryKey(Path, "Text", "abc");

            Assert.Equal(7, RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Int", 0));
            Assert.Equal(1L << 40, RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Long", 0L));
            Assert.Equal("abc", RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Text", ""));
            Assert.Equal(3, RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Missing", 3));
            // A stored int asked for with a string or long default returns that default.
            Assert.Equal("def", RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Int", "def"));
            Assert.Equal(9L, RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Int", 9L));

            RegistryUtil.DeleteAppCurrentUserRegistryKey(Path, "Text");
            // Deleting an absent value a second time is expected not to throw.
            RegistryUtil.DeleteAppCurrentUserRegistryKey(Path, "Text");
            Assert.Equal("gone", RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Text", "gone"));

            // Changing the app path moves every later app-relative call, so the earlier Int is not
            // found here.
            RegistryUtil.SetRegistryAppPath("WelleTro Tests");
            Assert.Equal(0, RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Int", 0));
            RegistryUtil.SetAppCurrentUserRegistryKey(Path, "Where", "moved");
            // The app name is inserted between the fixed SOFTWARE prefix and the relative path.
            Assert.Equal("moved", RegistryUtil.GetCurrentUserRegistryKey("SOFTWARE\\Creative Tech\\WelleTro Tests\\" + Path, "Where", ""));
        }
        finally
        {
            RegistryUtil.SetRegistryAppPath("Creative Control Panel");
        }
        // After the restore, the value written under the original root is visible again.
        Assert.Equal(7, RegistryUtil.GetAppCurrentUserRegistryKey(Path, "Int", 0));
    }
}
