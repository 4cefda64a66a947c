/*
 * xUnit tests that pin MachineInfo's byte layout and behaviour. A round trip keeps the ten
 * serialized fields and drops the rest. A cut-short record opens an error box and keeps what was
 * read before the cut. Separate checks cover the shortened display name and ZipData copying its
 * input.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalnoVio.Tests
{
    public class MachineInfoTests
    {
        [Fact]
        public void SerializeWritesTheFixedLayoutAndDeserializeReadsItBack()
        {
            var machine = new MachineInfo("Press µ", "desc", 7, "00:1A", "2.1", "1.7", "PB", "S-1", "P-2", "C-3", 258);
            machine.Id = 5;
            machine.IpAddress = "127.0.0.1";
            machine.SyncedOn = new DateTime(2026, 1, 2);
            machine.ZipSize = 1;
            machine.ZipData = new byte[] { 9 };
            machine.ZipGuid = "guid";

            var back = MachineInfo.Deserialize(machine.Serialize());

            Assert.Equal(
                new object[] { "Press µ", 7, "00:1A", "2.1", "1.7", "PB", "S-1", "P-2", "C-3", 258 },
                new object[] { back.MachineName, back.MachineId, back.MACAddress, back.MasterVersion, back.SlaveVersion,
                    back.ProductType, back.MachineSerial, back.PendantSerial, back.CMSerial, back.MasterHWnd });
            // Id, IpAddress, SyncedOn and the zip fields are not in the byte stream, so they come
            // back as defaults.
            Assert.Equal(0, back.Id);
            Assert.Null(back.IpAddress);
            Assert.Equal(default(DateTime), back.SyncedOn);
            Assert.Equal(0, back.ZipSize);
            Assert.Null(back.ZipData);
            Assert.Null(back.ZipGuid);

            var small = new MachineInfo("µ", "", 258, "a", "b", "c", "d", "e", "f", "g", -2).Serialize();
            // For these short values each string is a length byte followed by its UTF-8 bytes, so
            // "µ" is 2, C2, B5. Ints are little-endian Int32: 258 is 02 01 00 00 and -2 is FE FF
            // FF FF. The empty description writes nothing.
            var expected = new byte[] { 2, 0xC2, 0xB5, 2, 1, 0, 0 }
                .Concat("abcdefg".SelectMany(c => new byte[] { 1, (byte)c }))
                .Concat(new byte[] { 0xFE, 0xFF, 0xFF, 0xFF });
            Assert.Equal(expected, small);
        }

        [Fact]
        public void DeserializeOfACutRecordShowsTheErrorAndKeepsWhatWasRead()
        {
            var whole = new MachineInfo("Press", "", 12, "00:1A", "2.1", "1.7", "PB", "S-1", "P-2", "C-3", 4242).Serialize();
            string caption = null;
            // Deserialize shows a modal error box. This timer runs inside that box's message loop,
            // records its caption and closes it, so the test does not block.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault();
                if (box != null)
                {
                    timer.Stop();
                    caption = box.Text;
                    box.Close();
                }
            };
            timer.Start();

            // One length byte, five bytes of "Press" and four for MachineId, so the input ends
            // just before MACAddress.
            var back = MachineInfo.Deserialize(whole.Take(1 + 5 + 4).ToArray());
            timer.Dispose();

            Assert.Equal(" Exception: Deserialize", caption);
            Assert.Equal("Press", back.MachineName);
            Assert.Equal(12, back.MachineId);
            // Fields after the cut come back as empty strings and zero.
            Assert.Equal(
                new object[] { "", "", "", "", "", "", "", 0 },
                new object[] { back.MACAddress, back.MasterVersion, back.SlaveVersion, back.ProductType,
                    back.MachineSerial, back.PendantSerial, back.CMSerial, back.MasterHWnd });
        }

        [Fact]
        public void MachineNameShortCutsNamesOverTwentyCharacters()
        {
            // This name is 25 characters, so only the first 20 are kept and "..." is added. A name
            // of exactly 20 characters is returned unchanged.
            var machine = new MachineInfo { MachineName = "Line 3 press brake contro" };
            Assert.Equal("Line 3 press brake c...", machine.MachineNameShort);

            machine.MachineName = "Line 3 press brake c";
            Assert.Equal("Line 3 press brake c", machine.MachineNameShort);

            machine.MachineName = null;
            Assert.Null(machine.MachineNameShort);
        }

        [Fact]
        public void ZipDataKeepsACopyOfTheCallersArray()
        {
            var data = new byte[] { 1, 2, 3 };
            var machine = new MachineInfo { ZipSize = 3, ZipData = data };

            // Changing the caller's array afterwards must not reach the value that ZipData
            // returns.
            data[0] = 99;

            Assert.Equal(new byte[] { 1, 2, 3 }, machine.ZipData);
        }
    }
}
