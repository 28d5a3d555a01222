/*
 * Wraps the native card library ic_mwrf.dll through P/Invoke to read and write a 16-character
 * member card number. Each public operation opens the device with an empty open string and does
 * one Read or Write. After a successful open, it closes the device on every path before returning
 * "Success" or an error message. Native return codes become text through ErrShow, and callers
 * handle -5 themselves first.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
namespace Memberurf330
{
    /// <summary>
    /// 会员接口调用基类
    /// </summary>
    public class MemberInterfaceInvoke
    {
        #region ****************************** 命令函数定义 ***********************************
        [DllImport("ic_mwrf.dll", EntryPoint = "GetPlugName")]
        public static extern void GetPlugName(StringBuilder szbuffer);
        [DllImport("ic_mwrf.dll", EntryPoint = "GetPlugInfo")]
        public static extern int GetPlugInfo();
        /// <summary>
        /// Read is the only import that states Ansi marshalling and StdCall; the others take the
        /// DllImport defaults.
        /// </summary>
        [DllImport("ic_mwrf.dll", EntryPoint = "Read", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Read(StringBuilder szBuffer, int iMaxLen);
        [DllImport("ic_mwrf.dll", EntryPoint = "Write")]
        public static extern int Write(string szBuffer, int iLen);
        [DllImport("ic_mwrf.dll", EntryPoint = "OpenDevice")]
        public static extern bool OpenDevice(string szOpenStr);
        [DllImport("ic_mwrf.dll", EntryPoint = "CloseDevice")]
        public static extern int CloseDevice();

        #endregion

        #region 返回值说明
        /// <summary>
        /// Used by both card operations to turn a failing native return code into a message.
        /// </summary>
        public string ErrShow(int ret)
        {
            string Str;
            // Codes -1 to -4 map to messages; any other code, including -5 and positive counts,
            // gives an unknown-error message that carries the code.
            switch (ret)
            {
                case -1:
                    Str = "未打开设备";
                    break;
                case -2:
                    Str = "寻卡失败";
                    break;
                case -3:
                    Str = "密钥效验错误";
                    break;
                case -4:
                    Str = "指定的最大长度小于16";
                    break;
                default:
                    Str = "未知错误(" + ret + ")";
                    break;
            }
            return Str;
        }
        #endregion 返回值说明

        #region 读取会员卡号
        /// <summary>
        /// 读取会员卡号
        /// </summary>
        /// <param name="cardData"></param>
        /// <returns></returns>
        public string ReadCardNo(out string cardData, string com)
        {
            cardData = "";
            // Buffer capacity and the max length passed to Read are both 16; ErrShow maps -4 to a
            // length-below-16 message, so neither value should drop under 16.
            StringBuilder StrBuffer = new StringBuilder(16);
            int Mlen = 16;
            // If opening fails, the method returns without calling CloseDevice and cardData stays
            // empty.
            bool opendv = OpenDevice(""); //返回bool类型
            if (opendv)  //开启成功
            {
                // Only a return of exactly 16 counts as a successful read; any other count, even a
                // positive one, goes to the error mapping.
                int RetData = Read(StrBuffer, Mlen);
                if (RetData == 16)  //读取成功
                {
                    cardData = StrBuffer.ToString();
                    CloseDevice();
                    return "Success";
                }
                else
                {
                    // -5 gets its own read-error message here; ErrShow would otherwise report it
                    // as unknown.
                    if (RetData == -5)
                    {
                        CloseDevice();
                        return "读错误";
                    }
                    CloseDevice();
                    return ErrShow(RetData);
                }
            }
            else
                return "打开设备失败";
        }
        #endregion

        #region 发放会员卡
        /// <summary>
        /// 发放会员卡
        /// </summary>
        /// <param name="cardData">会员卡号</param>
        /// <returns></returns>
        public string MakeNewCard(string cardData, string com)
        {
            bool opendv = OpenDevice(""); //返回bool类型
            if (opendv)  //开启成功
            {
                // The length passed is always 16, whatever cardData's actual length. Any positive
                // return counts as success, unlike ReadCardNo, which requires exactly 16.
                int RetData = Write(cardData, 16);
                if (RetData > 0)  //写入成功
                {
                    CloseDevice();
                    return "Success";
                }
                else
                {
                    if (RetData == -5)
                    {
                        CloseDevice();
                        return "写错误";
                    }
                    CloseDevice();
                    return ErrShow(RetData);
                }
            }
            else
                return "打开设备失败";
        }
        #endregion
    }
}
