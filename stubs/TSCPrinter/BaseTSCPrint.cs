// Stand-in for the label printer driver library (the TSC printer DLL) behind BaseTSCPrint.
// It builds the printer command text that the calls describe and, at closeport, appends the job
// to a file named after the printer under "TSCPrinter\" in the program folder, instead of sending it to a printer port.
using System;
using System.IO;
using System.Text;

public static class BaseTSCPrint
{
    private static string portName;
    private static StringBuilder job;

    public static int openport(string printername)
    {
        portName = printername;
        job = new StringBuilder();
        return 1;
    }

    public static int setup(string width, string height, string speed, string density, string sensor, string vertical, string offset)
    {
        Send("SIZE " + width + " mm, " + height + " mm");
        Send("SPEED " + speed);
        Send("DENSITY " + density);
        Send(sensor == "1" ? "BLINE " + vertical + " mm, " + offset + " mm" : "GAP " + vertical + " mm, " + offset + " mm");
        return 1;
    }

    public static int clearbuffer()
    {
        return Send("CLS");
    }

    public static int windowsfont(int x, int y, int fontheight, int rotation, int fontstyle, int fontunderline, string szFaceName, string content)
    {
        return Send(string.Format("TEXT {0},{1},\"{2}\",{3},{4},{5},{6},\"{7}\"", x, y, szFaceName, rotation, fontheight, fontstyle, fontunderline, content));
    }

    public static int barcode(string x, string y, string type, string height, string readable, string rotation, string narrow, string wide, string code)
    {
        return Send(string.Format("BARCODE {0},{1},\"{2}\",{3},{4},{5},{6},{7},\"{8}\"", x, y, type, height, readable, rotation, narrow, wide, code));
    }

    public static int sendcommand(string printercommand)
    {
        return Send(printercommand);
    }

    public static int printlabel(string set, string copy)
    {
        return Send("PRINT " + set + "," + copy);
    }

    public static int closeport()
    {
        if (job == null) return 0;
        string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TSCPrinter");
        Directory.CreateDirectory(dir);
        string name = string.IsNullOrEmpty(portName) ? "printer" : portName;
        foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
        File.AppendAllText(Path.Combine(dir, name + ".prn"), job.ToString());
        job = null;
        return 1;
    }

    private static int Send(string command)
    {
        if (job == null) throw new InvalidOperationException("port not open");
        job.Append(command).Append("\r\n");
        return 1;
    }
}
