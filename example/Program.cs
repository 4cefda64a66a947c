/*
 * A command-line tool that either builds a machine record from its arguments and writes the
 * serialized bytes to a file, or reads such a file and prints each field. It returns 0 when either
 * branch finishes and 1 after printing usage.
 */
using System;
using System.IO;

namespace TalnoVio
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly twelve arguments are needed: the verb, the file, then ten field values. The
            // description is always passed empty.
            if (args.Length == 12 && args[0] == "write")
            {
                // MID and MASTERHWND go through int.Parse, so a non-numeric value throws and is
                // not caught here.
                var machine = new MachineInfo(
                    args[2], "", int.Parse(args[3]), args[4], args[5], args[6],
                    args[7], args[8], args[9], args[10], int.Parse(args[11]));
                File.WriteAllBytes(args[1], machine.Serialize());
                return 0;
            }
            if (args.Length == 2 && args[0] == "read")
            {
                var machine = MachineInfo.Deserialize(File.ReadAllBytes(args[1]));
                Console.WriteLine("MachineName: " + machine.MachineName);
                Console.WriteLine("MachineNameShort: " + machine.MachineNameShort);
                Console.WriteLine("MachineId: " + machine.MachineId);
                Console.WriteLine("MACAddress: " + machine.MACAddress);
                Console.WriteLine("MasterVersion: " + machine.MasterVersion);
                Console.WriteLine("SlaveVersion: " + machine.SlaveVersion);
                Console.WriteLine("ProductType: " + machine.ProductType);
                Console.WriteLine("MachineSerial: " + machine.MachineSerial);
                Console.WriteLine("PendantSerial: " + machine.PendantSerial);
                Console.WriteLine("CMSerial: " + machine.CMSerial);
                Console.WriteLine("MasterHWnd: " + machine.MasterHWnd);
                return 0;
            }
            // Any other argument count or verb ends up here.
            Console.WriteLine("usage: write FILE NAME MID MAC MASTERVER SLAVEVER PRODTYPE MACHINESERIAL PENDANTSERIAL CMSERIAL MASTERHWND | read FILE");
            return 1;
        }
    }
}
