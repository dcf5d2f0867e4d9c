/*
 * Sends trace text to a separate viewer window, found by its title, through a WM_COPYDATA message.
 * LogString looks the window up on every call. It does nothing when no window is found or User32
 * cannot be loaded. LogData builds a hex and ASCII dump under a caption and hands the finished
 * text to LogString. The overloads that take a flag call BringToForeground first, so the viewer is
 * raised before the text arrives.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

public class CodeTracer
{        
    //Messages 
    [DllImport("User32.dll", EntryPoint = "FindWindow")]
    public static extern Int32 FindWindow(String lpClassName, String lpWindowName);
    [DllImport("User32.dll", EntryPoint = "SendMessage")]
    public static extern Int32 SendMessage(Int32 hWnd, Int32 Msg, Int32 wParam, ref COPYDATASTRUCT lParam);  
    [DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
    public static extern bool SetForegroundWindow(int hWnd);

    public const int WM_COPYDATA = 0x004A;  
    
    /// <summary>
    /// Passed by reference with WM_COPYDATA. lpData is marshalled as a null-terminated ANSI string,
    /// so cbData has to count that terminator as well as the text bytes.
    /// </summary>
    public struct COPYDATASTRUCT  
    {  
        public IntPtr dwData;  
        public int cbData;  
        [MarshalAs(UnmanagedType.LPStr)]  
        public string lpData;  
    }  

    public const string AppName = "Untitled - CodeTracer";

    // Where User32.dll is missing (Mono) there is no viewer window.
    private static int FindTraceWindow()
    {
        try
        {
            // The window is matched on its title only, since the class name is null; 0 means no
            // such window exists.
            return FindWindow(null, AppName);
        }
        catch (EntryPointNotFoundException)
        {
            return 0;
        }
        catch (DllNotFoundException)
        {
            return 0;
        }
    }

    public static void BringToForeground()
    {
        int WinHandle = FindTraceWindow();
        if (WinHandle > 0)
        {
            SetForegroundWindow(WinHandle);
        }
    }

    public static void LogString(string Str)  
    {  
        int WinHandle = FindTraceWindow();  
  
        if(WinHandle > 0)  
        {  
            // The length is the byte count of Str in Encoding.Default, and the +1 below adds the
            // terminator that LPStr marshalling appends; for example, "abc" gives cbData 4.
            byte[] byteArray = Encoding.Default.GetBytes(Str);
            int length = byteArray.Length;
  
            COPYDATASTRUCT cds;  
            cds.dwData = (IntPtr)100;  
            cds.lpData = Str;  
            cds.cbData = length+1;  

            // SendMessage does not return until the viewer has handled the message, so the
            // marshalled copy of Str only has to live for this call.
            SendMessage(WinHandle, WM_COPYDATA, 0, ref cds);  
        }  
    }

    public static void LogString(string Str, bool bBringToForeGround)
    {
        if (bBringToForeGround)
            BringToForeground();

        LogString(Str);
    }

    public static void LogData(string Str, byte[] Data, long DataLen)
    {
        int i, j;
        string str = Str;
        string AppendData;

        // Str must not be empty, because its last character is read. A line break is appended
        // unless Str already ends with two '\n'; text ending in "\r\n" still gets one more.
        if (Str[Str.Length - 1] != '\n' || Str[Str.Length - 2] != '\n')
            str += "\r\n";

        str += "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~\r\n";
        str += "Byte    0  1  2  3   4  5  6  7   8  9  A  B   C  D  E  F         ASCII\r\n";
        str += "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~\r\n";

        if (Data != null && DataLen > 0)
        {
            long Index = 0;
            // Each pass writes one 16-byte row and always moves Index on by 16. With DataLen 20,
            // the second row starts at offset 0010, shows bytes 16 to 19, pads 12 blank slots and
            // leaves Index at 32, which ends the loop. DataLen must not exceed Data.Length.
            while (Index < DataLen)
            {
                AppendData = string.Format("{0:X4}  ", Index);

                // Add the HEX Data
                for(i = 0; i < 4; i++)
                {
                    AppendData += " ";

                    for(j = 0; j < 4; j++)
                    {
                        if (Index < DataLen)
                            AppendData += string.Format("{0:X2} ", Data[Index]);
                        else
                            AppendData += "   ";

                        Index += 1;
                    }
                }
                AppendData += "  ";

                // Add the ASCII Data
                for (i = 16; i > 0; i--)
                {
                    // Index now points past the row, so Index - i, for i from 16 down to 1, walks
                    // the same 16 bytes again. Bytes below 32 print as '.', and slots past DataLen
                    // print as a space.
                    if (Index - i < DataLen)
                        if (Data[Index - i] >= 32)
                            AppendData += ((char)Data[Index - i]);
                        else
                            AppendData += ".";
                    else
                        AppendData += " ";
                }

                str += AppendData;
                str += "\r\n";
            }
        }
        
        str += "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~\r\n";

        LogString(str);
    }

    public static void LogData(string Str, byte[] Data, long DataLen, bool bBringToForeGround)
    {
        if (bBringToForeGround)
            BringToForeground();

        LogData(Str, Data, DataLen);
    }
}
