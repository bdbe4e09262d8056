using System;
using System.IO;
using Itenso.Rtf.Converter.Text;

// Prints whether the file named on the command line is RTF, then its plain text as the
// library's own interpreter and as the rich-edit document server read it.
string rtf = File.ReadAllText(args[0]);
Console.WriteLine("IsRTF: " + rtf.IsRTF());
Console.WriteLine(rtf.GetPlainTextFromRtf_UsingITENSO());
Console.WriteLine(rtf.GetPlainTextFromRtf());
