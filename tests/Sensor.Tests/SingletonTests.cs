using System;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace Sensor.Tests
{
    // Manager and Profile are singletons, and Profile logs to Manager: these tests run one at a time.
    public class SingletonTests
    {
        [Fact]
        public void ShowMessageGivesTheLatest()
        {
            // Manager is shared with the other tests; only the latest message is read, so messages
            // added earlier do not matter.
            ValsatoDebugInDll.Manager.AddMessage("first");
            ValsatoDebugInDll.Manager.AddMessage("second");

            Assert.Equal("second", ValsatoDebugInDll.Manager.ShowMessage());
        }

        [Fact]
        public void ProfileCreatesRotateAxisXmlAndReadsItsTags()
        {
            // A fresh temporary folder ending in a separator, since file names are appended
            // straight onto this path.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(path);
            Profile.m_Profile.SetProfilePath(path);

            // Before Init no file exists, and the read gives "".
            Assert.Equal("", Profile.m_Profile.GetValueFromXML("RotateAxis.xml", "Axis"));

            Profile.m_Profile.Init();
            // Init writes RotateAxis.xml with a RotateAxis root.
            Assert.Equal("RotateAxis", XDocument.Load(path + "RotateAxis.xml").Root.Name.LocalName);

            // Overwritten so that the tag holds a known value.
            File.WriteAllText(path + "RotateAxis.xml", "<RotateAxis><Axis>Z</Axis></RotateAxis>");
            Assert.Equal("Z", Profile.m_Profile.GetValueFromXML("RotateAxis.xml", "Axis"));
            // A missing file gives "" even after another file was read.
            Assert.Equal("", Profile.m_Profile.GetValueFromXML("Missing.xml", "Axis"));
            // Recursive, so the files written inside are removed as well.
            Directory.Delete(path, true);
        }
    }
}
