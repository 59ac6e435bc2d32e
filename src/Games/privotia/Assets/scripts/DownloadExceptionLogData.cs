/*
 * Read-only record of one crash report: exception text, stack trace, account number, device
 * details (processor, graphics, memory, OS, resolution) and a date, all as strings settable only
 * inside the class.
 */
using System;
using LitJson;
using AssemblyCSharp;
namespace AssemblyCSharp
{
	public class DownloadExceptionLogData : IJsonParsable
	{
		public DownloadExceptionLogData ()
		{
		}
		
		public string Exception {get; private set;}
		public string Trace {get; private set;}
		public string AccountNumber {get; private set;}
		public string Processor {get; private set;}
		public string Graphics {get; private set;}
		public string GraphicsMemory {get; private set;}
		public string OS {get; private set;}
		public string SystemMemory {get; private set;}
		public string AppResolution {get; private set;}
		public string Date {get; private set;}
	}
}
