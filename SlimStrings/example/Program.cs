/*
 * Command-line demo: it validates the first argument as an ID number and prints the result with
 * its status text. It then parses the second argument as a comma-separated list of integers and
 * prints the numbers, or a note when parsing gives null.
 */
using System;
using SlimStrings;

// Example: SlimStringsExample.exe <ID number> <comma separated numbers>
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2) { Console.WriteLine("usage: SlimStringsExample.exe <ID number> <n1,n2,...>"); return 1; }
        IDValidator validator = new IDValidator();
        Console.WriteLine("ID " + args[0] + ": " + validator.ValidateID(args[0]) + " (" + validator.ValidHedStatus + ")");
        int[] numbers = new Arrays().ConvertStringSeperatedToIntArray(args[1], ",");
        Console.WriteLine("numbers: " + (numbers == null ? "(not a list of numbers)" : string.Join(" ", numbers)));
        return 0;
    }
}
