using System;
using NixieKit;

// Splits each line read from standard input into fields, then joins the fields again.
string line;
while ((line = Console.ReadLine()) != null)
{
    int ret = SubFunction.CsvToStringArray(line, out string[] fields, out int count);
    Console.WriteLine(ret);
    if (ret != 0)
    {
        continue;
    }
    for (int i = 0; i < count; i++)
    {
        Console.WriteLine(fields[i]);
    }
    ret = SubFunction.StringArrayToCsv(fields, out string csvText);
    Console.WriteLine(ret);
    Console.WriteLine(csvText);
}
