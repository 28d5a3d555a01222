/*
 * Command-line demo that prints the plug-in name and info, then either issues a card with the
 * given number or reads the card number and its data, printing the returned status string; any
 * other arguments print usage.
 */
using System;
using System.Text;
namespace Memberurf330
{
    /// <summary>
    /// 收银程序示例: issue 卡号 发放会员卡, read 读取会员卡号
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // GetPlugName fills this caller-supplied buffer of capacity 64 instead of returning a
            // string.
            StringBuilder PlugName = new StringBuilder(64);
            MemberInterfaceInvoke.GetPlugName(PlugName);
            Console.WriteLine(PlugName + " " + MemberInterfaceInvoke.GetPlugInfo());
            MemberInterfaceInvoke Member = new MemberInterfaceInvoke();
            // Issuing needs exactly two arguments and reading exactly one, so extra arguments fall
            // through to usage.
            if (args.Length == 2 && args[0] == "issue")
                Console.WriteLine(Member.MakeNewCard(args[1], ""));
            else if (args.Length == 1 && args[0] == "read")
            {
                string CardData;
                // ReadCardNo returns the status and delivers the card data through the out
                // parameter.
                Console.WriteLine(Member.ReadCardNo(out CardData, "") + " " + CardData);
            }
            else
                Console.WriteLine("usage: issue <card number> | read");
        }
    }
}
