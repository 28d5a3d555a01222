/*
 * xUnit tests that point the IC_MWRF_CARD environment variable at a fresh temp path, shape what
 * sits at that path, and check the status strings of MakeNewCard and ReadCardNo, plus ErrShow's
 * code mapping and GetPlugName.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
namespace Memberurf330
{
    public class MemberInterfaceInvokeTests : IDisposable
    {
        private readonly MemberInterfaceInvoke member = new MemberInterfaceInvoke();
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own Guid-named path.
        /// </summary>
        private readonly string card = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public MemberInterfaceInvokeTests()
        {
            // No file is created here, so a test that writes nothing sees the path as missing.
            Environment.SetEnvironmentVariable("IC_MWRF_CARD", card);
        }

        public void Dispose()
        {
            // File.Delete does not throw for a missing file, so tests that never create one still
            // clean up.
            File.Delete(card);
        }

        [Fact]
        public void IssuedCardReadsBack()
        {
            // An existing empty file lets the issued number be written and then read back.
            File.WriteAllText(card, "");
            Assert.Equal("Success", member.MakeNewCard("6222000011112222", "COM1"));
            string cardData;
            Assert.Equal("Success", member.ReadCardNo(out cardData, "COM1"));
            Assert.Equal("6222000011112222", cardData);
        }

        [Fact]
        public void NoCardOrNoReaderFails()
        {
            string cardData;
            Assert.Equal("寻卡失败", member.ReadCardNo(out cardData, "COM1"));
            Assert.Equal("寻卡失败", member.MakeNewCard("6222000011112222", "COM1"));
            // Clearing the variable switches the failure from card search to opening the device.
            Environment.SetEnvironmentVariable("IC_MWRF_CARD", null);
            Assert.Equal("打开设备失败", member.ReadCardNo(out cardData, "COM1"));
            Assert.Equal("打开设备失败", member.MakeNewCard("6222000011112222", "COM1"));
        }

        [Fact]
        public void CardIoErrorFails()
        {
            // A directory at the path makes reading and writing fail with separate read and write
            // errors.
            Directory.CreateDirectory(card);
            string cardData;
            Assert.Equal("读错误", member.ReadCardNo(out cardData, "COM1"));
            Assert.Equal("写错误", member.MakeNewCard("6222000011112222", "COM1"));
            Directory.Delete(card);
        }

        [Fact]
        public void ShortCardIsNoCardNumber()
        {
            // Eight digits, unlike the sixteen issued above, give no success and an empty card
            // number.
            File.WriteAllText(card, "62220000");
            string cardData;
            Assert.NotEqual("Success", member.ReadCardNo(out cardData, "COM1"));
            Assert.Equal("", cardData);
        }

        [Fact]
        public void ErrShowMapsReaderCodes()
        {
            Assert.Equal("未打开设备", member.ErrShow(-1));
            Assert.Equal("寻卡失败", member.ErrShow(-2));
            Assert.Equal("密钥效验错误", member.ErrShow(-3));
            Assert.Equal("指定的最大长度小于16", member.ErrShow(-4));
            // Codes other than -1 to -4 are reported with the number in brackets.
            Assert.Equal("未知错误(-5)", member.ErrShow(-5));
        }

        [Fact]
        public void PlugNameIsFilled()
        {
            StringBuilder name = new StringBuilder(64);
            MemberInterfaceInvoke.GetPlugName(name);
            Assert.NotEqual("", name.ToString());
        }
    }
}
